/*
 * Plans enemy spawns for each side-scrolling section up front, then spawns them as the camera
 * advances. Each section's budget is split over eight slices. Each slice buys randomly chosen
 * enemies, paying their maximum health, and puts each one on its own spawn point inside the slice.
 * A loop that runs every fixed step then tracks which section holds the player, raises section
 * start and end events, and spawns planned enemies once they fall left of SpawnThreshold. It stops
 * when the generator's exit trigger fires or the player is gone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Kartridge;
using UnityEngine;

public class RogueliteLevelSideScrolling : RogueliteLevel
{
    public List<Enemy> PossibleEnemies = new List<Enemy>();

    public float SpawnOffset = 18;
    /// <summary>
    /// The x position, 18 units ahead of the camera by default, left of which planned enemies are
    /// instantiated.
    /// </summary>
    public float SpawnThreshold => Game.Instance.GameCamera.transform.position.x + SpawnOffset;

    public int BaseSectionBudget = 20;
    public int SectionBudgetIncrease = 5;

    private SideScrollingSection currentSection;

    public override IEnumerator PlayLevel()
    {
        yield return base.PlayLevel();

        var generator = this.LevelGenerator as SideScrollingLevel;

        foreach (var section in generator.SideScrollingSections)
        {
            // Grows by SectionBudgetIncrease for each later section and is multiplied per loop:
            // the second section on loop 0 gets (20 + 1 * 5) * 1 = 25, and on loop 1 it gets 50.
            int sectionBudget = (BaseSectionBudget + generator.SideScrollingSections.IndexOf(section) * SectionBudgetIncrease) * (loop + 1);

            int numberOfSlices = 8;
            float sliceLength = (section.Right - section.Left) / numberOfSlices;
            var sectionSpawns = new List<SpawnPositionEnemy>();

            // shareSum is 1+2+...+8 = 36, the sum of the shares used below, so the slices share
            // the section budget, weighted toward later slices.
            float shareSum = 0;
            for (int i = 0; i < numberOfSlices; ++i)
            {
                shareSum += i + 1;
            }

            for (int slice = 0; slice < numberOfSlices; ++slice)
            {
                // Slice 0 of a 36 budget gets round(1/36*36) = 1; slice 7 gets round(8/36*36) = 8.
                int sliceBudget = Mathf.RoundToInt((slice + 1) / shareSum * sectionBudget);

                float sliceLeft = section.Left + sliceLength * slice;
                // Ending half a unit short of the next slice's left edge means a point exactly on
                // a boundary goes only to the slice on its right.
                float sliceRight = section.Left + sliceLength * (slice + 1) - .5f;

                Debug.DrawLine(Vector3.right * sliceLeft + Vector3.up * 30, Vector3.right * sliceLeft + Vector3.down * 30, Color.black, 10);
                Debug.DrawLine(Vector3.right * sliceRight + Vector3.up * 30, Vector3.right * sliceRight + Vector3.down * 30, Color.magenta, 10);

                var spawnPositions = 
                    generator.GetComponentsInChildren<SpawnPoint>()
                    .Where(sp => sp.transform.position.x >= sliceLeft && sp.transform.position.x <= sliceRight)
                    .OrderBy(sp => Random.Float())
                    .Select(sp => sp.transform.position).ToArray()
                    .ToList();

                // Caps the passes at 99 so the loop ends even when no enemy is affordable, since
                // such a pass spends nothing.
                int iter = 100;
                while (sliceBudget > 0 && spawnPositions.Count > 0 && (iter -= 1) > 0)
                {
                    // An enemy costs its maximum health, and shuffling the affordable ones picks
                    // one of them at random.
                    var affordables = PossibleEnemies.Where(e => sliceBudget >= e.Health.Max).OrderByDescending(e => Random.Float());
                    var enemy = affordables.FirstOrDefault();
                    // The slice stops spending once it runs out of spawn points, so this is always
                    // one of them.
                    var spawnPosition = spawnPositions.FirstOrDefault();
                    if (enemy != null)
                    {
                        spawnPositions.Remove(spawnPosition);
                        sectionSpawns.Add(new SpawnPositionEnemy(enemy, spawnPosition));
                        sliceBudget -= (int)enemy.Health.Max;
                    }
                }
            }

            section.EnemySpawnPositions = sectionSpawns;
            // Stored apart from the list, which shrinks as enemies spawn, so progress can still
            // divide by the planned total.
            section.EnemySpawnPositionCount = sectionSpawns.Count;
        }

        SideScrollingSection lastSection = null;

        while (Player.Instance != null && !generator.ExitTrigger.Triggered)
        {
            float playerX = Player.Instance.Center.x;

            // The first section whose span contains the player's centre, or null between sections.
            this.currentSection = generator.SideScrollingSections.Find(s => s.Left <= playerX && s.Right >= playerX);

            // Leaving all sections ends the section, while moving straight into another section
            // only starts the new one.
            if (this.currentSection == null && lastSection != null)
            {
                this.OnSectionEnd();
            }
            
            if(this.currentSection != null)
            {
                if(this.currentSection != lastSection)
                {
                    this.OnSectionStart();
                }

                // Spawned entries are collected and removed after the loop because a List can't be
                // changed while it is being enumerated.
                List<SpawnPositionEnemy> done = new List<SpawnPositionEnemy>();

                foreach (var spawn in this.currentSection.EnemySpawnPositions)
                {
                    if (spawn.Position.x < this.SpawnThreshold)
                    {
                        this.RegisterEnemy(spawn.EnemyPool.Instantiate(spawn.Position) as Enemy);
                        done.Add(spawn);
                    }
                }

                foreach (var doneSpawn in done)
                {
                    this.currentSection.EnemySpawnPositions.Remove(doneSpawn);
                }
            }

            lastSection = this.currentSection;

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawLine(Vector3.right * this.SpawnThreshold + Vector3.up * 100, Vector3.right * this.SpawnThreshold + Vector3.down * 100);
    }

    public override void UpdateProgress()
    {
        base.UpdateProgress();

        if(this.currentSection == null)
        {
            return;
        }

        var generator = this.LevelGenerator as SideScrollingLevel;
        // The 1-based number of the current section, reported along with the section count.
        int i = generator.SideScrollingSections.IndexOf(this.currentSection) + 1;

        // EnemySpawnPositionCount is kept separately because EnemySpawnPositions shrinks as
        // enemies spawn. A section with zero spawns divides by one instead, so its progress stays
        // a number.
        this.UELevelProgress.Invoke((float)this.KilledEnemyCount / Mathf.Max(1, this.currentSection.EnemySpawnPositionCount), i, generator.SideScrollingSections.Count, this.flawless);
    }
}
