/*
 * Extends Level1's layout with a column of start and center pieces, a row of ceiling pieces and a
 * column of wall pieces, then fills the level bounds from the spawn points.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level3 : Level1
{
	public List<Piece> WallPieces;
	public List<Piece> CenterPieces;
	public List<Piece> StartPieces;
	public List<Piece> CeilingPieces;
	
	public override IEnumerator Generate(XRandom random, Transform root)
	{
		yield return base.Generate(random, root);
		int t = 0;
		GenerateColumn(random, root, d =>
		{
			// t counts selector calls, so the first call gets StartPieces and every later call
			// CenterPieces.
			int j = t++;
			return j == 0 ? StartPieces : CenterPieces;
		}, 0f, 2, (int) Bounds.Level.max.y);
		GenerateRow(random, root, d =>
		{
			return CeilingPieces;
		}, (int) bounds.Level.max.y + 2, 0, (int) bounds.Level.max.x + 8, true);
		GenerateColumn(random, root, d =>
		{
			return WallPieces;
		}, 9, -3, (int) Bounds.Level.max.y);
		Fill(random, root, d =>
		{
			// Ordering by random integers reshuffles the spawn points on each call, driven by the
			// level's random source.
			return SpawnPoints.OrderBy(p => random.Int()).ToList();
		}, bounds.Level);
		yield return null;
	}
}
