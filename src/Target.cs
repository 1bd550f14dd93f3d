/*
 * Holds the transform that other behaviours aim at, move toward or face; null means there is no
 * target.
 */
using FundamentalGameplayKit;
using UnityEngine;

public class Target : MonoBehaviour {

	public Transform Transform = null;

}
