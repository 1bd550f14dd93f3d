using Chronos;
using UnityEngine;

/// <summary>
/// Builds the player as its level prefab holds it: a 1 x 1 body standing on its feet at position,
/// every part on the root and wired to the Player, the graphic, the muzzle and the stomp trigger
/// as children. Under an inactive parent it is a prefab: it comes alive only in its copies.
/// </summary>
public static class PlayerBuilder
{
	public static Player Build(Vector3 position, Transform parent = null)
	{
		var root = new GameObject("Player");
		root.SetActive(false);
		root.transform.SetParent(parent, false);
		root.transform.position = position;
		var player = root.AddComponent<Player>();
		player.Rigidbody2D = root.AddComponent<Rigidbody2D>();
		var body = root.AddComponent<BoxCollider2D>();
		body.offset = new Vector2(0, 0.5f);
		player.Collider = body;
		player.Timeline = root.AddComponent<Timeline>();
		player.Health = root.AddComponent<Health>();
		root.AddComponent<HitArea>().Health = player.Health;
		player.JumpAction = root.AddComponent<JumpAction>();
		player.DashAction = root.AddComponent<DashAction>();
		player.AttackAction = root.AddComponent<AttackAction>();
		player.UltimateAction = root.AddComponent<UltimateAction>();
		player.UltimatePower = root.AddComponent<UltimatePower>();
		player.UltimatePower.Initial = 0;
		player.Currency = root.AddComponent<Currency>();
		player.Experience = root.AddComponent<Experience>();
		player.AttractAction = root.AddComponent<AttractAction>();

		player.ProjectileSource = Child(root, "ProjectileSource").transform;
		var torque = Child(root, "Graphic").AddComponent<TorqueEffect>();
		torque.Timeline = player.Timeline;
		player.JumpAction.TorqueEffect = torque;

		var stomp = Child(root, "Stomp");
		var area = stomp.AddComponent<BoxCollider2D>();
		area.isTrigger = true;
		area.offset = new Vector2(0, -0.1f);
		area.size = new Vector2(0.8f, 0.2f);
		player.StompArea = area;
		player.StompAction = stomp.AddComponent<StompAction>();
		player.StompAction.Damage = stomp.AddComponent<Damage>();

		root.SetActive(true);
		return player;
	}

	static GameObject Child(GameObject root, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(root.transform, false);
		return child;
	}
}
