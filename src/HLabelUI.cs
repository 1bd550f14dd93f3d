/*
 * Holds only the localized text reference for a static menu label.
 */
using UnityEngine;
using TMPro;

public class HLabelUI : MonoBehaviour {
	public LocalizedTextUI LocalizedTextUI;
}
