/*
 * Copies the text of an assigned text asset into a TextMeshPro label once, at start.
 */
using TMPro;
using UnityEngine;

public class BuildDateUI : MonoBehaviour
{
	public TextMeshProUGUI Text;
	public TextAsset BuildDate;

	void Start()
	{
		Text.text = BuildDate.text;
	}
}
