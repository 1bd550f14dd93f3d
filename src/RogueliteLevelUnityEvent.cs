/*
 * A serializable UnityEvent taking a RogueliteLevel, so listeners can be assigned in the
 * Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class RogueliteLevelUnityEvent : UnityEvent<RogueliteLevel>
{
}
