/*
 * Shows the currency earned this run next to the saved gem total plus that run's amount, and
 * refreshes both on each currency gain once the player exists.
 */
using UnityEngine.UI;

public class CampaignScoreUI : StoreConsumer<Save>
{
	public Text CurrencyText;
	public Text TotalCurrencyText;
	private int savedCurrency;

	public override void InitializeStore(Save s)
	{
		savedCurrency = s.Gems;
		CurrencyText.text = "0";
		TotalCurrencyText.text = savedCurrency.ToString();

		WaitForPlayer.Wait((Player player) =>
		{
			player.Currency.UEAddedCurrency.AddListener((int d, bool i) =>
			{
				UpdateUI(player);
			});
		});
	}

	void UpdateUI(Player player)
	{
		CurrencyText.text = player.Currency.Amount.ToString();
		// The saved amount is read once at init, so 40 saved gems and 15 collected show 55.
		TotalCurrencyText.text = (player.Currency.Amount + savedCurrency).ToString();
	}
}
