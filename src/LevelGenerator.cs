using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelGenerator : MonoBehaviour
{
	[Header("Menu screen")]
	public bool GenerateOnStart;
	public float BaseOffset;

	[Header("Ground")]
	public float Amplitude = 2;
	public float Frequency = 2;
	public int GroundObstacleCount = 4;

	[Header("Platforms")]
	public int PlatformColumns = 3;
	public int PlatformRows = 2;
	public int PlatformCount = 4;
	public int ObstaclePlatformCount = 1;

	[Header("Pieces")]
	public List<Piece> Platforms;
	public List<Piece> PlatformsObstacles;
	public List<Piece> GroundPieces;
	public List<Piece> GroundPiecesObstacles;
	public List<Piece> SpawnPoints;

	protected LevelBounds bounds;

	List<Piece> pieces = new List<Piece>();

	public LevelBounds Bounds
	{
		get
		{
			if (bounds == null)
				bounds = GetComponent<LevelBounds>();

			return bounds;
		}
	}

	public void Start()
	{
		if (GenerateOnStart)
		{
			// Seeds a new generator per run so each menu arena differs.
			var rnd = new XRandom(Random.Range(0, 1337));
			var root = new GameObject("Root").transform;
			root.SetParent(transform);
			StartCoroutine(Generate(rnd, root));
		}
	}

	/// <summary>
	/// Only forgets placed pieces for overlap checks; instantiated objects stay in the scene.
	/// </summary>
	public virtual void Clear()
	{
		pieces.Clear();
	}

	public virtual IEnumerator Generate(XRandom rnd, Transform root)
	{
		yield return null;
	}

	/// <summary>
	/// Returns false as soon as the piece at this position overlaps any piece already placed.
	/// </summary>
	public bool CheckFree(Vector3 position, Piece piece)
	{
		foreach (var p in pieces)
		{
			if (piece.Overlaps(position, p))
				return false;
		}

		return true;
	}

	public Piece Instantiate(Piece piece, Vector3 position, Transform root)
	{
		var p = Instantiate(piece, position, piece.transform.rotation, root);
		p.Initialize();
		pieces.Add(p);

		return p;
	}

	public void InstantiateMirrored(Piece piece, Vector3 position, Transform root)
	{
		var p = Instantiate(piece, position, piece.transform.rotation, root);
		p.Initialize();
		pieces.Add(p);

		// A piece on the centre line would mirror onto itself, so only one copy is made there.
		if (position.x == 0)
			return;

		p = Instantiate(piece, new Vector3(-position.x, position.y, position.z), piece.transform.rotation, root);
		// Negating the x scale flips the copy so the arena reads the same from both sides.
		p.transform.localScale = new Vector3(-p.transform.localScale.x, p.transform.localScale.y, p.transform.localScale.z);
		p.Initialize();
		pieces.Add(p);
	}

	/// <summary>
	/// Fills the area up to the given bounds' max with mirrored candidate pieces
	/// At each position the first candidate that can be placed is used; if none fits, the position is skipped
	/// </summary>
	/// <param name="random">Random class used to pick tiles</param>
	/// <param name="root">Root transform parent</param>
	/// <param name="candidates">Candidate pieces for a position</param>
	/// <param name="bounds">Bounds in which to fill tiles in</param>
	public void Fill(XRandom random, Transform root, CandidatePieces candidates, Bounds bounds)
	{
		// Only the right half and centre are walked, from x = 0 upward; mirroring fills the left.
		for (int i = 0; i < bounds.extents.x + bounds.center.x; i++)
		{
			for (int q = 0; q < bounds.extents.y + bounds.center.y; q++)
			{
				Vector3 position = new Vector3(i, q);
				foreach (var piece in candidates(position))
				{
					if (piece.CanPlace(position, this))
					{
						InstantiateMirrored(piece, position, root);
						break;
					}
				}
			}
		}
	}

	public virtual float YOffset(float x)
	{
		// Noise is sampled along one row only, so the offset depends on x alone; flooring to
		// sixteenths snaps heights, e.g. noise 0.53 with Amplitude 2 gives floor(16.96)/16 = 1.0,
		// minus 1 plus BaseOffset.
		return Mathf.Floor(Mathf.PerlinNoise(x * Frequency, 0) * Amplitude * 16) / 16 - Amplitude / 2f + BaseOffset;
	}

	/// <summary>
	/// Fills a continous row based on Y position and x bounds given, fits width pieces to the current bounds, if they overlap the pieces are discarded (no tile is placed)
	/// </summary>
	/// <param name="random">Random class used to pick tiles</param>
	/// <param name="root">Root transform parent</param>
	/// <param name="candidates">Candidate pieces for a position</param>
	/// <param name="y">Y position of the row</param>
	/// <param name="minX">Min X position of the row</param>
	/// <param name="maxX">Max X position of the row</param>
	/// <param name="mirror">Whether or not to also place mirrored copies of the pieces</param>
	public void GenerateRow(XRandom random, Transform root, CandidatePieces candidates, float y, int minX, int maxX, bool mirror = true)
	{
		List<Piece> once = new List<Piece>();
		Piece lastPiece = null;

		for (int i = minX; i < maxX; i++)
		{
			var position = new Vector3(i, y + YOffset(i));
			// A piece is tested at the spot it would really occupy, shifted right by its left
			// extent minus one, so its left edge lines up with the column rather than its pivot;
			// the centre column is not shifted.
			var piece = candidates(position).Where(c => c.CanPlace(i == 0 ? position : position + (Vector3.right * (-c.Bounds.min.x - 1)), this) && (!c.DisallowRepeating || lastPiece != c) && !once.Contains(c)).OrderBy(c => random.Int()).FirstOrDefault();

			if (piece != null)
			{
				if (piece.Once)
					once.Add(piece);

				lastPiece = piece;

				if (mirror)
				{
					// The centre column keeps the raw position so the piece sits on the mirror
					// axis and is not doubled.
					if (i == 0)
						InstantiateMirrored(piece, position, root);
					else
						InstantiateMirrored(piece, position + (Vector3.right * (-piece.Bounds.min.x - 1)), root);
				}
				else
				{
					if (i == 0)
						Instantiate(piece, position, root);
					else
						Instantiate(piece, position + (Vector3.right * (-piece.Bounds.min.x - 1)), root);
				}
			}
		}
	}

	public virtual void GeneratePlatforms(XRandom random, Transform root)
	{
		var availableWidth = Bounds.Platforms.size.x / 2f;
		var pieceWidth = availableWidth / PlatformColumns;
		var heightStep = Bounds.Platforms.size.y / PlatformRows;

		var candidatePositions = new List<Vector3>();

		// Rows alternate between a half-column offset and none, staggering platforms vertically;
		// shift is raised once per row.
		int shift = random.Int() % 2;
		var positions = new List<List<Vector3>>();

		for (int i = 1; i <= PlatformRows; i++)
		{
			var p = new List<Vector3>();
			positions.Add(p);

			var y = i * heightStep - 1;
			for (int q = 0; q < PlatformColumns; q++)
			{
				var x = (q + (shift % 2 == 0 ? 0.5f : 0)) * pieceWidth;
				var c = new Vector3(x, y + YOffset(x) + Bounds.Platforms.center.y);
				// Columns close to the centre but not on it are skipped, as a mirrored pair there
				// would crowd the middle.
				if(x != 0 && Mathf.Abs(x) <= 3)
					continue;

				// Spots within 4 units of the point 2.5 above the origin stay empty.
				if (Vector3.Distance(c, Vector3.up * 2.5f) > 4)
				{
					p.Add(c);
					candidatePositions.Add(c);
				}
			}

			shift++;
		}

		var platforms = new List<Piece>();
		// Obstacle platforms are chosen first so that at least ObstaclePlatformCount of them are
		// placed; pieces flagged Once are not chosen twice.
		for (int i = 0; i < ObstaclePlatformCount; i++)
			platforms.Add(random.Item(PlatformsObstacles, Platforms.First(), d => !d.Once || !platforms.Contains(d)));

		for (int i = 0; i < PlatformCount - ObstaclePlatformCount; i++)
			platforms.Add(random.Item(Platforms, Platforms.First(), d => !d.Once || !platforms.Contains(d)));

		// Every row gets at least one platform before the rest are spread over the free spots.
		foreach (var row in positions)
		{
			var spawn = random.Item(row);
			var piece = random.Item(platforms);

			InstantiateMirrored(piece, spawn, root);

			// Used spots and pieces are removed so neither is reused.
			candidatePositions.Remove(spawn);
			platforms.Remove(piece);
		}

		foreach (var piece in platforms)
		{
			var spawn = random.Item(candidatePositions);
			InstantiateMirrored(piece, spawn, root);
			candidatePositions.Remove(spawn);
		}
	}

	public void GenerateSpawnPoints(XRandom random, Transform root, CandidatePieces candidates)
	{
		var b = new Bounds(Bounds.SpawnPoints.center, Bounds.SpawnPoints.size);
		// The top 4 units of the spawn area are cut off.
		b.max = new Vector3(b.max.x, b.max.y - 4, b.max.z);

		Fill(random, root, candidates, b);
	}

	public void GenerateColumn(XRandom random, Transform root, CandidatePieces candidates, float x, int minY, int maxY)
	{
		List<Piece> once = new List<Piece>();
		Piece lastPiece = null;

		for (int i = minY; i < maxY; i++)
		{
			var position = new Vector3(x, i);
			var piece = candidates(position).Where(c => c.CanPlace(x == 0 ? position : position + (Vector3.right * (-c.Bounds.min.x - 1)), this) && (!c.DisallowRepeating || lastPiece != c) && !once.Contains(c)).OrderBy(c => random.Int()).FirstOrDefault();

			if (piece != null)
			{
				if (piece.Once)
					once.Add(piece);

				lastPiece = piece;

				if (x == 0)
					InstantiateMirrored(piece, position, root);
				else
					InstantiateMirrored(piece, position + (Vector3.right * (-piece.Bounds.min.x - 1)), root);
			}
		}
	}

	public void GenerateGround(XRandom random, Piece center, Transform root)
	{
		var obstacleCount = GroundObstacleCount;

		var pieces = new List<Piece>();
		for (int i = 0; i < obstacleCount; i++)
			pieces.Add(random.Item(GroundPiecesObstacles));

		// Ground pieces are added until their summed width reaches the level's right edge; the
		// left half comes from mirroring.
		while (pieces.Sum(d => d.Bounds.size.x) < Bounds.Level.max.x)
			pieces.Add(random.Item(GroundPieces));

		var list = pieces.OrderBy(p => random.Int()).ToList();
		// The centre piece goes first so it lands at x = 0 and is placed once, unmirrored.
		if (center != null)
			list.Insert(0, center);

		var position = Vector3.zero;
		foreach (var p in list)
		{
			position.y = YOffset(position.x);
			InstantiateMirrored(p, position, root);
			// Each piece starts where the previous one ended, so the row stays continuous.
			position.x += p.Bounds.size.x;
		}
	}
}
