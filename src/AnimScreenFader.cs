/*
 * Copies an animatable Fade value into a ColorReduction component every frame, also in edit mode,
 * falling back to the game-wide one when none is assigned.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
public class AnimScreenFader : MonoBehaviour
{
    public ColorReduction ColorReduction;

    [Range(0, 1)]
    public float Fade = 0f;

    private void Start()
    {
        if(ColorReduction == null)
        {
            ColorReduction = Game.Instance.ColorReduction;
        }
    }

    private void Update()
    {
        ColorReduction.Fade = Fade;
    }
}
