/*
 * Shows the end-of-run screen and runs its online leaderboard step. ShowUI fills the labels,
 * records the leaderboard name and starts FillProgression, which animates gem progress toward the
 * next meta unlock and unlocks items as it passes thresholds. ConfirmOnlineLeaderboards keeps a
 * higher local highscore with a CHS checksum, then either submits at once or waits for the opt-in
 * button. SubmitScore checks that checksum, and DelaySubmitScore and DelayGetHighscore work
 * through a fresh leaderboard instance, writing the service's highscore back into the save before
 * the leaderboard is shown.
 */
using Sirenix.OdinInspector;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DeathScreenUI : StoreConsumer<Save>
{
    public CanvasGroup CanvasGroup = null;
    public TextMeshProUGUI LevelText = null;
    public TextMeshProUGUI ScoreText = null;
    public TextMeshProUGUI CharacterText = null;
    public TextMeshProUGUI ObjectiveTitle = null;
    public TextMeshProUGUI ObjectiveProgress = null;
    public Slider ObjectiveSlider = null;
    public Leaderboard Leaderboard = null;
    public LeaderboardUI LeaderboardUI = null;
    public RectTransform UnlockMarker = null;
    public RectTransform OldFill = null;
    public Button RestartButton = null;
    public Button ConfirmOnlineLeaderboardsButton;

    // Parameters
    public float Smooth = 10;
    /// <summary>
    /// Set by ShowUI and read by ConfirmOnlineLeaderboards and SubmitScore, so ShowUI must run
    /// first for the right board to be used.
    /// </summary>
    public string LeaderboardName = "";

    // Privates
    private bool hasSeenPlayer = false;
    /// <summary>
    /// Given by InitializeStore; FillProgression saves through it when something was unlocked.
    /// </summary>
    private Save save = null;
    private bool visible = false;

    public override void InitializeStore(Save save)
    {
        this.save = save;
    }

    /// <summary>
    /// Animates from startGems to endGems in steps of one thirtieth of the current threshold gap.
    /// Example: previous threshold 100, next 400, start 150: the old fill covers 50/300 of the bar
    /// and the step is 10. After the next threshold is passed, the range moves on to the following
    /// one. Once no unlock is left, the loop stops after one more step. It saves once at the end,
    /// and only if something was unlocked.
    /// </summary>
    private IEnumerator FillProgression(int startGems, int endGems)
    {
        MetaUnlockableManager.Instance.Sort();
        MetaUnlockable previousMU = MetaUnlockableManager.Instance.PreviousUnlock(startGems);
        MetaUnlockable nextMU = MetaUnlockableManager.Instance.NextUnlock(startGems);
        int minGems = previousMU != null ? previousMU.Threshold : 0;
        int maxGems = nextMU != null ? nextMU.Threshold : endGems;
        // With no unlock ahead, the slider that ShowUI hid stays hidden and nothing is unlocked.
        if (nextMU == null) yield break;

        // Show the progress bar
        ObjectiveSlider.gameObject.SetActive(true);

        // Show the previous progress right away
        float parentWidth = ((RectTransform)ObjectiveSlider.fillRect.parent).rect.width;
        // OldFill marks where this run started, scaled to the width of the fill's parent.
        OldFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (startGems - minGems) / (float)(maxGems - minGems) * parentWidth);

        // Slowly fill the progress, depending on the distance between the progress thresholds
        int speed = Mathf.Max(1, (maxGems - minGems) / 30);
        int i = startGems;
        int unlockCount = 0;
        while (i <= endGems)
        {
            // Detect next progression threshold
            if (nextMU != null && i > nextMU.Threshold)
            {
                OldFill.gameObject.SetActive(false);
                previousMU = nextMU;
                nextMU = MetaUnlockableManager.Instance.NextUnlock(i);
                minGems = previousMU != null ? previousMU.Threshold : 0;
                // With no further unlock, the top of the bar becomes endGems and the label falls
                // back to previousMU's name.
                maxGems = nextMU != null ? nextMU.Threshold : endGems;

                if (nextMU != null)
                {
                    speed = Mathf.Max(1, (maxGems - minGems) / 30);
                }
            }

            // Capping at endGems + 1 makes the while condition fail after the last step.
            i = Mathf.Min(endGems + 1, i + speed);
            ObjectiveSlider.value = (i - minGems) / (float)(maxGems - minGems);
            ObjectiveProgress.text = i.ToString() + " / " + maxGems.ToString()
                + " (" + (nextMU != null ? nextMU.DisplayName : previousMU.DisplayName) + ")";

            // Attempt unlocks on every threshold
            var unlocked = MetaUnlockableManager.Instance.Unlock(i);
            foreach (var unlock in unlocked)
            {
                unlockCount++;
                Debug.Log("Unlocked " + (unlock.DisplayName + "(" + unlock.Key + ")"));
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForEndOfFrame();
            // Once past the last unlock the animation ends here, even if endGems has not been
            // reached.
            if (nextMU == null) break;
        }

        if (unlockCount > 0) save.Save();
    }

    /// <summary>
    /// accumulatedGems - gems is the total before this run, so the bar runs from there to
    /// accumulatedGems. For example, 500 accumulated with 120 earned animates from 380 to 500.
    /// </summary>
    public void ShowUI(string chapterName, string levelName, string characterName, string leaderboardName, int loop, int gems, int accumulatedGems, float time, int kills, bool showProgression = true)
    {
        this.LeaderboardName = leaderboardName;
        // The key is "chapter_" plus the lowercase chapter name. A loop above 0 appends " +N", so
        // loop 2 gives "... +2".
        LevelText.text = Game.Instance.LocalizationManager.GetString("chapter_" + chapterName.ToLower()) + " " + levelName + (loop > 0 ? " +" + loop.ToString() : "");
        ScoreText.text = gems.ToString();
        CharacterText.GetComponent<LocalizedTextUI>().SetKey(characterName);
        ObjectiveSlider.gameObject.SetActive(false);
        CanvasGroup.interactable = true;
        gameObject.SetActive(true);
        if (showProgression)
        {
            StartCoroutine(FillProgression(accumulatedGems - gems, accumulatedGems));
        }
        visible = true;
    }

    private void Update()
    {
        // Frame-rate-scaled lerp toward visible's target: at Smooth 10 and 60 fps, alpha closes
        // about a sixth of the remaining gap each frame.
        CanvasGroup.alpha = Mathf.Lerp(CanvasGroup.alpha, visible ? 1 : 0, Time.deltaTime * Smooth);
    }

    public void ConfirmOnlineLeaderboards(Save save, Options options, int score)
    {
        // Only a higher score replaces the stored one. Its checksum is refreshed and Submitted is
        // cleared so that it gets sent.
        HighscoreData highscoreData = save.GetOrCreateHighscoreData(LeaderboardName);
        if (score > highscoreData.Score)
        {
            highscoreData.Score = score;
            highscoreData.Checksum = CHS(score);
            highscoreData.Submitted = false;
        }
        
        // Clearing first stops repeated calls from stacking handlers that would each submit.
        ConfirmOnlineLeaderboardsButton.onClick.RemoveAllListeners();
        // The opt-in is saved in options before submitting, so later runs take the direct path
        // below.
        ConfirmOnlineLeaderboardsButton.onClick.AddListener(delegate
        {
            options.OnlineLeaderboards = true;
            options.Save();
            SubmitScore(save, highscoreData);
        });

        LeaderboardUI.Hide();
        if (options.OnlineLeaderboards)
        {
            SubmitScore(save, highscoreData);
        }
        else
        {
            ConfirmOnlineLeaderboardsButton.gameObject.SetActive(true);
            ConfirmOnlineLeaderboardsButton.Select();
        }
    }

    /// <summary>
    /// Each call instantiates a new platform leaderboard and does its work inside that instance's
    /// Initialize callback.
    /// </summary>
    public void SubmitScore(Save save, HighscoreData highscoreData)
    {
        LeaderboardUI.Hide();
        // CHS is deterministic, so a mismatch means the stored score differs from the one that was
        // saved together with its checksum.
        int calcChecksum = CHS(highscoreData.Score);
        print($"gems: {highscoreData.Score} calc: {calcChecksum} chs: {highscoreData.Checksum}");

        if (calcChecksum != highscoreData.Checksum)
        {
            // Someone attempted to trick the game
            Leaderboard leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
            LeaderboardUI.Show(false, true);
            leaderboard.Initialize(LeaderboardName, delegate(bool b)
            {
                ConfirmOnlineLeaderboardsButton.gameObject.SetActive(false);
                StartCoroutine(DelayGetHighscore(leaderboard, save, highscoreData));
            });
        }
        else
        {
            ConfirmOnlineLeaderboardsButton.gameObject.SetActive(false);
            Leaderboard leaderboard = Instantiate(Game.Instance.Platform.Leaderboard);
            LeaderboardUI.Show(false, true);
            leaderboard.Initialize(LeaderboardName, delegate(bool b)
            {
                // A score that was already submitted is only refreshed from the service, not sent
                // again.
                if (highscoreData.Submitted)
                {
                    StartCoroutine(DelayGetHighscore(leaderboard, save, highscoreData));
                }
                else
                {
                    StartCoroutine(DelaySubmitScore(leaderboard, save, highscoreData));
                }
            });
        }
    }

    private IEnumerator DelaySubmitScore(Leaderboard leaderboard, Save save, HighscoreData highscoreData)
    {
        yield return new WaitForSeconds(0.25f);
        
        leaderboard.SubmitScore(highscoreData.Score, delegate(int r)
        {
            // The callback reports failure with -1; any other value counts as success.
            if (r == -1)
            {
                // Submit failed
                highscoreData.Submitted = false;
                // The failure is saved with Submitted false, and the opt-in button is shown again
                // as a retry path.
                save.Save();
                ConfirmOnlineLeaderboardsButton.gameObject.SetActive(true);
                ConfirmOnlineLeaderboardsButton.Select();
                Game.Instance.Notify(Game.Instance.LocalizationManager.GetString("arcade_death_submit_score_failed"), Game.Instance.Icons.Error);
                LeaderboardUI.Hide();
            }
            else
            {
                // Submitted true reaches disk through the save in DelayGetHighscore.
                highscoreData.Submitted = true;
                // Invoke by name calls Button.Select after one second.
                RestartButton.Invoke("Select", 1);
                StartCoroutine(DelayGetHighscore(leaderboard, save, highscoreData));
            }
        });
    }

    /// <summary>
    /// Stored beside each highscore and recomputed in SubmitScore; the same score always gives the
    /// same result.
    /// </summary>
    private int CHS(int score)
    {
        return int.MaxValue - score * 57 + 6;
    }

    private IEnumerator DelayGetHighscore(Leaderboard leaderboard, Save save, HighscoreData highscoreData)
    {
        yield return new WaitForSeconds(0.25f);
        
        leaderboard.GetHighscore(delegate(int rank, int score)
        {
            // The service's score replaces the local one, and its checksum is recomputed so that
            // the next SubmitScore check passes.
            highscoreData.Score = score;
            highscoreData.Checksum = CHS(score);
            save.Save(delegate(Store s, int e)
            {
                // The leaderboard is shown only after the save has completed.
                LeaderboardUI.SetLeaderboard(leaderboard);
                LeaderboardUI.Show(true, false);
                RestartButton.Invoke("Select", 1);
            });
        });
    }
}
