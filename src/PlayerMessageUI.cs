using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short pooled text shown above an entity: it rises by Rise units and fades out over Duration
/// seconds, then goes back to its pool.
/// </summary>
public class PlayerMessageUI : PoolObject
{
    public Text Text;
    public float Duration = 1f;
    public float Rise = 0.5f;

    private float time;
    private Vector3 start;

    public void Initialize(string text)
    {
        Text.text = text;
        time = 0;
        start = transform.localPosition;
        UpdateMessage();
    }

    private void FixedUpdate()
    {
        time += Time.fixedDeltaTime;
        if (time >= Duration)
        {
            Despawn();
            return;
        }
        UpdateMessage();
    }

    private void UpdateMessage()
    {
        var t = time / Duration;
        transform.localPosition = start + Vector3.up * Rise * t;
        var color = Text.color;
        color.a = 1 - t;
        Text.color = color;
    }
}
