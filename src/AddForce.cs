/*
 * Pushes a 2D rigidbody on demand: DoAddForce optionally zeroes the chosen velocity axes, then
 * adds Force plus ForceForward along the transform's forward axis.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
    public Vector2 Force = Vector2.up;
    public float ForceForward;
    public Rigidbody2D Rigidbody2D;
    public bool ClearVelocityX;
    public bool ClearVelocityY;

    public void DoAddForce()
    {
        if(ClearVelocityX || ClearVelocityY)
        {
            // Vector2 is a value type, so this copy is edited and then assigned back.
            var velocity = Rigidbody2D.velocity;
            if(ClearVelocityX) {
                velocity.x = 0f;
            }
            if(ClearVelocityY){
                velocity.y = 0f;
            }
            Rigidbody2D.velocity = velocity;
        }

        Rigidbody2D.AddForce(Force);
        Rigidbody2D.AddForce(Rigidbody2D.transform.forward * ForceForward);
    }
}
