using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The gems held this run. Gems added with generateUltimatePower also charge the UltimatePower.
/// </summary>
public class Currency : MonoBehaviour
{
	public int Amount;
	public float PowerPerGem = 0.01f;

	public UnityEvent<int, bool> UEAddedCurrency = new UnityEvent<int, bool>();

	public void Add(int amount, bool generateUltimatePower)
	{
		Amount += amount;
		if (generateUltimatePower)
		{
			GetComponentInParent<Player>().UltimatePower.AddPower(amount * PowerPerGem, false);
		}
		UEAddedCurrency.Invoke(amount, generateUltimatePower);
	}

	public void Spend(int amount)
	{
		Amount -= amount;
	}
}
