/*
 * Menu item for an on/off setting: it keeps the label key, starting value and callback until
 * Instantiate creates a toggle row under the parent, hands them to that row, and returns the row's
 * rect for layout.
 */
using UnityEngine;
using System;

public class HierarchyToggle : HierarchyItem {
	private HToggleUI toggle;
	private Action<bool> callback;
	private bool selected;

	public HierarchyToggle(string locId, bool selected, Action<bool> callback) : base(locId) {
		this.callback = callback;
		this.selected = selected;
	}

	public override RectTransform Instantiate(Transform parent, HierarchyRepository hierarchyRepository) {
		toggle = GameObject.Instantiate(hierarchyRepository.Toggle, Vector3.zero, Quaternion.identity, parent);
		toggle.Initialize(this.LocalizationId, selected, callback);

		return toggle.gameObject.GetComponent<RectTransform>();
	}
}
