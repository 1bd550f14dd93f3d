/*
 * Eases the camera each fixed step toward a followed transform, clamped to Bounds, shifted
 * vertically by where the player aims, and snapped to a 1/16 grid.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Vector3 Offset = Vector3.back * 10;
    private Vector3 position = Vector3.zero;
    private Vector3 lookOffset = Vector3.zero;
    public Camera Camera;
    public Transform Follow;
    public float Width = 30f;
    public float Height = 16.875f;
    public float HorizontalSmooth = 15f;
    public float VerticalSmooth = 15f;
    public Bounds Bounds;
    public bool ConstrainToBounds = true;
    public float LookAmount = 5;
    public float LookAcceleration = 1;
    public float LookDamp = 3;
    public AnimationCurve LookCurve;
    private float lookVelocity;

    public void SetTargetPosition(Vector3 target) {
        position = target + Offset;
    }

    void FixedUpdate()
    {
        if (Player.Instance != null && !Game.Instance.Paused) {
            // Look velocity decays, then gains LookCurve evaluated at the aim's y mapped from
            // -1..1 onto 0..1. It stops when there is no player or the game is paused.
            lookVelocity -= lookVelocity * LookDamp * Time.fixedDeltaTime;
            var look = Player.Instance.Controls.AimDirection.y;
            look = Mathf.Clamp(look, -1, 1);
            var add = LookCurve.Evaluate((look + 1) / 2);
            lookVelocity += add * LookAcceleration * Time.fixedDeltaTime;
        } else {
            lookVelocity = 0;
        }
        // The look offset also decays and stays within ±LookAmount; only its y is used.
        lookOffset -= lookOffset * LookDamp * Time.fixedDeltaTime;
        lookOffset = new Vector3(
            lookOffset.x,
            Mathf.Clamp(lookOffset.y + lookVelocity, -LookAmount, LookAmount),
            0);
        if (Follow != null) {
            position = Follow.position + Offset;
        }
        if (ConstrainToBounds) {
            var width = Width / 2f;
            var height = Height / 2f;
            // Width and Height are the view size. When Bounds is no larger than the view on an
            // axis, the camera centres on 0; otherwise it clamps so the view stays inside. The
            // look offset is added only in the clamped vertical case.
            if (Bounds.min.x + width >= Bounds.max.x - width) {
                position.x = 0;
            }
            else {
                position.x = Mathf.Clamp(position.x, Bounds.min.x + width, Bounds.max.x - width);
            }
            if (Bounds.min.y + height >= Bounds.max.y - height)
            {
                position.y = 0;
            }
            else
            {
                position.y = Mathf.Clamp(position.y, Bounds.min.y + height, Bounds.max.y - height) + lookOffset.y;
            }
        }
        // Snaps to 1/16 of a unit; for example, 3.1 becomes 3.0625.
        position.x = Mathf.Floor(position.x * 16) / 16f;
        position.y = Mathf.Floor(position.y * 16) / 16f;
        // Eases toward the target at the smoothing rates, with z always at Offset.z.
        transform.position = new Vector3(
            Mathf.Lerp(transform.position.x, position.x, Time.fixedDeltaTime * HorizontalSmooth), 
            Mathf.Lerp(transform.position.y, position.y, Time.fixedDeltaTime * VerticalSmooth), 
            Offset.z);
    }
}
