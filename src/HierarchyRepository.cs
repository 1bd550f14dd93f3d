/*
 * Asset holding the prefab for each kind of menu row, so hierarchy items instantiate their UI from
 * one place; action binding rows have two prefabs, one of them named for controllers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HierarchyRepository", menuName = "demons-unity/HierarchyRepository", order = 0)]
public class HierarchyRepository : ScriptableObject {
	public HButtonUI Button;
	public HConfirmButtonUI ConfirmButton;
	public HToggleUI Toggle;
	public HLabelUI Label;
	public HPaneUI Pane;
	public HGroupSelectorUI GroupSelector;
	public HMultiItemUI MultiItem;
	public HMultiSelectorUI MultiSelector;
	public HActionBindingUI ActionBinding;
	public HActionBindingUI ActionBindingController;
}
