/*
 * Makes the sprite flash both when its HitArea is hurt and when its Damage lands a hit.
 */
using UnityEngine;

public class FlashOnHurt : MonoBehaviour
{
	public HitArea HitArea;
	public Damage Damage;
	public FlashSprite FlashSprite;

	void Start()
	{
		if (HitArea != null)
		{
			HitArea.Hurt += () =>
			{
				FlashSprite.DoFlash();
			};
		}

		if (Damage != null)
		{
			Damage.DamageDone += () =>
			{
				FlashSprite.DoFlash();
			};
		}
	}

	/// <summary>
	/// Looks the three references up from this object and its children.
	/// </summary>
	[Sirenix.OdinInspector.Button]
	public void GetComponents()
	{
		HitArea = GetComponentInChildren<HitArea>();
		Damage = GetComponentInChildren<Damage>();
		FlashSprite = GetComponentInChildren<FlashSprite>();
	}
}
