/*
 * Fills one leaderboard row with rank, name and score, showing the background only for the
 * player's own entry.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderboardEntryUI : MonoBehaviour {
	public Image Background;
	public Text Rank;
	public TextMeshProUGUI Name;
	public Text Score;

	public void Initialize(LeaderboardEntry entry) {
		Rank.text = entry.Rank.ToString();
		Name.text = entry.Name;
		Score.text = entry.Score.ToString();
		Background.enabled = entry.You;
	}
}
