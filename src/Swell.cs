/*
 * Plays a one-shot scale pulse. DoSwell starts a timer, and each fixed step sets localScale to the
 * base scale times Curve at elapsed / Length. Once time passes Length, the pulse stops and
 * UEDoneSwelling is raised.
 */
using UnityEngine;
using Chronos;
using UnityEngine.Events;

public class Swell : MonoBehaviour, IRecyclable
{
    public AnimationCurve Curve;
    public float Length = 1;
    public Timeline Timeline;

    private bool swelling;
    private Vector3 scale = Vector3.one;
    private float time;
    private bool flipX;

    public UnityEvent UEDoneSwelling;

    private void Awake()
    {
        scale = Vector3.one;
    }

    private void FixedUpdate()
    {
        if (!swelling)
        {
            return;
        }

        time += Timeline == null ? Time.fixedDeltaTime : Timeline.fixedDeltaTime;

        // Keeps the horizontal mirror that was present when DoSwell was called.
        var baseScale = flipX ? new Vector3(-scale.x, scale.y, scale.z) : scale;

        transform.localScale = baseScale * Curve.Evaluate(time / Length);

        if (time > Length)
        {
            swelling = false;
            UEDoneSwelling.Invoke();
        }
    }

    public void DoSwell()
    {
        // Restarting mid-swell raises the done event for the interrupted pulse first, so listeners
        // see one event per pulse.
        if (swelling)
        {
            UEDoneSwelling.Invoke();
        }

        flipX = transform.localScale.x < 0;
        time = 0;
        swelling = true;
    }

    public void Despawn()
    {

    }

    /// <summary>
    /// On pool respawn, cancels any pulse and restores the base scale.
    /// </summary>
    public void Respawn()
    {
        swelling = false;
        time = 0;
        transform.localScale = scale;
    }
}
