/*
 * At Start, spawns Prefab here with the prefab's own rotation when a random roll falls below
 * Chance.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [Range(0, 1)]
    public float Chance = 0.5f;
    public Transform Prefab;

    private void Start()
    {
        if (Random.value < Chance)
        {
            Instantiate(Prefab, transform.position, Prefab.rotation);
        }
    }
}
