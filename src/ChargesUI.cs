/*
 * Shows ultimate charges as a row of nubs. The number of nubs shown is how many full ultimate
 * costs fit in the maximum power, and the number lit is how many fit in the current power. The
 * display refreshes on every power change once the player exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargesUI : MonoBehaviour
{
	public Image[] Nubs;
	private Color active;
	private Color flash;
	private Color inactive;

	private void Start()
	{
		// The first three nubs supply the active, flash and inactive colors, so the array needs at
		// least three entries.
		active = Nubs[0].color;
		flash = Nubs[1].color;
		inactive = Nubs[2].color;

		for (int i = 0; i < Nubs.Length; i++)
		{
			Nubs[i].enabled = false;
		}

		WaitForPlayer.Wait((Player p) =>
		{
			UpdateUI(p);

			p.UltimatePower.Changed += (ValueContainer c, float ov) =>
			{
				UpdateUI(p);
			};
		});
	}

	void UpdateUI(Player p)
	{
		// Nothing is updated while the player has no ultimate.
		if (p.UltimateAction.Ultimate == null) { return; }

		// With max 100 and cost 30, three nubs show; a value of 65 lights two of them.
		int max = Mathf.FloorToInt(p.UltimatePower.Max / p.UltimateAction.Ultimate.Cost);
		int current = Mathf.FloorToInt(p.UltimatePower.Value / p.UltimateAction.Ultimate.Cost);

		for (int i = 0; i < Nubs.Length; i++)
		{
			Nubs[i].enabled = i < max;
			Nubs[i].color = i < current ? active : inactive;
		}
	}
}
