/*
 * Each physics step, writes the combo multiplier using MultiplierFormat and sets the slider to the
 * combo value as a fraction of LevelMax.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboUI : MonoBehaviour
{
	public Combo Combo;
	public Slider Slider;
	public Text Text;
	public string MultiplierFormat = "0";

	void FixedUpdate()
	{
		Text.text = Combo.Multiplier.ToString(MultiplierFormat);
		Slider.value = Combo.Value / Combo.LevelMax;
	}
}
