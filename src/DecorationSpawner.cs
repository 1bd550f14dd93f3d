/*
 * Places decoration prefabs at a list of positions, deciding per position with a random generator
 * seeded from that position's coordinates, so the same layout gives the same decorations each
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DecorationSpawner : MonoBehaviour {

    public List<Transform> Positions;
    public List<Transform> DecorationPrefabs;
    [Range(0, 1)]
    public float DecorationChance = 0.5f;

    private void Start () {
        if (Positions == null || DecorationPrefabs == null || Positions.Count == 0 || DecorationPrefabs.Count == 0) {
            return;
        }
        foreach (Transform position in Positions) {
            if (position == null) {
                continue;
            }
            // Positions within 4 units of (0, 3, 0) get no decoration.
            if ((Vector3.up * 3 - position.position).magnitude < 4) {
                continue;
            }
            // Seed example: a position at (1.5, 2) gives 1001.1 + 2 = 1003.1, rounded to 1003.
            System.Random random = new System.Random(Mathf.RoundToInt(Mathf.Abs(position.position.x * 667.4f) + position.position.y));
            if (random.NextDouble() <= DecorationChance) {
                Transform decorationPrefab = DecorationPrefabs[random.Next() % DecorationPrefabs.Count];
                Instantiate(decorationPrefab, position.position, decorationPrefab.rotation, transform);
            }
        }
	}
}
