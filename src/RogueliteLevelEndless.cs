/*
 * Runs endless waves: it reseeds its own random from a fixed Seed and collects the child spawn
 * points. While the player lives, it grows the spawn budget and the level index and shortens the
 * delay between groups with each wave. Each wave shows a banner and is passed to SpawnWave.
 */
using System.Collections;
using System.Collections.Generic;
using Chronos;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class RogueliteLevelEndless : RogueliteLevelWaves
{
    public int Seed = 1337;
    public int LevelIndex = 1;
    public int Wave = 1;

    public override IEnumerator PlayLevel()
    {
		var levelDisplay = FindObjectOfType<LevelDisplayUI>();
		Debug.Log("LDUI " + levelDisplay);
        random = new XRandom(Seed);
        // One value is drawn and discarded before any wave uses the generator.
        random.Int();

        SpawnPoints = GetComponentsInChildren<SpawnPoint>();
        
        yield return Timeline.WaitForSeconds(StartDelay);

        while (Player.Instance != null)
        {
            Wave++;
            // Example: at Wave 12, FloorToInt(1.2) is 1, so budget = StartBudget + 12·BaseBudget +
            // 1·BaseBudget.
            int budget = StartBudget + Wave * BaseBudget + Mathf.FloorToInt(Wave / 10f) * BaseBudget;

            // 3 s at the start, 2 s at wave 40, and held at 0.35 s from wave 106 on.
            float waveGroupDelay = Mathf.Max(0.35f, 3.0f - Wave / 40f);

            Debug.Log("-- Wave " + Wave + " (" + budget + ")");

            // The banner hides itself until shown, and a scene outside the level list never
            // shows its title, so then there is no banner to find.
            if (levelDisplay != null)
                levelDisplay.Show(Game.Instance.LocalizationManager.GetString("endless_wave"), Wave.ToString());
            
            yield return Timeline.WaitForSeconds(WaveDelay);
			
            // Wave / 5 is integer division, so wave 12 adds 2 to LevelIndex.
            yield return SpawnWave(budget, random.Int(), waveGroupDelay, LevelIndex + Mathf.FloorToInt(Wave / 5));

            if (Player.Instance == null) break;
        }
    }
}
