/*
 * Character selection screen that builds one slide and one icon for each enabled character and
 * moves a highlighted index with menu left and right. On confirm it saves the chosen character and
 * loads the arcade scene. FixedUpdate ignores input until InitializeStore has set the save. A
 * locked character produces a notification instead of continuing. All input is suspended while the
 * unlock progression overlay is visible.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class CharacterSelectionScreenUI : StoreConsumer<Save>
{
	public Character[] Characters;
	public CanvasGroup CanvasGroup;
	public GameObject Selected;
	public RectTransform SlideRoot;
	public RectTransform IconRoot;
	public CharacterSlideUI SlidePrefab;
	public CharacterIconUI IconPrefab;
	public UnlockProgressionUI UnlockProgressionUI;
	public TextMeshProUGUI ControlsText;

	private int index = 0;
	private List<CharacterSlideUI> slides = new List<CharacterSlideUI>();
	private List<CharacterIconUI> icons = new List<CharacterIconUI>();
	private Save save;
	private bool hasContinued;

	public override void InitializeStore(Save save)
	{
		base.InitializeStore(save);
		this.save = save;

		// The unlock manager is given the same save before any slide reads a character's unlock
		// state.
		MetaUnlockableManager.Instance.InitializeStore(save);

		// Disabled characters are dropped here, so index, slides and icons all refer to positions
		// in the filtered array.
		Characters = Characters.Where((d) => d.Enabled).ToArray();

		for (int i = 0; i < Characters.Length; i++)
		{
			Character character = Characters[i];

			// The saved character's position becomes the starting index; if no name matches, index
			// stays 0.
			if (character.gameObject.name == save.SelectedCharacter)
			{
				index = i;
			}

			CharacterSlideUI slide = Instantiate(SlidePrefab, SlideRoot.position, Quaternion.identity, SlideRoot);
			slides.Add(slide);
			// Slides and icons are added in the same order as Characters, so UpdateActive can
			// address all three with one index.
			slide.Initialize(character, save.AccumulatedGems);

			CharacterIconUI icon = Instantiate(IconPrefab, IconRoot.position, Quaternion.identity, IconRoot);
			icons.Add(icon);
			icon.Initialize(character);
		}

		UpdateActive();
		Game.Instance.FadeIn();
	}

	void UpdateActive()
	{
		// The selection sound plays on every call, including the first call during initialization.
		SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.SelectionChanged, Game.Instance.Sounds.SelectionChangedVolume);

		for (int i = 0; i < Characters.Length; i++)
		{
			slides[i].Animator.SetBool("Active", i == index);
			icons[i].Animator.SetBool("Active", i == index);
		}
	}

	void FixedUpdate()
	{
		CanvasGroup.interactable = !Game.Instance.Paused;

		if (save == null || Game.Instance.Paused) { return; }

		if (!UnlockProgressionUI.Visible)
		{
			// Focus is forced onto Selected every step, so other controls cannot keep keyboard
			// focus.
			Game.Instance.EventSystem.SetSelectedGameObject(Selected);

			if (Game.Instance.Controls.MenuActions.Back.WasPressed)
			{
				Game.Instance.FadeThenLoadScene("Menu", "");
			}

			if (Game.Instance.Controls.MenuActions.Left.WasPressed)
			{
				// The index is clamped at both ends and does not wrap. At index 0, Left still
				// calls UpdateActive and replays the sound.
				index = Mathf.Max(0, index - 1);
				UpdateActive();
			}

			if (Game.Instance.Controls.MenuActions.Right.WasPressed)
			{
				index = Mathf.Min(Characters.Length - 1, index + 1);
				UpdateActive();
			}

			if (Game.Instance.Controls.MenuActions.Ok.WasPressed)
			{
				ContinueToArcade();
			}
		}
	}

	public void ContinueToArcade()
	{
		// hasContinued blocks a second confirm while the save and the fade are pending.
		if (hasContinued) { return; }

		var character = Characters[index];
		var metaUnlockable = character.GetComponent<MetaUnlockable>();

		if (metaUnlockable != null && metaUnlockable.Unlocked == false)
		{
			// "$0" is replaced with progress, for example "120/300" for 120 accumulated gems
			// against a threshold of 300.
			Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("unlock_at_threshold").Replace("$0", save.AccumulatedGems.ToString() + "/" + metaUnlockable.Threshold.ToString()), Game.Instance.Icons.Unlock);

			return;
		}

		ControlsText.enabled = false;
		hasContinued = true;
		// The scene loads only in the save callback, so the reset difficulty and the chosen
		// character are written first.
		save.Difficulty = 0;
		save.SelectedCharacter = character.gameObject.name;
		save.Save((Store s, int e) =>
		{
			Game.Instance.FadeThenLoadScene("Roguelite", "arcade");
		});
	}
}
