/*
 * Sets how much the performance monitor shows: nothing, the frame rate, or a history.
 */
using UnityEngine;

public enum PerformanceMonitorUILevel
{
    Nothing,
    FPS,
    History
}
