/*
 * Each physics step, recolors a button's label and background depending on whether the event
 * system has it selected. Fixed fallback label colors are used when certain entries of the game's
 * reduced color palette coincide. The image color found at Start is restored whenever the button
 * is not selected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonTextColorUI : MonoBehaviour
{
	public Color Unselected;
	public Color SelectedShadow;
	public Color Selected;
	public Color UnselectedShadow;
	public Color ButtonSelected = Color.white;
	private Button button;
	private TextMeshProUGUI text;
	private Color buttonUnselected;

	void Start()
	{
		button = GetComponent<Button>();
		text = GetComponentInChildren<TextMeshProUGUI>();

		if (button != null)
		{
			buttonUnselected = button.image.color;
		}
	}

	void FixedUpdate()
	{
		bool isSelected = Game.Instance.EventSystem.currentSelectedGameObject == gameObject;

		// If palette entries 2 and 3 are equal, a selected label turns mid grey. Otherwise, if
		// entries 1 and 2 are equal, an unselected label turns black.
		if (isSelected && Game.Instance.ColorReduction.Colors[2] == Game.Instance.ColorReduction.Colors[3])
		{
			if (text != null)
			{
				text.color = new Color(0.4f, 0.4f, 0.4f, 1);
			}
		}
		else if (!isSelected && Game.Instance.ColorReduction.Colors[1] == Game.Instance.ColorReduction.Colors[2])
		{
			if (text != null)
			{
				text.color = Color.black;
			}
		}
		else
		{
			if (text != null)
			{
				text.color = isSelected ? Selected : Unselected;
			}
		}

		// Without a Button on this object, only the label is recolored.
		if (button != null)
		{
			button.image.color = isSelected ? ButtonSelected : buttonUnselected;
		}
	}
}
