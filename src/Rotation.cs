/*
 * Spins the object about z at Speed degrees per second of Unity time, not a Chronos timeline. It
 * skips the work while farther than AnimationDistance from the game camera.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public float Speed;
    public float RandomRotation;
    public float AnimationDistance = 20;

    private void Start()
    {
        // Gives each instance its own speed, off by up to ±RandomRotation.
        Speed += UnityEngine.Random.Range(-1.0f, 1.0f) * RandomRotation;
    }

    private void Update()
    {
        // This really shouldn't be here.
        if (Vector3.Distance(transform.position, Game.Instance.GameCamera.transform.position) > AnimationDistance)
        {
            return;
        }

        transform.rotation *= Quaternion.AngleAxis(Speed * Time.deltaTime, Vector3.forward);
    }
}
