/*
 * Draws a highlight frame that glides to the selected UI element, trailed by a chain of fading
 * copies of itself. Each fixed step first shifts the trail along. It then either fades the frame
 * out when nothing usable is selected, or, on a new selection, reparents and flashes the frame
 * before easing its center and size toward the selected rectangle. Easing runs on the Chronos
 * timeline's time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionTrackerUI : MonoBehaviour
{
    public Image Image;
    public float Smooth = 5;
    public int TrailCount = 10;
    public Color HilightColor = Color.white;
    public Color NormalColor = Color.white;
    public Chronos.Timeline Timeline;
    public AudioClip ChangeSelectionClip;

    private RectTransform rect;
    private bool animate;
    private float speed;
    private Image[] trail;
    private GameObject lastSelected;
    private float pulseTime = 0;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        trail = new Image[TrailCount];
        trail[0] = Image;
        for (int i = 1; i < TrailCount; ++i)
        {
            // Each copy is cloned from the one before it under the frame's parent, so trail[0] is
            // the frame itself.
            trail[i] = Instantiate(trail[i - 1], trail[i - 1].transform.position, trail[i - 1].transform.rotation, transform.parent);
        }
        Invoke(nameof(StartAnimate), 0.1f);
    }

    private void StartAnimate()
    {
        animate = true;
    }

    void FixedUpdate()
    {
        // Walking from the tail forward lets each entry take its predecessor's position and size
        // before that predecessor moves, so entry i lags the frame by i fixed steps.
        for (int i = TrailCount - 1; i >= 1; --i)
        {
            var trailRect = trail[i].GetComponent<RectTransform>();
            var aheadRect = trail[i - 1].GetComponent<RectTransform>();
            trailRect.position = aheadRect.position;
            trailRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, aheadRect.rect.width);
            trailRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, aheadRect.rect.height);
            var color = NormalColor;
            // Alpha fades linearly from the highlight's own toward half of it along the trail, e.g.
            // with 10 entries and the highlight fully shown, entry 5 gets 1 - 0.5*0.5 = 0.75; as the
            // highlight fades out, so does the trail.
            color.a = Image.color.a * (1f - (float)i / TrailCount * 0.5f);
            trail[i].color = color;
        }

        if (!animate || Game.Instance.EventSystem.currentSelectedGameObject == null || (Game.Instance.EventSystem.currentSelectedGameObject.GetComponentInParent<CanvasGroup>() != null
            && !Game.Instance.EventSystem.currentSelectedGameObject.GetComponentInParent<CanvasGroup>().interactable)
            || !Game.Instance.EventSystem.currentSelectedGameObject.activeInHierarchy)
        {
            // Resetting speed makes the frame ease in slowly again once a valid selection returns.
            speed = 0;
            Image.color = Color.Lerp(Image.color, Color.clear, Timeline.fixedDeltaTime);
            return;
        }

        speed = Mathf.Lerp(speed, Smooth, Timeline.fixedDeltaTime * 10);

        if (lastSelected != Game.Instance.EventSystem.currentSelectedGameObject)
        {
            var canvas = Game.Instance.EventSystem.currentSelectedGameObject.GetComponentInParent<Canvas>();
            transform.SetParent(canvas != null ? canvas.transform : null);
            transform.localScale = Vector3.one;
            // Index childCount places the frame last among its siblings, so it draws over the rest
            // of the canvas.
            transform.SetSiblingIndex(transform.parent.childCount);
            pulseTime = 0;
            Image.color = HilightColor;
            // Growing by 10 units on each change gives a pop, which the size easing below shrinks
            // back to the target.
            rect.sizeDelta += Vector2.one * 10;
            if (lastSelected != null)
            {
                SoundManager.PlayAtPosition(Game.Instance.GameCamera.transform.position, Game.Instance.Sounds.SelectionChanged, Game.Instance.Sounds.SelectionChangedVolume);
            }
            if (Game.Instance.EventSystem.currentSelectedGameObject != null)
            {
                var select = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<Selectable>();
                if (select != null)
                {
                    // OnSelect is sent again to the newly selected element, with no event data.
                    select.OnSelect(null);
                }
            }
        }
        else
        {
            Image.color = Color.Lerp(Image.color, NormalColor, Timeline.fixedDeltaTime * speed);
        }

        var selectedRect = Game.Instance.EventSystem.currentSelectedGameObject.GetComponent<RectTransform>();
        if (selectedRect == null)
        {
            return;
        }

        pulseTime += Timeline.fixedDeltaTime;
        // Adds 0 to 4 units: sin(time*10) is clipped at zero, so the frame swells for half of each
        // cycle and rests for the other half.
        var pulseSize = Vector2.one * 4 * Mathf.Max(0, Mathf.Sin(Timeline.time * 10));

        // With fixedDeltaTime 0.02 and speed at Smooth 5, each step covers 10% of the remaining
        // distance.
        var deltaTime = Timeline.fixedDeltaTime * speed;
        var corners = new Vector3[4];
        selectedRect.GetWorldCorners(corners);
        // Corners 0 and 2 are bottom-left and top-right, so their midpoint is the selected
        // element's world center.
        var position = Vector2.Lerp((Vector2)corners[0], (Vector2)corners[2], 0.5f);
        rect.position = Vector2.Lerp(rect.position, position, deltaTime);
        rect.sizeDelta = Vector2.Lerp(rect.sizeDelta, selectedRect.sizeDelta + pulseSize, deltaTime);
        lastSelected = Game.Instance.EventSystem.currentSelectedGameObject;
    }
}
