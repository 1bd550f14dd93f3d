/*
 * Tracks which MetaUnlockable objects in the scene are unlocked, storing their keys in the save's
 * Unlocks list and granting them by gem thresholds. InitializeStore must run first, because
 * Populate and UnlockItem read the stored save. Populate gathers the scene's unlockables, sorts
 * them by ascending Threshold, and restores or grants unlocks against AccumulatedGems. The
 * Previous and Next lookups depend on that ordering. Unlock then grants newly reached thresholds,
 * with a notification for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class MetaUnlockableManager : StoreConsumer<Save>
{
    public List<MetaUnlockable> MetaUnlockables;
    public Sprite ColorSchemeIcon;
    private static MetaUnlockableManager _instance;

    public static MetaUnlockableManager Instance
    {
        get
        {
            // The scene lookup runs only while no instance is cached, so later reads reuse the
            // first match.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MetaUnlockableManager>();
            }

            return _instance;
        }
    }

    private Save save;
    
    public override void InitializeStore(Save save)
    {
        this.save = save;
        Populate();
    }

    [Button]
    public void Sort()
    {
        MetaUnlockables.Sort((a, b) => a.Threshold - b.Threshold);
    }

    public MetaUnlockable Find(string key)
    {
        // Null entries are skipped, and when keys are duplicated the first in list order wins.
        return MetaUnlockables.Find(d => d != null && key == d.Key);
    }

    [Button]
    public void Populate()
    {
        MetaUnlockables = FindObjectsOfType<MetaUnlockable>().ToList();
        MetaUnlockables.Sort((a, b) => a.Threshold - b.Threshold);
        foreach(var m in MetaUnlockables)
        {
            m.Unlocked = save.Unlocks.Contains(m.Key);
            // Items already reached by accumulated gems are granted here silently, without the
            // notification UnlockItem sends.
            if (!m.Unlocked && save.AccumulatedGems >= m.Threshold)
            {
                m.Unlocked = true;
                save.Unlocks.Add(m.Key);
            }
        }
    }

    /// <summary>
    /// Returns the last item whose Threshold is at most currentGems. For example, thresholds 100
    /// and 250 with 180 gems give the 100 item. Returns null when even the first threshold is
    /// higher.
    /// </summary>
    public MetaUnlockable PreviousUnlock(int currentGems)
    {
        MetaUnlockable prev = null;
        foreach (var unlockable in MetaUnlockables)
        {
            if (unlockable.Threshold > currentGems)
            {
                return prev;
            }

            prev = unlockable;
        }

        return prev;
    }
    
    public MetaUnlockable NextUnlock(int currentGems)
    {
        foreach (var unlockable in MetaUnlockables)
        {
            // A threshold already reached is PreviousUnlock's, so with thresholds 100 and 250 and
            // 100 gems this returns the 250 item.
            if (unlockable.Threshold > currentGems)
            {
                return unlockable;
            }
        }

        return null;

    }

    public void UnlockItem(MetaUnlockable mu)
    {
        // The notice is sent on every call, even when the key is already saved; only the save
        // entry is guarded against duplicates.
        Game.Instance.Notify("Unlocked " + mu.DisplayType + " : " + mu.DisplayName, mu.Icon);
        if (!save.Unlocks.Contains(mu.Key))
        {
            save.Unlocks.Add(mu.Key);
            mu.Unlocked = true;
        }
    }
    
    
    public List<MetaUnlockable> Unlock(int gems)
    {
        var unlocked = new List<MetaUnlockable>();
        foreach (var mu in MetaUnlockables)
        {
            if (!mu.Unlocked && mu.Threshold <= gems)
            {
                unlocked.Add(mu);
                // Setting Unlocked first doesn't stop UnlockItem from saving the key, since its
                // check reads save.Unlocks.
                mu.Unlocked = true;
                UnlockItem(mu);
            }
        }

        return unlocked;
    }
}
