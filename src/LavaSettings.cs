/*
 * Holds tuning values for Lava as an asset created from the editor menu. Most are read every step,
 * but DropInterval and Damage are read only when Lava starts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LavaSettings", menuName = "LavaSettings", order = 2)]
public class LavaSettings : ScriptableObject {

	[Header("Simulation")]
	public float Spring = 1;
	public float Damp = 1;
	public float Propagation = 0.4f;
	public int SimulationIterations = 5;

	[Header("Drops")]
	public float DropInterval = 1;
	public float DropForce = 4;
	public float DropOffset = 1;

	[Header("Waves")]
	public float Frequency = 10f;
	public float Amplitude = 4f;
	public float DipForce = 10f;

	[Header("Damage")]
	public float Damage = 2f;

}
