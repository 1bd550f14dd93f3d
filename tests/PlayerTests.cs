using Chronos;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Boots the game (Game and its Controls), goes to an empty level scene, and lays a solid floor
	/// whose top is at y = 0.
	/// </summary>
	static void World()
	{
		TestWorld.Reset();
		Boot.Start();
		EngineHost.Frame();
		SceneManager.LoadScene("Level");
		EngineHost.Frame();
		Solid("Ground", new Vector2(0, -0.5f), new Vector2(20, 1));
	}

	static GameObject Solid(string name, Vector2 position, Vector2 size)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>().size = size;
		return go;
	}

	[Fact]
	public void JumpLeavesTheGroundAndLandsAgain()
	{
		World();
		var player = PlayerBuilder.Build(Vector3.zero);
		EngineHost.Frames(10);
		Assert.True(player.JumpAction.Grounded);
		int jumps = 0, landings = 0;
		var impact = Vector2.zero;
		player.JumpAction.UEJump.AddListener(() => jumps++);
		player.JumpAction.UELand.AddListener(v => { landings++; impact = v; });

		TestWorld.Press(Key.Space, 1);
		EngineHost.Frames(30);
		Assert.Equal(1, jumps);
		Assert.False(player.JumpAction.Grounded);
		Assert.True(player.transform.position.y > 2);

		EngineHost.Frames(180);
		Assert.True(player.JumpAction.Grounded);
		Assert.Equal(1, landings);
		Assert.True(impact.y < -10, "the landing reports the falling velocity: " + impact);
		Assert.Equal(0, player.transform.position.y, 1);
	}

	[Fact]
	public void LandingOnAnEnemyStompsIt()
	{
		World();
		var enemy = Solid("Enemy", new Vector2(0, 0.5f), Vector2.one);
		enemy.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		var health = enemy.AddComponent<Health>();
		health.InvulnerableTimer.Length = 0.2f;
		enemy.AddComponent<HitArea>().Health = health;
		var spikes = enemy.AddComponent<DamageAreaBase>();
		spikes.DisableOnStomp = true;
		var player = PlayerBuilder.Build(new Vector3(0, 3, 0));

		EngineHost.Frames(50);
		Assert.Equal(health.Max - player.StompAction.Damage.Amount, health.Value);
		Assert.False(spikes.enabled);
		Assert.True(player.Rigidbody2D.velocity.y > 0, "the stomp bounces the player up");
		Assert.Equal(player.Health.Max, player.Health.Value);
	}

	[Fact]
	public void CollectingAGemRaisesCurrencyOnceAfterItsDelay()
	{
		World();
		var player = PlayerBuilder.Build(Vector3.zero);
		var gem = new GameObject("Gem");
		gem.transform.position = new Vector3(0, 0.5f, 0);
		gem.AddComponent<CircleCollider2D>().isTrigger = true;
		var pickup = gem.AddComponent<CurrencyPickup>();
		pickup.Amount = 5;
		pickup.GenerateUltimatePower = true;
		pickup.DestroyObj = gem.AddComponent<DestroyObject>();
		pickup.PickupClip = Boot.Clip("Gem");
		pickup.Respawn();
		// The combo listens to the player's pickups, as the player prefab wires it.
		var combo = player.gameObject.AddComponent<Combo>();
		combo.GemSpawner = LevelScene.Interpreter(null, LevelScene.Prefabs(), "").GemSpawner;
		player.UEPickup.AddListener(combo.OnPickup);

		EngineHost.Frames(15);
		Assert.Equal(0, player.Currency.Amount);
		EngineHost.Frames(15);
		Assert.Equal(5, player.Currency.Amount);
		Assert.Equal(5 * player.Currency.PowerPerGem, player.UltimatePower.Value, 4);
		Assert.False(gem, "the collected gem is destroyed");
		Assert.True(combo.Value > 0, "the gem counts toward the combo");
	}

	/// <summary>
	/// A player who has no ultimate yet still collects an ultimate power pickup, and gains no power.
	/// </summary>
	[Fact]
	public void APowerPickupIsCollectedWithoutAnUltimate()
	{
		World();
		var player = PlayerBuilder.Build(Vector3.zero);
		var prefab = LevelScene.Pickup<UltimatePowerPickup>(LevelScene.Prefabs(), "Power");
		var orb = ObjectPoolManager.GetPool(prefab).Instantiate(new Vector3(0, 0.5f, 0));
		var pickup = orb.GetComponent<UltimatePowerPickup>();
		int pickups = 0;
		player.UEPickup.AddListener((p, by) => pickups++);

		EngineHost.Frames(30);
		Assert.True(pickup.HasBeenPickedUp);
		Assert.Equal(1, pickups);
		Assert.False(orb.gameObject.activeSelf, "the collected pickup is put away");
		Assert.Equal(0, player.UltimatePower.Value);
	}

	/// <summary>
	/// An ice shot reaching the player encases it in a pooled ice block: its clock stops and its
	/// colliders are off until the block thaws, when those that were on come back. The next shot
	/// gets the same block, shown again.
	/// </summary>
	[Fact]
	public void IceHoldsThePlayerUntilItThawsAndComesBackShown()
	{
		World();
		var prefabs = LevelScene.Prefabs();
		var block = Boot.Add<IceBlock>(prefabs, "Ice Block");
		block.Health = block.gameObject.AddComponent<Health>();
		block.Damage = block.gameObject.AddComponent<Damage>();
		block.SpriteRenderer = block.gameObject.AddComponent<SpriteRenderer>();
		block.FlashSprite = block.gameObject.AddComponent<FlashSprite>();
		block.FlashSprite.SpriteRenderer = block.SpriteRenderer;
		block.Interval.Length = 2;
		var player = PlayerBuilder.Build(Vector3.zero);
		var freezable = player.gameObject.AddComponent<Freezable>();
		freezable.IceBlock = block;
		freezable.Timeline = player.Timeline;
		var hitbox = Boot.Child(player.transform, "Attack Hitbox").AddComponent<BoxCollider2D>();
		hitbox.enabled = false;
		GameObject Shot()
		{
			var shot = new GameObject("Ice Shot");
			shot.transform.position = new Vector3(0, 0.5f, 0);
			shot.AddComponent<CircleCollider2D>().isTrigger = true;
			shot.AddComponent<FreezeOnEnter>();
			return shot;
		}
		EngineHost.Frames(5);

		var first = Shot();
		EngineHost.Frames(2);
		Object.Destroy(first);
		var ice = Object.FindObjectOfType<IceBlock>();
		Assert.True(player.Timeline.clock.paused);
		Assert.False(player.Collider.enabled);
		LevelScene.Run(() => !ice.gameObject.activeSelf, 5);
		Assert.False(player.Timeline.clock.paused);
		Assert.True(player.Collider.enabled && player.StompArea.enabled);
		Assert.False(hitbox.enabled, "the hitbox that was off stays off");

		Shot();
		EngineHost.Frames(2);
		Assert.Same(ice, Object.FindObjectOfType<IceBlock>());
		Assert.True(ice.SpriteRenderer.enabled, "the block blinked out as it thawed shows again");
	}

	/// <summary>
	/// A released boss gem touched by the player's body and stomp trigger at once.
	/// </summary>
	[Fact]
	public void ABossGemPaysItsRewardOnce()
	{
		World();
		var player = PlayerBuilder.Build(Vector3.zero);
		var gem = new GameObject("Boss Gem");
		gem.transform.position = new Vector3(0, 0.3f, 0);
		gem.AddComponent<CircleCollider2D>().isTrigger = true;
		var bossGem = gem.AddComponent<BossGem>();
		bossGem.Animator = gem.AddComponent<Animator>();
		bossGem.Timeline = gem.AddComponent<Timeline>();
		bossGem.Destination = gem.transform.position;
		bossGem.Release();

		EngineHost.Frames(10);
		Assert.True(bossGem.PickedUp);
		Assert.Equal(bossGem.RewardGems, player.Currency.Amount);
	}

	/// <summary>
	/// Thresholds 500, 1000, 2000, 4000, 8000: the excess is kept, one add can pay for several
	/// levels, and the last index is the max level.
	/// </summary>
	[Theory]
	[InlineData(499, 0, 499)]
	[InlineData(600, 1, 100)]
	[InlineData(1600, 2, 100)]
	[InlineData(20000, 4, 12500)]
	public void ExperienceCrossingThresholdsGivesUpgradePoints(int amount, int level, float value)
	{
		TestWorld.Reset();
		PlayerBuilder.Build(Vector3.zero);
		var experience = Player.Instance.Experience;

		experience.DoAddExperience(amount, silent: true);
		if (level == 4)
		{
			// At the max level more experience is ignored.
			experience.DoAddExperience(100, silent: true);
		}
		Assert.Equal(level, experience.Level);
		Assert.Equal(level, experience.UpgradePoints);
		Assert.Equal(value, experience.Value);
	}

	[Fact]
	public void RebindingJumpThroughControlsChangesTheKeyThatJumps()
	{
		TestWorld.Reset();
		Boot.Start();
		EngineHost.Frame();
		var controls = Game.Instance.Controls;
		var jump = controls.PlayerActions.Jump;
		BindingSource bound = null;

		controls.RebindAction(controls.PlayerActions, jump, InputDeviceClass.Keyboard, b => bound = b);
		EngineHost.Frame();
		TestWorld.Press(Key.H, 1);
		Assert.Equal(new KeyBindingSource(Key.H), bound);
		InputManager.SetKey(Key.Space, true);
		EngineHost.Frame();
		Assert.False(jump.IsPressed);
		InputManager.SetKey(Key.H, true);
		EngineHost.Frame();
		Assert.True(jump.IsPressed);

		// The next start loads the saved binding.
		var restarted = new GameObject("Controls").AddComponent<Controls>();
		Assert.Contains(new KeyBindingSource(Key.H), restarted.PlayerActions.Jump.Bindings);
	}

	[Fact]
	public void RebindingRefusesTheMenuBackKey()
	{
		TestWorld.Reset();
		Boot.Start();
		EngineHost.Frame();
		var controls = Game.Instance.Controls;
		var called = false;
		BindingSource bound = new KeyBindingSource(Key.A);

		controls.RebindAction(controls.PlayerActions, controls.PlayerActions.Jump, InputDeviceClass.Keyboard, b => { called = true; bound = b; });
		EngineHost.Frame();
		TestWorld.Press(Key.Escape, 1);
		Assert.True(called);
		Assert.Null(bound);
		InputManager.SetKey(Key.Space, true);
		EngineHost.Frame();
		Assert.True(controls.PlayerActions.Jump.IsPressed);
	}

	/// <summary>
	/// Health as Damage reaches it through a HitArea: area multipliers apply, a hit opens an
	/// invulnerable window, the hit that empties it raises Death once, and OutOfBounds damage gets
	/// through both invulnerability and death without a second Death.
	/// </summary>
	[Fact]
	public void HealthIsInvulnerableAfterAHitAndDiesOnce()
	{
		TestWorld.Reset();
		var enemy = new GameObject("Enemy");
		var health = enemy.AddComponent<Health>();
		health.InvulnerableTimer.Length = 0.5f;
		var area = enemy.AddComponent<HitArea>();
		area.Health = health;
		area.Multiplier = 2;
		var damage = new GameObject("Shot").AddComponent<Damage>();
		damage.Amount = 3;
		int deaths = 0, hurts = 0;
		health.Death += () => deaths++;
		area.Hurt += () => hurts++;
		EngineHost.Frames(40);

		Assert.True(damage.DoDamage(area));
		Assert.False(damage.DoDamage(area));
		Assert.Equal(4, health.Value);
		EngineHost.Frames(31);
		Assert.True(damage.DoDamage(area));
		Assert.Equal(0, health.Value);
		Assert.Equal(1, deaths);
		damage.DamageType = DamageType.OutOfBounds;
		Assert.True(damage.DoDamage(area));
		Assert.Equal(1, deaths);
		Assert.Equal(3, hurts);
	}
}
