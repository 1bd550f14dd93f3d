/*
 * Shows a chapter and level title through an Animator "Show" trigger, either on each level start
 * raised by a RogueliteGame or on a direct Show call; without a RogueliteGame the object hides
 * itself until Show activates it.
 */
using TMPro;
using UnityEngine;

public class LevelDisplayUI : MonoBehaviour
{
    public Animator Animator;
    public RogueliteGame RogueliteGame;

    public TextMeshProUGUI SmallText;
    public TextMeshProUGUI BigText;

    private void Start()
    {
        if (RogueliteGame != null)
        {
            RogueliteGame.UEStartLevel.AddListener(level =>
            {
                // E.g. Loop 2 appends " +2", while loop 0 adds nothing.
                string loopSuffix = RogueliteGame.Loop > 0 ? " +" + RogueliteGame.Loop : "";
                SmallText.text = Game.Instance.LocalizationManager.GetString("chapter_" + level.AreaText.ToLower()) + loopSuffix;
                BigText.text = level.LevelText;
                Animator.SetTrigger("Show");
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Show(string chapter, string level)
    {
        gameObject.SetActive(true);

        SmallText.text = chapter;
        BigText.text = level;

        Animator.SetTrigger("Show");
    }
}
