using UnityEngine;

/// <summary>
/// The game's settings, one store for every slot, kept under "Options".
/// </summary>
public class Options : Store
{
	/// <summary>
	/// Show the cursor with the game's pointer.
	/// </summary>
	public bool EnableMouse;
	/// <summary>
	/// Loading-screen tips.
	/// </summary>
	public bool ShowTips = true;
	/// <summary>
	/// A key of LocalizationManager.Languages, or "Auto" to let the game pick.
	/// </summary>
	public string Language = "Auto";
	/// <summary>
	/// Name of the colour theme; one that is not found selects the first.
	/// </summary>
	public string ColorScheme = "";
	/// <summary>
	/// Screen shake and kick multiplier.
	/// </summary>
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
	/// <summary>
	/// Index into the internal render resolution table.
	/// </summary>
	public int Resolution;
	/// <summary>
	/// Index into the filter-mode table.
	/// </summary>
	public int FilterMode;
	public bool PixelPerfect;
	/// <summary>
	/// false disables the controller bindings.
	/// </summary>
	public bool EnableController = true;
	/// <summary>
	/// Map navigation ignores the level connections.
	/// </summary>
	public bool CampaignMapFreeMove;
	/// <summary>
	/// Scores are sent to the online leaderboards only when the player has opted in.
	/// </summary>
	public bool OnlineLeaderboards;
	public bool FreeAim;
	public bool DashInAimDirection;
	public bool DashAssist;
}
