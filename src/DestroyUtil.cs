/*
 * Destroys every child GameObject of a transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyUtil
{
    public static void DestroyChildren(Transform transform)
    {
        var children = new List<GameObject>();

        // Children are copied to a list first, so the loop over the transform finishes before any
        // destroy is requested.
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }

        children.ForEach(child => Object.Destroy(child.gameObject));
    }
}
