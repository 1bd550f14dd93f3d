using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGenerationTests
{
	/// <summary>
	/// The arcade run generates each level as it activates it. Level1 lays the ground from edge to
	/// edge, platforms and spawn points, all inside the level, no spawn point inside a solid piece;
	/// the wave spawns at them. The side-scrolling generator chains three sections from its start
	/// piece through its reward pieces, and finds the exit in its end piece past the last one.
	/// </summary>
	[Fact]
	public void GeneratorsBuildTheirArenaInsideTheLevelWithSpawnPoints()
	{
		var game = ArcadeScenes.StartRun();
		var waves = game.Levels[0];
		ArcadeScenes.RunUntil(() => waves.LiveEnemyCount > 0, "the first wave");
		var level = waves.Bounds.Level;
		var pieces = waves.GetComponentsInChildren<Piece>();
		var ground = pieces.Where(p => p.name == "Ground(Clone)").ToList();
		var spawns = pieces.Where(p => p.name == "Spawn Point(Clone)").ToList();
		var solids = pieces.Except(spawns).ToList();
		Assert.All(pieces, p => Assert.True(Mathf.Abs(p.transform.position.x) <= level.max.x && level.Contains(new Vector3(0, p.transform.position.y)), p.name + " outside the level"));
		Assert.True(ground.Min(p => p.Bounds.min.x) <= level.min.x && ground.Max(p => p.Bounds.max.x) >= level.max.x, "the ground spans the level");
		Assert.True(pieces.Count(p => p.name == "Platform(Clone)") >= 4);
		Assert.NotEmpty(spawns);
		Assert.All(spawns, s => Assert.DoesNotContain(solids, p => s.Overlaps(Vector3.zero, p)));
		Assert.Equal(spawns.Count, waves.SpawnPoints.Length);
		Assert.Contains(waves.Enemies.Single().transform.position, spawns.Select(s => s.transform.position));

		ArcadeScenes.ClearWave(game);
		ArcadeScenes.RunUntil(() => game.CurrentLevel == game.Levels[1] && game.Levels[1].gameObject.activeSelf, "the next level");
		EngineHost.Frames(2);
		var generator = (SideScrollingLevel)game.Levels[1].LevelGenerator;
		var sections = generator.SideScrollingSections;
		Assert.Equal(3, sections.Count);
		var start = game.Levels[1].GetComponentsInChildren<Piece>().Single(p => p.name == "Start(Clone)");
		Assert.Equal(start.Bounds.max.x, sections[0].Left);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(sections[i].Right > sections[i].Left);
			Assert.Equal("Reward(Clone)", sections[i].EndPiece.name);
			Assert.Equal(sections[i].EndPiece.Bounds.max.x, i < 2 ? sections[i + 1].Left : generator.ExitTrigger.transform.position.x);
		}
		Assert.True(generator.ExitTrigger.transform.IsChildOf(game.Levels[1].transform));
	}

	/// <summary>
	/// A wave level whose arena Level3 generates: Level1's ground, spawn points and platforms (one
	/// a side, at x = 14), then a column up the centre, a ceiling above the level and a column of
	/// 6-unit walls from x = 8 on each side, with no two solid pieces overlapping and no spawn
	/// point inside one.
	/// </summary>
	[Fact]
	public void Level3BuildsLevel1sArenaWithItsColumnsAndCeilingWithoutOverlaps()
	{
		var game = ArcadeScenes.StartRun(g =>
		{
			var waves = g.Levels[0];
			var level1 = (Level1)waves.LevelGenerator;
			var prefabs = level1.GroundPieces[0].transform.parent;
			var level3 = waves.gameObject.AddComponent<Level3>();
			level3.GroundPieces = level1.GroundPieces;
			level3.GroundPiecesObstacles = level1.GroundPiecesObstacles;
			level3.Platforms = level1.Platforms;
			level3.PlatformsObstacles = level1.PlatformsObstacles;
			level3.PlatformColumns = level3.PlatformRows = level3.PlatformCount = 1;
			level3.ObstaclePlatformCount = 0;
			level3.SpawnPoints = level1.SpawnPoints;
			level3.StartPieces = level3.CenterPieces = new List<Piece> { ArcadeScenes.Piece(prefabs, "Column", new Vector3(0, 0.5f), new Vector3(1, 1), true) };
			level3.CeilingPieces = new List<Piece> { ArcadeScenes.Piece(prefabs, "Ceiling", new Vector3(0, 0.5f), new Vector3(3, 1), true) };
			level3.WallPieces = new List<Piece> { ArcadeScenes.Piece(prefabs, "Wall", new Vector3(0, 0.5f), new Vector3(6, 1), true) };
			waves.LevelGenerator = level3;
		});
		var waves = game.Levels[0];
		ArcadeScenes.RunUntil(() => waves.LiveEnemyCount > 0, "the first wave");
		var level = waves.Bounds.Level;
		var pieces = waves.GetComponentsInChildren<Piece>();
		var spawns = pieces.Where(p => p.name == "Spawn Point(Clone)").ToList();
		var solids = pieces.Except(spawns).ToList();
		var ground = solids.Where(p => p.name == "Ground(Clone)").ToList();
		Assert.True(ground.Count > 0 && ground.Min(p => p.Bounds.min.x) <= level.min.x && ground.Max(p => p.Bounds.max.x) >= level.max.x, "the ground spans the level");
		foreach (var name in new[] { "Platform", "Column", "Ceiling", "Wall" })
		{
			Assert.Contains(solids, p => p.name == name + "(Clone)");
		}
		Assert.NotEmpty(spawns);
		Assert.All(solids, a => Assert.DoesNotContain(solids, b => b != a && a.Overlaps(Vector3.zero, b)));
		Assert.All(spawns, s => Assert.DoesNotContain(solids, p => s.Overlaps(Vector3.zero, p)));
	}
}
