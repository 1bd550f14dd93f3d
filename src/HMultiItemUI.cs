/*
 * One choice inside a multi-option pane; clicking runs the supplied action, and each fixed update
 * shows the check mark only while the owning multi item reports this entry as selected.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

public class HMultiItemUI : MonoBehaviour {
	public Button Button;
	public LocalizedTextUI LocalizedTextUI;
	public Image CheckMark;

	private HierarchyMultiBase hierarchyMulti;

	public void Initialize(HierarchyMultiBase hierarchyMulti, string locId, Action clicked) {
		this.hierarchyMulti = hierarchyMulti;
		LocalizedTextUI.SetKey(locId);

		Button.onClick.AddListener(() => { clicked(); });
	}

	private void FixedUpdate() {
		CheckMark.enabled = hierarchyMulti.IsSelected(this);
	}
}
