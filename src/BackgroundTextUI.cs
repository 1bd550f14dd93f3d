/*
 * Shows the run's currency and the stored best arcade score for the selected character, flashing
 * each text when it changes and easing it back to its resting color. InitializeStore reads the
 * stored score. Start captures the resting colors and subscribes to currency gains once a player
 * exists. FixedUpdate eases the colors back every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundTextUI : StoreConsumer<Save>
{
	public Text CurrencyText;
	public Text HighscoreText;
	public Outline CurrencyOutline;
	public LeaderboardUI LeaderboardUI;
	public int Highscore;
	public Color CurrencyFlashColor = Color.gray;
	public Color CurrencyOutlineFlashColor = Color.gray;
	public Color HighscoreFlashColor = Color.gray;
	public float FlashSmooth = 10;
	private Color currencyColor;
	private Color currencyOutlineColor;
	private Color highscoreColor;

	public override void InitializeStore(Save s)
	{
		// Scores are stored per character, under a key made of "Arcade " followed by the selected
		// character's name.
		var highscoreData = s.GetOrCreateHighscoreData("Arcade " + s.SelectedCharacter);
		Highscore = highscoreData.Score;

		// A score of zero leaves the highscore text as it already is.
		if (Highscore > 0)
		{
			HighscoreText.text = Highscore.ToString();
		}
	}

	public override void Start()
	{
		// The resting colors must be read before any flash changes them, because FixedUpdate uses
		// them as targets.
		currencyColor = CurrencyText.color;
		currencyOutlineColor = CurrencyOutline.effectColor;
		highscoreColor = HighscoreText.color;
		CurrencyText.text = "0";
		HighscoreText.text = "";

		base.Start();
		WaitForPlayer.Wait((Player player) =>
		{
			var currency = player.Currency;
			currency.UEAddedCurrency.AddListener((int v, bool b) =>
			{
				CurrencyText.text = currency.Amount.ToString();
				CurrencyText.color = CurrencyFlashColor;
				CurrencyOutline.effectColor = CurrencyOutlineFlashColor;

				// The shown highscore rises as soon as the current run passes it. Only the
				// in-memory value and the text change here; nothing is saved.
				if (currency.Amount > Highscore)
				{
					Highscore = currency.Amount;
					HighscoreText.text = currency.Amount.ToString();
					HighscoreText.color = HighscoreFlashColor;
				}
			});
		});
	}

	void FixedUpdate()
	{
		// With fixedDeltaTime 0.02 and FlashSmooth 10 the factor is 0.2, so each step closes a
		// fifth of the remaining gap to the resting color.
		CurrencyText.color = Color.Lerp(CurrencyText.color, currencyColor, Time.fixedDeltaTime * FlashSmooth);
		CurrencyOutline.effectColor = Color.Lerp(CurrencyOutline.effectColor, currencyOutlineColor, Time.fixedDeltaTime * FlashSmooth);
		HighscoreText.color = Color.Lerp(HighscoreText.color, highscoreColor, Time.fixedDeltaTime * FlashSmooth);
	}
}
