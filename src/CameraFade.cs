/*
 * Fades a full-screen sprite between clear and opaque and passes each fade request on to the game.
 * The static calls reach one instance found in the scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CameraFade : MonoBehaviour
{
    public SpriteRenderer FadeSprite;
    public UnityEvent UEFullyFadedIn;
    public UnityEvent UEFullyFadedOut;
    private static CameraFade _instance;
    public Color Color = Color.gray * 0.1f;
    public float Speed = 1;
    private float direction = -1;
    
    void Start() {
        FadeSprite.color = Color.black;
        direction = -1;
    }

    void Update()
    {
        // Alpha moves by Speed per second toward 1 or 0. Each event fires only on the frame alpha
        // first reaches its end value, found by comparing against the previous alpha.
        var color = FadeSprite.color;
        var alpha = color.a;
        color.a = Mathf.Clamp01(color.a + direction * Time.deltaTime * Speed);
        if (direction > 0 && alpha < 1 && color.a >= 1) {
            UEFullyFadedOut.Invoke();
        }
        if (direction < 0 && alpha > 0 && color.a <= 0) {
            UEFullyFadedIn.Invoke();
        }
        FadeSprite.color = color;
    }

    public void DoFadeIn() {
        direction = -1;
        Game.Instance.FadeIn();
    }

    public void DoFadeOut() {
        direction = 1;
        Game.Instance.FadeOut();
    }

    public void DoBlackOut() {
        // Black at once, and held there until a fade in.
        FadeSprite.color = Color.black;
        direction = 1;
        Game.Instance.Blackout();
    }

    /// <summary>
    /// Caches the first CameraFade found. Calls are ignored while none exists.
    /// </summary>
    private static CameraFade GetInstance() {
        if (_instance != null) return _instance;
        if (_instance == null)
            _instance = FindObjectOfType<CameraFade>();
        if (_instance == null) return null;
        return _instance;
    }

    public static void FadeIn() {
        if (GetInstance() != null)
            _instance.DoFadeIn();
    }

    public static void FadeOut() {
        if (GetInstance() != null)
            _instance.DoFadeOut();
    }

    public static void BlackOut() {
        if (GetInstance() != null)
            _instance.DoBlackOut();
    }
}
