/*
 * Provides random values skewed toward 0 or 1, plus uniform, skewed and weighted picks from
 * collections.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomUtil
{
    public static float BottomHeavy
    {
        get
        {
            var value = Random.value;
            // Squaring a uniform value pulls it toward 0, so half of all results fall below 0.25.
            return value * value;
        }
    }

    public static float TopHeavy
    {
        get
        {
            var value = Random.value;
            return 1 - (value * value);
        }
    }

    public static T Item<T>(T[] array)
    {
        // Unity's int Random.Range excludes the upper bound, so every index is equally likely.
        return array[Random.Range(0, array.Length)];
    }

    public static T Item<T>(List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static T ItemTopHeavy<T>(T[] array)
    {
        // The value can reach 1, so the floored index is held within the array.
        return array[Mathf.Min(Mathf.FloorToInt(TopHeavy * array.Length), array.Length - 1)];
    }

    public static T ItemBottomHeavy<T>(T[] array)
    {
        // For example, with 4 items a value of 0.3 gives index floor(1.2) = 1. A value of 1 gives
        // 4, which is held to 3.
        return array[Mathf.Min(Mathf.FloorToInt(BottomHeavy * array.Length), array.Length - 1)];
    }

    /// <summary>
    /// Each element is picked with chance weight over total weight. weight is called twice per
    /// element, so it must return the same value each time.
    /// </summary>
    public static T ItemWeighted<T>(T[] sortedArray, ItemWeight<T> weight)
    {
        var list = sortedArray.ToList();

        // calculate maximum random range value
        var sum = list.Sum(x => weight(x));
        // For example, with weights 1 and 3 the sum is 4. A roll of 2.5 is not below the first
        // running sum of 1 but is below 4, so the second element is returned.
        var dice = Random.Range(0, sum);
        float runningSum = 0;
        foreach (var element in list)
        {
            runningSum += weight(element);
            if (dice < runningSum)
            {
                return element;
            }
        }

        // Reached when no running sum exceeds the roll, as with an empty array.
        return default;
    }
}
