/*
 * One row of the unlock list, showing an unlockable's icon, a title made of its type and name
 * joined by ": ", and its threshold as the description. Each physics step it toggles the lock icon
 * and picks title and description colors from the eight inspector colors by unlock state and
 * selection. Initialize must run before the first FixedUpdate, because that step reads the stored
 * unlockable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemUI : MonoBehaviour
{
	public Selectable Selectable;
	public Image Icon;
	public Image LockIcon;
	public TextMeshProUGUI TitleText;
	public TextMeshProUGUI DescriptionText;
	public Color TitleUnlockedSelectedColor;
	public Color TitleLockedSelectedColor;
	public Color TitleUnlockedUnSelectedColor;
	public Color TitleLockedUnSelectedColor;
	public Color DescriptionUnlockedSelectedColor;
	public Color DescriptionLockedSelectedColor;
	public Color DescriptionUnlockedUnSelectedColor;
	public Color DescriptionLockedUnSelectedColor;

	private MetaUnlockable metaUnlockable;
	private Color descriptionTextColor;

	public void Initialize(MetaUnlockable metaUnlockable)
	{
		this.metaUnlockable = metaUnlockable;

		Icon.sprite = metaUnlockable.Icon;
		TitleText.text = (metaUnlockable.DisplayType + ": " + metaUnlockable.DisplayName);
		DescriptionText.text = metaUnlockable.Threshold.ToString();
		descriptionTextColor = DescriptionText.color;
	}

	void FixedUpdate()
	{
		bool isSelected = Game.Instance.EventSystem.currentSelectedGameObject == gameObject;
		// Unlock state is read every step, so a row changes as soon as its unlockable unlocks,
		// without being rebuilt.
		LockIcon.enabled = metaUnlockable.Unlocked == false;

		if (metaUnlockable.Unlocked)
		{
			TitleText.color = isSelected ? TitleUnlockedSelectedColor : TitleUnlockedUnSelectedColor;
			DescriptionText.color = isSelected ? DescriptionUnlockedSelectedColor : DescriptionUnlockedUnSelectedColor;
		}
		else
		{
			TitleText.color = isSelected ? TitleLockedSelectedColor : TitleLockedUnSelectedColor;
			DescriptionText.color = isSelected ? DescriptionLockedSelectedColor : DescriptionLockedUnSelectedColor;
		}
	}
}
