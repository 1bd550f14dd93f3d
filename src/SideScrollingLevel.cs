/*
 * Builds a side-scrolling level from left to right. It places a start piece at the origin, one
 * reward piece per section spaced evenly across the level width, and an end piece after the last
 * one, then fills the ground and ceiling rows. Each section runs from the previous piece's right
 * edge to three units past the next reward piece's left edge. The end piece's trigger becomes the
 * exit that stops the side-scrolling level's spawn loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SideScrollingLevel : LevelGenerator
{
    public List<Piece> StartPieces;
    public List<Piece> RewardPieces;
    public List<Piece> EndPieces;
    public List<Piece> CeilingPieces;

    public int Sections = 3;

    public TriggerArea ExitTrigger;

    public float CeilingPosition = 20;

    public List<SideScrollingSection> SideScrollingSections = new List<SideScrollingSection>();

    public override IEnumerator Generate(XRandom random, Transform root)
    {
        base.Generate(random, root);

        float levelWidth = this.Bounds.Level.max.x;

        float sectionWidth = levelWidth / this.Sections;

        this.SideScrollingSections.Clear();

        var startPiece = Instantiate(RandomUtil.Item(this.StartPieces), Vector3.zero, root);

        for (int i = 1; i <= this.Sections; ++i)
        {
            // With a level width of 300 and 3 sections, the reward pieces sit at x = 100, 200 and
            // 300.
            var piece = Instantiate(RandomUtil.Item(this.RewardPieces), Vector3.right * i * sectionWidth, root);

            float left = startPiece.Bounds.max.x;
            float right = piece.Bounds.min.x + 3;

            var sectionGo = new GameObject("Section " + i);
            sectionGo.transform.SetParent(root);
            var section = sectionGo.AddComponent<SideScrollingSection>();
            section.Initialize(left, right, piece);

            this.SideScrollingSections.Add(section);

            startPiece = piece;
        }

        var endPiece = Instantiate(RandomUtil.Item(this.EndPieces), Vector3.right * startPiece.Bounds.max.x, root);
        this.ExitTrigger = endPiece.GetComponentInChildren<TriggerArea>();
        this.GenerateRow(random, root, d => GroundPieces, 0, 3, (int)bounds.Level.max.x + 8, false);
        this.GenerateRow(random, root, d => CeilingPieces, this.CeilingPosition, 3, (int)bounds.Level.max.x + 8, false);

        yield return null;
    }
}
