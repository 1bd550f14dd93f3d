/*
 * Builds a level by picking a random ground piece allowed at the center, then generating ground,
 * platforms and spawn points in that order.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class Level1 : LevelGenerator
{
	public override IEnumerator Generate(XRandom random, Transform root)
	{
		base.Generate(random, root);
		Piece groundPiece = RandomUtil.Item(GroundPieces.Where(d => !d.DisallowCenter).ToArray());
		GenerateGround(random, groundPiece, root);
		GeneratePlatforms(random, root);
		GenerateSpawnPoints(random, root, d =>
		{
			return SpawnPoints;
		});
		yield return null;
	}
}
