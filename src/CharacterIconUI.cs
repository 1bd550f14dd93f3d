/*
 * Holds a character's icon and the animator that the selection screen toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterIconUI : MonoBehaviour
{
	public Animator Animator;
	public Image Icon;

	public void Initialize(Character character)
	{
		Icon.sprite = character.Icon;
	}
}
