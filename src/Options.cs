using UnityEngine;

/// <summary>
/// The game's settings, one store for every slot, kept under "Options".
/// </summary>
public class Options : Store
{
	public bool EnableMouse;
	public bool ShowTips = true;
	public string Language = "Auto";
	public string ColorScheme = "";
	public float ScreenShake = 1f;
	public float MasterVolume = 1f;
	public float SoundVolume = 1f;
	public float MusicVolume = 1f;
	public FullScreenMode FullScreenMode = FullScreenMode.FullScreenWindow;
	/// <summary>
	/// All three 0: the desktop size at 60 Hz.
	/// </summary>
	public int ResolutionWidth;
	public int ResolutionHeight;
	public int ResolutionRefreshRate;
	public int Resolution;
	public int FilterMode;
	public bool PixelPerfect;
	public bool EnableController = true;
	public bool CampaignMapFreeMove;
	public bool OnlineLeaderboards;
	public bool FreeAim;
	public bool DashInAimDirection;
	public bool DashAssist;
}
