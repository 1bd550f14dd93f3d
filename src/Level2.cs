/*
 * Keeps Level1 generation unchanged and only adds a public Lava reference.
 */
using UnityEngine;

public class Level2 : Level1
{
	public Lava Lava;
}
