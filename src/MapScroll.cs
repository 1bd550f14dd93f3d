using UnityEngine;

/// <summary>
/// Scroll component of the campaign map; the map screen disables it while the game is paused.
/// </summary>
public class MapScroll : MonoBehaviour
{
}
