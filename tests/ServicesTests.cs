/*
 * Tests of shared services, each on a fresh TestWorld: seeded XRandom sequences, reuse of
 * despawned pool objects, the colour scheme applied from the Options store, weighted picks from
 * RandomUtil, and ValueContainer clamping with its Changed event.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void OneSeedGivesOneSequence()
	{
		TestWorld.Reset();
		// Each call builds a new generator and takes eight draws from it, so the asserts compare
		// fresh sequences made from a given seed.
		int[] Draw(int seed)
		{
			var random = new XRandom(seed);
			return Enumerable.Range(0, 8).Select(d => random.Range(0, 1000)).ToArray();
		}

		Assert.Equal(Draw(7), Draw(7));
		Assert.NotEqual(Draw(7), Draw(8));
	}

	[Fact]
	public void DespawnedObjectIsHandedOutNextAndRespawned()
	{
		TestWorld.Reset();
		var prefab = new GameObject("Pickup");
		prefab.SetActive(false);
		prefab.AddComponent<Health>().Initial = 3;
		var pool = ObjectPoolManager.GetPool(prefab.AddComponent<PoolObject>());

		var first = pool.Instantiate(Vector3.zero);
		EngineHost.Frame();
		first.GetComponent<Health>().Value = 1;
		first.Despawn();
		// Asking the manager again for the same PoolObject reaches the pool holding the despawned
		// instance, which is handed out again with Health back at its Initial 3, not the 1 it was
		// left at.
		var next = ObjectPoolManager.GetPool(prefab.GetComponent<PoolObject>()).Instantiate(Vector3.one);

		Assert.Same(first, next);
		Assert.True(next.gameObject.activeSelf);
		Assert.Equal(Vector3.one, next.transform.position);
		Assert.Equal(3, next.GetComponent<Health>().Value);
	}

	[Fact]
	public void ColorReductionAppliesTheThemeSavedInOptions()
	{
		TestWorld.Reset();
		Boot.Start();
		var night = Scheme();
		EngineHost.Frame();
		Assert.True(Game.Instance.ColorReduction.Auto);

		// As the options menu picks a theme: stored and saved.
		StoreManager.Load("Options", (store, e) =>
		{
			((Options)store).ColorScheme = "Night";
			store.Save();
		});
		// Saving the chosen name turns automatic colours off and applies the Night scheme's four
		// colours right away, with no frame run in between.
		Assert.False(Game.Instance.ColorReduction.Auto);
		Assert.Equal(night.Colors, Game.Instance.ColorReduction.Colors);

		// The next start applies it once the Options store loads.
		EngineHost.Reset();
		Boot.Start();
		night = Scheme();
		EngineHost.Frame();
		Assert.False(Game.Instance.ColorReduction.Auto);
		Assert.Equal(night.Colors, Game.Instance.ColorReduction.Colors);
	}

	static ColorScheme Scheme()
	{
		var scheme = new GameObject("Night").AddComponent<ColorScheme>();
		scheme.Name = "Night";
		scheme.Colors = new[] { Color.black, new Color(0, 0, 0.5f), new Color(0, 0.5f, 1), Color.white };
		return scheme;
	}

	[Fact]
	public void ItemWeightedDrawsByWeight()
	{
		TestWorld.Reset();
		var items = new[] { "rare", "never", "common" };
		var draws = Enumerable.Range(0, 400).Select(d => RandomUtil.ItemWeighted(items, i => i == "rare" ? 1 : i == "common" ? 3 : 0)).ToList();

		Assert.DoesNotContain("never", draws);
		// Weights 1, 0 and 3 sum to 4, so about 3 in 4 of the 400 draws, 300, should be common;
		// the range allows 40 either way.
		Assert.InRange(draws.Count(d => d == "common"), 260, 340);
		// With every weight zero there is nothing to pick, and the result is null.
		Assert.Null(RandomUtil.ItemWeighted(items, i => 0));
	}

	[Fact]
	public void ValueContainerClampsAndReportsTheOldValue()
	{
		TestWorld.Reset();
		var container = new GameObject("Health").AddComponent<ValueContainer>();
		container.Max = 10;
		container.Initial = 15;
		EngineHost.Frame();
		var old = new System.Collections.Generic.List<float>();
		container.Changed += (c, o) => old.Add(o);

		// The frame clamped Initial 15 to Max 10; -3 is raised to 0 and Changed reports the old
		// 10, then 12 is lowered to 10 and Changed reports the old 0.
		container.Value = -3;
		Assert.Equal(0, container.Value);
		container.Value = 12;

		Assert.Equal(10, container.Value);
		Assert.Equal(new[] { 10f, 0f }, old);
	}
}
