/*
 * Base for player ultimates: FixedUpdate fires Use while Using is set, Interval is ready and power
 * covers Cost. Use pays Cost and restarts both intervals. Equip must run first, since Power and
 * Source read through Player.
 */
using UnityEngine;
using UnityEngine.Events;

public class Ultimate : Equippable
{
	public UltimatePower Power => Player.UltimatePower;
	public Transform Source => Player.ProjectileSource;
	public float Cost = 1;
	public bool Using;
	public Interval Interval;
	public Interval PowerInterval;
	public Player Player;
	public bool CanUse => Power.Value >= Cost;
	public UnityEvent Used;

	public virtual void FixedUpdate()
	{
		if (Using && Interval.Ready && CanUse)
		{
			Used.Invoke();
			Use();
		}
	}

	public virtual void Use()
	{
		Interval.Reset();
		PowerInterval.Reset();
		Power.Value -= Cost;
	}

	public override void Equip(Player player)
	{
		player.UltimateAction.Ultimate = this;
		this.Player = player;
		PowerInterval.MakeReady();
	}
}
