/*
 * Adds Amount health to the current player whenever RogueliteGame raises UEEndLevel.
 */
using UnityEngine;

public class HealOnLevelEnd : MonoBehaviour
{
	public int Amount = 1;
	public RogueliteGame RogueliteGame;
	private void Start()
	{
		RogueliteGame.UEEndLevel.AddListener(a =>
		{
			Player.Instance.Health.Value += Amount;
		});
	}
}
