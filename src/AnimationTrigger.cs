/*
 * Sets the named Animator trigger each time a 2D collider enters this object's trigger, as long as
 * CanTrigger is true.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    public Animator Animator;
    public string TriggerName = "Trigger";
    public bool CanTrigger = true;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CanTrigger)
        {
            Animator.SetTrigger(TriggerName);
        }
    }
}
