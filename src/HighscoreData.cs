using System;

/// <summary>
/// A best score kept in the save, with the checksum DeathScreenUI checks before uploading it.
/// </summary>
[Serializable]
public class HighscoreData
{
	public int Score;
	public int Checksum;
	public bool Submitted;
}
