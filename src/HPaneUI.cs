/*
 * Side pane whose animator is set visible while its linked selectable or anything under the pane
 * holds focus, or whenever ForceVisible is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HPaneUI : MonoBehaviour {
	public bool ForceVisible = false;
	public Animator Animator;
	public Transform Contents;
	public LocalizedTextUI LocalizedTextUI;

	private Selectable selectable;
	private EventSystem eventSystem;

	public void Initialize(string locId, Selectable selectable) {
		this.selectable = selectable;
		LocalizedTextUI.SetKey(locId);
	}

	private void FixedUpdate() {
		var eventSystem = Game.Instance.EventSystem;

		var selected = selectable.gameObject == eventSystem.currentSelectedGameObject || (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.transform.IsChildOf(transform));

		Animator.SetBool("Visible", ForceVisible || selected);

		// When a direct child of Contents is selected, the linked selectable's right navigation is
		// pointed at it, so moving right from the header later lands on the last entry used in the
		// pane.
		if (eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.transform.parent == Contents) {
			var nav = selectable.navigation;
			nav.selectOnRight = eventSystem.currentSelectedGameObject.GetComponent<Selectable>();
			selectable.navigation = nav;
		}
	}
}
