/*
 * A placeable piece with a local bounds box that Initialize moves into world space, so Initialize
 * must run exactly once. Overlaps tests this box, offset by position and shrunk to 90%, against
 * another piece's world box. CanPlace refuses x == 1 when DisallowCenter is set and otherwise asks
 * the level generator.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
	public Bounds Bounds;

	public bool DisallowRepeating;
	public bool DisallowCenter;
	public bool Once;
	
	public virtual void Initialize()
	{
		Bounds.center += transform.position;
	}

	public bool Overlaps(Vector3 position, Piece other)
	{
		Bounds a = new Bounds(Bounds.center + position, Bounds.size * .9f);
		Bounds b = new Bounds(other.Bounds.center, other.Bounds.size);
		return a.Intersects(b);
	}

	public virtual bool CanPlace(Vector3 position, LevelGenerator levelGenerator)
	{
		
		if (position.x == 1 && DisallowCenter)
		{
			return false;
		}
		return levelGenerator.CheckFree(position, this);
	}

	void OnDrawGizmosSelected()
	{
		if (Application.isPlaying)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(Bounds.center, Bounds.size);
		}
		else
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(transform.position + Bounds.center, Bounds.size);
		}
	}
}
