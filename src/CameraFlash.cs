/*
 * Sets a sprite to Color on each flash and fades it back out. Flash reaches the first instance
 * found in the scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CameraFlash : MonoBehaviour
{
    public SpriteRenderer FlashSprite;
    private static CameraFlash _instance;
    public Color Color = Color.gray * 0.1f;
    public float Speed = 10f;
    
    void Update()
    {
        var color = FlashSprite.color;
        // At the default Speed of 10, a full-alpha flash fades out in 0.1 s.
        color.a = Mathf.Max(0, color.a - Time.deltaTime * Speed);
        FlashSprite.color = color;
    }

    public void DoFlash() {
        FlashSprite.color = Color;
    }

    private static CameraFlash GetInstance() {
        if (_instance != null) return _instance;
        if (_instance == null)
            _instance = FindObjectOfType<CameraFlash>();
        if (_instance == null) return null;
        return _instance;
    }

    public static void Flash() {
        if (GetInstance() != null)
            _instance.DoFlash();
    }
}
