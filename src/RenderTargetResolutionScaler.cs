/*
 * Renders the game and UI cameras into off-screen textures at a chosen low resolution and scales
 * two screen quads to show them. Settings come from the Options store when it is initialized and
 * again each time options are about to be saved. Changing FilterMode or PixelPerfect, or a change
 * in window size seen in Update, rebuilds both textures. Each rebuild releases the old textures,
 * creates new ones, assigns them to the cameras and quad materials, and recomputes the camera
 * sizes and the quad scale.
 */
using UnityEngine;

public class RenderTargetResolutionScaler : StoreConsumer<Options>
{    
    public RenderTexture RenderTexture, RenderTextureUI;
    public MeshRenderer ScreenQuad, UIQuad;

    public int PixelsPerUnit = 16;
    /// <summary>
    /// These presets are chosen by index from Options.Resolution, clamped to the array bounds.
    /// </summary>
    public Vector2Int[] Resolutions =
    {
        new Vector2Int(320, 200),
        new Vector2Int(480, 270),
        new Vector2Int(640, 400),
    };
    public FilterMode[] FilterModes =
    {
        FilterMode.Point,
        FilterMode.Bilinear,
        FilterMode.Trilinear
    };

    private Vector2Int resolution = new Vector2Int(320, 180);
    /// <summary>
    /// This is the last window size seen; because it starts at zero, the first Update triggers a
    /// rebuild.
    /// </summary>
    private Vector2Int screenResolution = Vector2Int.zero, textureResolution = Vector2Int.zero;
    private bool pixelPerfect = true;
    private FilterMode filterMode;

    public FilterMode FilterMode
    {
        get { return filterMode; }
        set
        {
            filterMode = value;
            UpdateRenderTexture();
        }
    }

    public Vector2Int Resolution
    {
        get { return resolution; }
        set { }
    }

    public bool PixelPerfect
    {
        get { return pixelPerfect; }
        set
        {
            pixelPerfect = value;
            UpdateRenderTexture();
        }
    }

    public Vector2Int TextureResolution { get { return textureResolution; } }

    public override void InitializeStore(Options o)
    {
        SetFromOptions(o);

        // Settings are applied again before each save so that pending option changes take effect.
        o.BeforeSaving += (s, e) =>
        {
            SetFromOptions(o);
        };
    }

    private void SetFromOptions(Options o)
    {
        // Out-of-range indices are clamped; e.g. Resolution 7 with three presets picks index 2,
        // which is 640x400.
        resolution = Resolutions[Mathf.Clamp(o.Resolution, 0, Resolutions.Length-1)];
        filterMode = FilterModes[Mathf.Clamp(o.FilterMode, 0, FilterModes.Length-1)];
        pixelPerfect = o.PixelPerfect;

        // All-zero width, height and refresh rate select the display's native size at 60 Hz, and
        // the mode is changed only if it differs from the current one.
        if (o.ResolutionWidth == 0 && o.ResolutionHeight == 0 && o.ResolutionRefreshRate == 0)
        {
            if (Screen.currentResolution.width != Display.main.systemWidth ||
                Screen.currentResolution.height != Display.main.systemHeight ||
                Screen.fullScreenMode != o.FullScreenMode)
            {
                SetResolution(Display.main.systemWidth, Display.main.systemHeight, 60, o.FullScreenMode);
            }
        }
        else if (Screen.currentResolution.width != o.ResolutionWidth ||
            Screen.currentResolution.height != o.ResolutionHeight ||
            Screen.currentResolution.refreshRate != o.ResolutionRefreshRate ||
            Screen.fullScreenMode != o.FullScreenMode)
        {
            // Otherwise the saved mode is applied only when it differs from the current one.
            SetResolution(o.ResolutionWidth, o.ResolutionHeight, o.ResolutionRefreshRate, o.FullScreenMode);
        }

        UpdateRenderTexture();
    }

    private void SetResolution(int width, int height, int refreshRate, FullScreenMode fullscreenMode)
    {
        Screen.fullScreenMode = fullscreenMode;
        Screen.SetResolution(width, height, fullscreenMode, refreshRate);
    }

    private RenderTexture GetRenderTexture(int width, int height, RenderTextureFormat format)
    {
        // This also sets PixelsPerUnit from the texture height relative to the preset height; e.g.
        // height 400 with preset 200 gives 32.
        PixelsPerUnit = Mathf.RoundToInt(height / resolution.y * 16);
        return new RenderTexture(width, height, 24, format);
    }

    private void UpdateRenderTexture()
    {
        var format = RenderTextureFormat.Default;
        
        // Pixel-perfect mode renders at the preset size; otherwise rendering uses the window's
        // pixel size.
        textureResolution = pixelPerfect ? resolution : new Vector2Int(Screen.width, Screen.height);

        if (RenderTexture != null)
        {
            Debug.Log($"RTRS::UpdateRenderTexture::Release Render Texture ({RenderTexture.IsCreated()})");
            if (RenderTexture.IsCreated())
            {
                RenderTexture.Release();
            }
        }

        RenderTexture = GetRenderTexture(textureResolution.x, textureResolution.y, format);
        
        RenderTexture.filterMode = filterMode;
        RenderTexture.useMipMap = false;
        
        if (RenderTextureUI != null)
        {
            Debug.Log($"RTRS::UpdateRenderTexture::Release Render Texture UI ({RenderTextureUI.IsCreated()})");
            if (RenderTextureUI.IsCreated())
            {
                RenderTextureUI.Release();
            }
        }

        RenderTextureUI = GetRenderTexture(textureResolution.x, textureResolution.y, format);
        
        RenderTextureUI.filterMode = filterMode;
        RenderTextureUI.useMipMap = false;

        Game.Instance.GameCamera.targetTexture = RenderTexture;
        // The camera shows resolution.y / 16 world units vertically; e.g. 200 pixels gives size
        // 6.25, which is 12.5 units tall.
        Game.Instance.GameCamera.orthographicSize = resolution.y / 16f / 2f;
        Game.Instance.UICamera.targetTexture = RenderTextureUI;
        Game.Instance.UICamera.orthographicSize = resolution.y / 16f / 2f;

        var screenRatio = (float)Screen.width / (float)Screen.height;
        var texRatio = (float)RenderTexture.width / (float)RenderTexture.height;

        // For textures narrower than 16:9, the game camera's visible height is set to 20 divided
        // by the window aspect; e.g. an aspect of 1.6 gives 12.5, so size 6.25.
        if (texRatio < 16f / 9f)
        {
            float y = 20f / screenRatio;
            Game.Instance.GameCamera.orthographicSize = y / 2f;
        }

        Game.Instance.ScreenCamera.orthographicSize = 1f;

        // At scale 1 the quads are 2 units tall, filling the screen camera's view. When the window
        // is narrower than the texture they shrink by the ratio of the two aspects; e.g. a 1.6
        // window with a 1.78 texture gives about 0.9.
        float scale = screenRatio > texRatio ? 1f : screenRatio / texRatio;

        ScreenQuad.transform.localScale = new Vector3(texRatio * 2f * scale, 2f * scale, 1f);
        UIQuad.transform.localScale = new Vector3(texRatio * 2f * scale, 2f * scale, 1f);
        ScreenQuad.material.mainTexture = RenderTexture;
        UIQuad.material.mainTexture = RenderTextureUI;
    }

    private void Awake()
    {
        // Textures are built on Awake so the cameras have targets before any options arrive.
        UpdateRenderTexture();
    }

    private void Update()
    {
        if (Screen.width != screenResolution.x || Screen.height != screenResolution.y)
        {
            screenResolution = new Vector2Int(Screen.width, Screen.height);
            UpdateRenderTexture();
        }
    }
}
