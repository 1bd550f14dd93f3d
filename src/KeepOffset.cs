/*
 * Holds this object at the offset from a target that Initialize measures when called, and
 * repositions it every fixed step until Despawn clears the target.
 */
using UnityEngine;

public class KeepOffset : MonoBehaviour, IRecyclable {

    public Transform Follow;
    public Vector3 offset;

    public void Initialize (Transform follow) {
        Follow = follow;
        offset = transform.position - Follow.position;
    }
    
    public void Respawn () {

    }
    
    public void Despawn () {
        offset = Vector3.zero;
        Follow = null;
    }

    void FixedUpdate () {

        if(Follow == null) {
            return;
        }

        transform.position = Follow.position + offset;

    }

}
