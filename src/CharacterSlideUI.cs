/*
 * Fills a character's slide with the portrait, the localized name and a lock overlay. Locked
 * characters are drawn black with the locked material and get no description or equipment icons.
 * Unlocked ones get their localized description and an icon for each equipment item that is
 * neither hidden nor an ability.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSlideUI : MonoBehaviour
{
	public Image Portrait;
	public TextMeshProUGUI Name;
	public TextMeshProUGUI Description;
	public Animator Animator;
	public CanvasGroup CanvasGroup;
	public UpgradeButtonUI IconPrefab;
	public Transform EquipmentIcons;
	public Material LockedMaterial;
	public Material UnlockedMaterial;
	public GameObject LockedTransform;
	public TextMeshProUGUI LockThresholdText;

	public void Initialize(Character character, int gems)
	{
		Portrait.sprite = character.Portrait;
		Portrait.SetNativeSize();
		MetaUnlockable metaUnlockable = character.GetComponent<MetaUnlockable>();
		// A character without a MetaUnlockable component counts as unlocked.
		bool isUnlocked = metaUnlockable == null || metaUnlockable.Unlocked;
		Name.text = Game.Instance.LocalizationManager.GetString(character.Id);
		// When unlocked, the name keeps the color it already has.
		Name.color = isUnlocked ? Name.color : Color.black;
		Portrait.material = isUnlocked ? UnlockedMaterial : LockedMaterial;
		Portrait.color = isUnlocked ? Color.white : Color.black;
		LockedTransform.SetActive(!isUnlocked);
		Description.enabled = isUnlocked;

		if (metaUnlockable != null)
		{
			// The threshold text is set for any character with an unlockable, locked or not,
			// showing progress as gems/threshold.
			LockThresholdText.text = Game.Instance.LocalizationManager.GetString("unlock_at_threshold").Replace("$0", gems.ToString() + "/" + metaUnlockable.Threshold.ToString());
		}

		// Returning here means no description text or equipment icons are produced for locked
		// characters.
		if (!isUnlocked) { return; }
		Description.text = Game.Instance.LocalizationManager.GetString(character.Id + "_description");

		foreach (Equippable equipment in character.Equipment)
		{
			if (equipment.Hidden || equipment.EquippableType == EquippableType.Ability) { continue; }

			// Icons are parented under EquipmentIcons and keep the prefab's rotation.
			UpgradeButtonUI icon = Instantiate(IconPrefab, Vector3.zero, IconPrefab.transform.rotation, EquipmentIcons);
			icon.Icon.sprite = equipment.Icon;
		}
	}
}
