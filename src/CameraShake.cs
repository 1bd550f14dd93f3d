/*
 * Shakes the camera with a noise-driven drift, scaled by a decaying amount and by the screen shake
 * option, which is read again on each save.
 */
using UnityEngine;

public class CameraShake : StoreConsumer<Options>
{
    public float Frequency = 10;
    public float Decay = 0.4f;
    public float Multiplier = 1;
    public float MaxShake = 50;
    private float amount;

    private static CameraShake _instance;

    public override void InitializeStore(Options options)
    {
        Multiplier = options.ScreenShake;
        options.Saved += (o,e) => Multiplier = options.ScreenShake;
    }

    private void FixedUpdate() {
        var decayAmount = Decay * Time.fixedDeltaTime;
        // The amount drops by Decay per second and stays between 0 and MaxShake.
        amount = Mathf.Clamp(amount - decayAmount, 0, MaxShake);
        // Two Perlin samples, centred on zero and normalized, give a direction that wanders over
        // time.
        var offset = new Vector2(
            Mathf.PerlinNoise(Time.time * Frequency, 0) - 0.5f,
            Mathf.PerlinNoise(Time.time * Frequency, 0.25f) - 0.5f).normalized;
        transform.position += new Vector3(
            Multiplier * offset.x * amount * Time.fixedDeltaTime,
            Multiplier * offset.y * amount * Time.fixedDeltaTime,
            0);
    }

    private void DoShake(float amount) {
        // Shakes do not add up: Shake(3) followed by Shake(2) keeps 3.
        this.amount = Mathf.Max(this.amount, amount);
    }

    private static CameraShake GetInstance() {
        if (_instance != null) return _instance;
        if (_instance == null)
            _instance = FindObjectOfType<CameraShake>();
        if (_instance == null) return null;
        return _instance;
    }

    public static void Shake(float amount) {
        if (GetInstance() != null)
            _instance.DoShake(amount);
    }
}
