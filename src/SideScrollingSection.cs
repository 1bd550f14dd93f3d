/*
 * Holds a section's horizontal span, the reward piece that closes it and the enemies planned for
 * it; the planned list shrinks as enemies spawn, while EnemySpawnPositionCount keeps the total. In
 * the editor it draws the left edge in yellow and the right edge in cyan.
 */
using System.Collections.Generic;
using UnityEngine;

public class SideScrollingSection : MonoBehaviour
{
    public float Left;
    public float Right;
    public Piece EndPiece;

    public List<SpawnPositionEnemy> EnemySpawnPositions = new List<SpawnPositionEnemy>();

    public int EnemySpawnPositionCount;

    public void Initialize(float left, float right, Piece endPiece)
    {
        this.Left = left;
        this.Right = right;
        this.EndPiece = endPiece;
    }

	void OnDrawGizmos() 
	{
        Gizmos.color = Color.yellow;
		Gizmos.DrawLine(
            Vector3.right * this.Left + Vector3.up * 100,
            Vector3.right * this.Left + Vector3.down * 100
        );
        Gizmos.color = Color.cyan;
		Gizmos.DrawLine(
            Vector3.right * this.Right + Vector3.up * 100,
            Vector3.right * this.Right + Vector3.down * 100
        );
	}
}
