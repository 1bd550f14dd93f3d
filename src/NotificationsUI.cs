/*
 * Stacks notifications under a parent, newest on top: Show spawns one and puts it at the front,
 * each fixed step slides every live entry toward its slot, and Clear destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationsUI : MonoBehaviour
{
    public NotificationUI NotificationPrefab;
    public RectTransform Parent;
    
    private List<NotificationUI> notifications = new List<NotificationUI>();
    
    public NotificationUI Show(string text, Sprite icon) {
        var notification = Instantiate(NotificationPrefab, Parent.transform.position, Quaternion.identity, Parent);
        notification.Initialize(text, icon);
        notifications.Insert(0, notification);
        return notification;
    }
    
    void FixedUpdate()
    {
        // Destroyed objects compare equal to null under Unity's equality, so this drops them from
        // the list.
        notifications.RemoveAll(d => d == null);
        
        // Slots start 10 units down, and each one after that is lower by the previous entry's
        // height plus 3; heights of 40 and 30 give slots at 10, 53 and 86.
        var height = 10f;
        for (int i = 0; i < notifications.Count; i ++) {
            var notification = notifications[i];
            notification.transform.localPosition = Vector3.Lerp(
                notification.transform.localPosition, 
                Vector3.down * height,
                Time.fixedDeltaTime * 10
            );
            height += notification.GetComponent<RectTransform>().sizeDelta.y + 3;
        }
    }

    public void Clear() {
        notifications.RemoveAll(d => d == null);
        
        // The list itself is not emptied here; the destroyed entries are removed at the next fixed
        // step.
        for (int i = notifications.Count - 1; i >= 0; i --) {
            Destroy(notifications[i].gameObject);
        }
    }
}
