using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Seeded random numbers, independent of UnityEngine.Random: one seed always gives the same
/// sequence. Every call draws from one stream (xorshift64* seeded through splitmix64), so a
/// sequence repeats only if the calls come in the same order.
/// </summary>
public class XRandom
{
    ulong state;

    public XRandom(int seed)
    {
        // splitmix64 spreads nearby seeds (0, 1, seed + 1) over unrelated states; never zero.
        ulong z = (ulong)(uint)seed + 0x9E3779B97F4A7C15UL;
        z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
        z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
        state = (z ^ (z >> 31)) | 1;
    }

    public XRandom() : this(UnityEngine.Random.Range(int.MinValue, int.MaxValue))
    {
    }

    ulong Next()
    {
        state ^= state >> 12;
        state ^= state << 25;
        state ^= state >> 27;
        return state * 0x2545F4914F6CDD1DUL;
    }

    public int Int()
    {
        return (int)(Next() >> 33);
    }

    public float Float()
    {
        return (Next() >> 40) * (1f / (1 << 24));
    }

    /// <summary>
    /// An int from min up to but not including max; min when max is not above min.
    /// </summary>
    public int Range(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return (int)(min + (long)(Next() % (ulong)((long)max - min)));
    }

    /// <summary>
    /// A uniformly chosen element among those the predicate allows (all when it is null), or
    /// fallback when none qualifies.
    /// </summary>
    public T Item<T>(IList<T> items, T fallback = default, Func<T, bool> exclusionPredicate = null)
    {
        var candidates = exclusionPredicate == null ? items : items.Where(exclusionPredicate).ToList();
        if (candidates.Count == 0)
        {
            return fallback;
        }
        return candidates[Range(0, candidates.Count)];
    }

    public List<T> ItemTake<T>(IList<T> items, int count, Func<T, bool> filter = null)
    {
        var candidates = filter == null ? items.ToList() : items.Where(filter).ToList();
        var taken = new List<T>();
        while (taken.Count < count && candidates.Count > 0)
        {
            int i = Range(0, candidates.Count);
            taken.Add(candidates[i]);
            candidates.RemoveAt(i);
        }
        return taken;
    }
}
