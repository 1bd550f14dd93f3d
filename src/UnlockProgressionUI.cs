using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Overlay listing every unlockable by ascending threshold, toggled with Pause and closed with
/// Back.
/// </summary>
public class UnlockProgressionUI : StoreConsumer<Save>
{
	public CanvasGroup CanvasGroup;
	public UnlockItemUI UnlockItemUI;
	public RectTransform Scroll;
	public Chronos.Timeline Timeline;
	public TextMeshProUGUI TitleText;

	private Selectable selectable;
	private Save save;

	private bool visible;
	public bool Visible { get => visible; }

	public override void InitializeStore(Save s)
	{
		save = s;
		CanvasGroup.interactable = false;
		CanvasGroup.alpha = 0;

		// The list must be populated before it is sorted and turned into rows.
		MetaUnlockableManager.Instance.Populate();

		var sorted = MetaUnlockableManager.Instance.MetaUnlockables.OrderBy(mu => mu.Threshold);

		foreach (var metaUnlockable in sorted)
		{
			var ui = Instantiate(UnlockItemUI, Vector3.zero, Quaternion.identity, Scroll);
			ui.Initialize(metaUnlockable);

			// The first row, the lowest threshold, gets focus on first open.
			if (selectable == null)
			{
				selectable = ui.GetComponent<Selectable>();
			}
		}
	}

	void Update()
	{
		if (visible && Game.Instance.EventSystem.currentSelectedGameObject != null)
		{
			// While open, the current selection is remembered so reopening returns to the same
			// row; with none (a click on empty space) the last row is kept.
			selectable = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<Selectable>();
		}

		if (Game.Instance.Controls.MenuActions.Back.WasPressed)
		{
			// Back hides the list, and its rows stop taking input as after a Pause toggle.
			visible = false;
			CanvasGroup.interactable = false;
		}

		if (Game.Instance.Controls.MenuActions.Pause.WasPressed)
		{
			visible = !visible;
			CanvasGroup.interactable = visible;

			if (visible)
			{
				int unlocked = MetaUnlockableManager.Instance.MetaUnlockables.Where(d => d.Unlocked).Count();
				// Title format: accumulated gems, then unlocked over total, e.g. "120 (3/10)".
				TitleText.text = save.AccumulatedGems.ToString() + " (" + unlocked.ToString() + "/" +
					MetaUnlockableManager.Instance.MetaUnlockables.Count + ")";

				selectable.Select();
			}
		}

		// Fade uses the Chronos timeline step, so it follows that timeline's time scale.
		CanvasGroup.alpha = Mathf.Lerp(CanvasGroup.alpha, visible ? 1 : 0, Timeline.deltaTime * 10);
	}
}
