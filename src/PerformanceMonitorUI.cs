using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Frame-rate readout: nothing, the current FPS, or the FPS with its lowest and highest over the
/// last second of frames, as Level asks.
/// </summary>
public class PerformanceMonitorUI : MonoBehaviour
{
    const int HistoryLength = 60;

    public PerformanceMonitorUILevel Level;
    public TextMeshProUGUI Text;

    private readonly Queue<float> history = new Queue<float>();

    void Update()
    {
        float fps = 1f / Time.unscaledDeltaTime;
        history.Enqueue(fps);
        if (history.Count > HistoryLength)
        {
            history.Dequeue();
        }

        switch (Level)
        {
            case PerformanceMonitorUILevel.FPS:
                Text.text = $"{fps:0} FPS";
                break;
            case PerformanceMonitorUILevel.History:
                Text.text = $"{fps:0} FPS (min {history.Min():0}, max {history.Max():0})";
                break;
            default:
                Text.text = "";
                break;
        }
    }
}
