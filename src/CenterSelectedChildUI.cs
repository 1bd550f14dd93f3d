/*
 * Each physics step, slides this transform so that the selected UI element among its descendants
 * moves toward its center. The movement is eased with a lerp and snapped to whole units when the
 * resolution scaler is pixel-perfect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CenterSelectedChildUI : MonoBehaviour
{
	private Vector3 localPosition;

	void Start()
	{
		localPosition = transform.localPosition;
	}

	void FixedUpdate()
	{
		EventSystem eventSystem = Game.Instance.EventSystem;

		// With nothing selected, or with the selection outside this hierarchy, the position stays
		// where it last was.
		if (eventSystem.currentSelectedGameObject == null || eventSystem.currentSelectedGameObject.transform.IsChildOf(transform) == false)
		{
			return;
		}

		var selectedRect = UIUtils.WorldRect(eventSystem.currentSelectedGameObject.transform.GetComponent<RectTransform>());
		// The target is the negative world offset of the selected rect's center, scaled by 16. A
		// center 2 units to the right gives a local target of -32 on x.
		Vector2 adjustment = -(selectedRect.center - (Vector2)transform.position) * 16;
		localPosition = Vector2.Lerp(localPosition, adjustment, Time.fixedDeltaTime * 15);

		if (Game.Instance.ResolutionScaler.PixelPerfect)
		{
			transform.localPosition = new Vector3(Mathf.Round(localPosition.x), Mathf.Round(localPosition.y), Mathf.Round(localPosition.z));
		}
		else
		{
			transform.localPosition = localPosition;
		}
	}
}
