/*
 * Unparents every listed transform, leaving each at the scene root.
 */
using UnityEngine;

public class Detach : MonoBehaviour
{
	public Transform[] Objects;

	public void DoDetach()
	{
		foreach(var obj in Objects)
		{
			obj.SetParent(null);
		}
	}
}
