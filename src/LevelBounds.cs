/*
 * Holds camera, level, platform and spawn bounds, drawing each as a colored wire box when
 * selected. At Start it encloses Level with four 20-unit-thick BoxCollider2D strips on the World
 * Bounds layer, grouped under a child named Bounds.
 */
using UnityEngine;

public class LevelBounds : MonoBehaviour
{
	public Bounds Camera;
	public Bounds Level;
	public Bounds Platforms;
	public Bounds SpawnPoints;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(Camera.center, Camera.size);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(Level.center, Level.size);
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(Platforms.center, Platforms.size);
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(SpawnPoints.center, SpawnPoints.size);
	}

	private void Start()
	{
		GameObject boundingBoxes = new GameObject("Bounds");
		boundingBoxes.transform.SetParent(transform);
		CreateBound("Top", Vector2.up, boundingBoxes.transform);
		CreateBound("Bottom", Vector2.down, boundingBoxes.transform);
		CreateBound("Left", Vector2.left, boundingBoxes.transform);
		CreateBound("Right", Vector2.right, boundingBoxes.transform);
	}

	private void CreateBound(string name, Vector2 direction, Transform parent)
	{
		GameObject bound = new GameObject(name);
		bound.transform.SetParent(parent);
		float thickness = 20f;
		var collider = bound.AddComponent<BoxCollider2D>();
		bound.layer = LayerMask.NameToLayer("World Bounds");
		// Top and bottom strips span the level width plus both thicknesses so the corners are
		// covered; for a 30×20 level they are 70×20 and the sides 20×60.
		collider.size = new Vector2(direction.y != 0 ? Level.size.x + thickness * 2f : thickness, direction.x != 0 ? Level.size.y + thickness * 2f : thickness);
		collider.offset = Level.center;
		// Each strip sits half a thickness past the level edge: for a 20-high level, the top strip
		// is at y = 10 + 10 = 20, and with the center offset its inner edge lands on the level's
		// top.
		bound.transform.position = direction * ((direction.x != 0 ? Level.extents.x : Level.extents.y) + thickness / 2f);
	}
}
