/*
 * Points the canvas at a camera and keeps its CanvasScaler at a whole-number scale: how many
 * texture pixels cover one virtual pixel of the game's resolution scaler. Update recomputes the
 * scale only when either resolution differs from the cached pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGameCamera : MonoBehaviour
{
    public Camera OverrideCamera;

    private Vector2 textureResolution = Vector2.one;
    private Vector2Int virtualResolution = Vector2Int.one;

    private void Awake()
    {
        // An assigned OverrideCamera is used first; otherwise the game's UI camera is used.
        GetComponent<Canvas>().worldCamera = OverrideCamera != null ? OverrideCamera : Game.Instance.UICamera;

        UpdateScaling();
    }

    private void UpdateScaling()
    {
        var canvasScaler = GetComponent<CanvasScaler>();

        if (canvasScaler != null)
        {
            // For example, a texture height of 1080 over a virtual height of 270 gives a scale of
            // 4. The result never drops below 1.
            canvasScaler.scaleFactor = Mathf.Max(1, Mathf.RoundToInt((float)Game.Instance.ResolutionScaler.TextureResolution.y / (float)Game.Instance.ResolutionScaler.Resolution.y));
        }
    }

    private void Update()
    {
        // The cached values start at one, so the first Update normally recomputes once and fills
        // the cache.
        if (Game.Instance.ResolutionScaler.TextureResolution != textureResolution || Game.Instance.ResolutionScaler.Resolution != virtualResolution)
        {
            UpdateScaling();
            textureResolution = Game.Instance.ResolutionScaler.TextureResolution;
            virtualResolution = Game.Instance.ResolutionScaler.Resolution;
        }
    }
}
