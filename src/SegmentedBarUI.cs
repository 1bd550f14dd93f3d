/*
 * Shows a row of segments that fill up to a count, with a partial fill on the segment just after
 * the full ones. Set resizes the segment list from its end, stores the target width, full count
 * and fraction, and starts a highlight effect. FixedUpdate then eases width, colors, slider fill
 * and scale toward those targets, using the Timeline's fixed delta time. Start must cache the
 * RectTransform before FixedUpdate runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.UI;

public class SegmentedBarUI : MonoBehaviour
{

    [Header("Geometry")]
    public float SegmentWidth = 30f;
    public float MaxWidth = 120f;
    public float SizeSmooth = 10f;

    [Header("Components")]
    public Timeline Timeline;
    public SegmentedBarSegmentUI SegmentPrefab;
    public RectTransform Container;

    public Color FullColor;
    public Color EmptyColor;
    [Header("Colors")]
    public Color HilightColor = Color.white;


    [Header("Animation")]
    public float ColorSmooth = 3f;
    public float ScaleSmooth = 3f;
    public float HilightScale = 2f;
    public float WaveSegmentInterval = .2f;

    private int full = 0;
    private float fraction = 0f;

    private List<SegmentedBarSegmentUI> segments = new List<SegmentedBarSegmentUI>();
    private float width = 100f;
    private RectTransform rectTransform;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Set(int segmentCount, int segmentFull, float fractionOfLast)
    {
        if (segments.Count < segmentCount)
        {
            // The number to add is fixed before the loop, because segments.Count grows inside it.
            for (int i = 0, count = segmentCount - segments.Count; i < count; i += 1) {
                var newSegment = Instantiate(SegmentPrefab, Vector3.zero, transform.rotation, Container);
                segments.Add(newSegment);
            }
        }
        else if (segments.Count > segmentCount)
        {
            while (segments.Count > segmentCount)
            {
                var last = segments.Last();
                // Destroy takes effect later in the frame, so the segment is detached first to
                // leave the container at once.
                last.transform.SetParent(null);
                segments.Remove(last);
                Destroy(last.gameObject);
            }
        }
        // For example, 3 segments give 90; 5 segments would give 150, which is capped at 120.
        width = Mathf.Min(MaxWidth, segmentCount * SegmentWidth);

        // When the count rises, segments 0 to segmentFull-1 flash one after another. When it
        // falls, only the segment that was last full flashes.
        if (segmentFull > full) {
            StartCoroutine(Wave(segmentFull));
        } else if (segmentFull < full) {
            Hilight(full - 1);
        }

        full = segmentFull;
        fraction = fractionOfLast;

    }

    private IEnumerator Wave(int full)
    {
        for (int i = 0; i < full; i += 1) {
            yield return Timeline.WaitForSeconds(WaveSegmentInterval);
            Hilight(i);
        }
    }

    /// <summary>
    /// A pending Wave can outlive a shrink in Set, so an index may be past the end of the list.
    /// </summary>
    private void Hilight(int i)
    {
        if (i < 0 || i >= segments.Count) return;

        segments[i].Bar.color = HilightColor;

        var scale = segments[i].rectTransform.localScale;
        scale.y = HilightScale;
        segments[i].rectTransform.localScale = scale;
    }

    private void FixedUpdate()
    {

        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(rectTransform.sizeDelta.x, width, Timeline.fixedDeltaTime * SizeSmooth));

        for (int i = 0; i < segments.Count; i += 1)
        {
            // This runs from 0 up to just under 1, so later segments return to normal scale up to
            // 1.5 times faster.
            var at = (float)i / segments.Count;

            segments[i].Bar.color = Color.Lerp(segments[i].Bar.color, (i < full) ? FullColor : EmptyColor, Timeline.fixedDeltaTime * ColorSmooth);

            if (segments[i].Slider != null) {
                var target = 1f;

                // With full=2 and fraction .4, segments 0 and 1 fill to 1, segment 2 fills to .4,
                // and the rest empty.
                if (i == full) {
                    target = fraction;
                } else if (i > full) {
                    target = 0f;
                }

                segments[i].Slider.value = Mathf.Lerp(segments[i].Slider.value, target, Timeline.fixedDeltaTime * ScaleSmooth);
            }

            var scale = segments[i].rectTransform.localScale;
            scale.y = Mathf.Lerp(scale.y, 1f, Timeline.fixedDeltaTime * ScaleSmooth * (1 + at * .5f));
            segments[i].rectTransform.localScale = scale;
        }
    }
}
