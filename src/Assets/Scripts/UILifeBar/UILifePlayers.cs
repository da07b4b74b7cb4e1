/*
 * Drives the life bars, life text and hit feedback for one player in solo mode or two otherwise.
 * Start looks up the player objects and fills the bars once. After that, work happens only when
 * other code sets an entry of TriggerUpdateUILifePlayer. Update turns that into two per-player
 * flags: one keeps the bar animation running and one keeps the text pulse and red halo running.
 * Each bar pairs a red fill at current life with an orange fill that trails behind, waits half a
 * second after damage and then drains, and the text shows the trailing value. Index 0 is Player1
 * and index 1 is Player2.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILifePlayers : MonoBehaviour {

    [SerializeField]
    private Image[] lifePlayerRed;
    [SerializeField]
    private Image[] lifePlayerOrange;
    [SerializeField]
    private Text[] textLifePlayer;
    [SerializeField]
    private Image[] imageHaloRed;
    [SerializeField]
    private Image[] imageFeedbackLifePlayers;

    private float[] timerSubLife = new float[2];
    private bool[] isDescending = new bool[2];
    private bool[] isDifferent = new bool[2]; // want to know if old life and new life is different
    private float[] oldLifePlayer = new float[2];

    private GameObject[] players = new GameObject[2];

    /// <summary>
    /// Per-player flags that keep UpdateUILifePlayers and UpdateFeedbackUILifePlayers being called
    /// on later frames; each method clears its own flag when it has nothing left to animate.
    /// </summary>
    private bool[] UIlifePlayersNeedsUpdate = new bool[2];
    private bool[] feedbackUILifeNeedsUpdate = new bool[2];

    private Vector3 startScaleLifeText = new Vector3(.4f, .48f, 1);
    private Vector3 endScaleLifeText = new Vector3(.3f, .36f, 1);
    private float[] timerScaleLifeText = new float[2];
    private float[] timerScaleLifeHalo = new float[2];
    /// <summary>
    /// Durations in seconds of the text pulse (0.3) and the halo fade (0.5); the halo runs longer,
    /// so it decides when the feedback ends.
    /// </summary>
    private float baseTimerScaleLifeText = 0.3f;
    private float baseTimerScaleLifeHalo = .5f;

    private bool[] triggerFeedbackUILifePlayer = new bool[2];
    private bool[] triggerUpdateUILifePlayer = new bool[2];
    private bool[] triggerAddLifePlayer = new bool[2];

    public bool[] TriggerUpdateUILifePlayer
    {
        get
        {
            return triggerUpdateUILifePlayer;
        }

        set
        {
            triggerUpdateUILifePlayer = value;
        }
    }

    public bool[] TriggerAddLifePlayer
    {
        get
        {
            return triggerAddLifePlayer;
        }

        set
        {
            triggerAddLifePlayer = value;
        }
    }



    void Start()
    {
        players[0] = GameObject.Find("Player1");
        // The trailing value starts full so the first refresh shows a full bar; Player2 is only
        // looked up outside solo, so its slots stay empty in solo.
        oldLifePlayer[0] = players[0].GetComponent<EntityBasicStats>().LifeMax;

        if (!GameManager.Instance.IsSolo)
        {
            players[1] = GameObject.Find("Player2");
            oldLifePlayer[1] = players[1].GetComponent<EntityBasicStats>().LifeMax;
        }

        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            UpdateUILifePlayers(i);
            imageHaloRed[i].canvasRenderer.SetAlpha(0);
        }
    }

    void Update() {
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            // A trigger set by other code is consumed here and restarts both animations; the
            // trigger itself draws nothing.
            if (TriggerUpdateUILifePlayer[i])
            {
                UIlifePlayersNeedsUpdate[i] = true;
                triggerFeedbackUILifePlayer[i] = true;
                triggerUpdateUILifePlayer[i] = false;
            }

            if (UIlifePlayersNeedsUpdate[i])
            {
                UpdateUILifePlayers(i);
                // Set again on every frame while the bar is still animating, so the feedback
                // method keeps running at least as long as the bar.
                feedbackUILifeNeedsUpdate[i] = true;
            }

            if (feedbackUILifeNeedsUpdate[i])
            {
                UpdateFeedbackUILifePlayers(i);
            }
        }
    }

    void UpdateUILifePlayers(int _index)
    {
        // Same trailing logic as the boss bar: healing snaps the trailing value up, the first drop
        // starts a 0.5 s wait, then it drains at the larger of twice the gap and 20 per second.
        if (oldLifePlayer[_index] < players[_index].GetComponent<EntityBasicStats>().Life)
            oldLifePlayer[_index] = players[_index].GetComponent<EntityBasicStats>().Life;
        if (oldLifePlayer[_index] > players[_index].GetComponent<EntityBasicStats>().Life && !isDifferent[_index])
            isDifferent[_index] = true;
        else if (isDescending[_index] && oldLifePlayer[_index] <= players[_index].GetComponent<EntityBasicStats>().Life)
        {
            isDescending[_index] = false;
            isDifferent[_index] = false;
        }
        else if (isDescending[_index])
        {
            float valueTemp = oldLifePlayer[_index] - players[_index].GetComponent<EntityBasicStats>().Life;
            oldLifePlayer[_index] -= (2 * valueTemp * Time.deltaTime) > (20 * Time.deltaTime) ? (2 * valueTemp * Time.deltaTime) : (20 * Time.deltaTime);
        }
        else if (timerSubLife[_index] >= .5f)
        {
            isDescending[_index] = true;
            timerSubLife[_index] = 0f;
        }
        else if (isDifferent[_index])
        {
            timerSubLife[_index] += Time.deltaTime;
        }
        else
        {
            // Nothing differs and no drain is pending, so the bar stops being refreshed until the
            // next trigger.
            UIlifePlayersNeedsUpdate[_index] = false;
        }

        lifePlayerRed[_index].fillAmount = players[_index].GetComponent<EntityBasicStats>().Life / players[_index].GetComponent<EntityBasicStats>().LifeMax;
        lifePlayerOrange[_index].fillAmount = oldLifePlayer[_index] / players[_index].GetComponent<EntityBasicStats>().LifeMax;
        // The number shows the trailing value rounded up, so it counts down with the orange fill;
        // with 37.2 trailing and a maximum of 100 it reads 38 / 100.
        textLifePlayer[_index].text = string.Format("{0} / {1}", Mathf.CeilToInt(oldLifePlayer[_index]), players[_index].GetComponent<EntityBasicStats>().LifeMax);
    }


    void UpdateFeedbackUILifePlayers(int _index)
    {
        // Trigger new feedback
        if (triggerFeedbackUILifePlayer[_index])
        {
            triggerFeedbackUILifePlayer[_index] = false;
            timerScaleLifeText[_index] = baseTimerScaleLifeText;
            timerScaleLifeHalo[_index] = baseTimerScaleLifeHalo;
        }
        // Update Scale Text
        if (timerScaleLifeText[_index] > 0)
        {
            feedbackUILifeNeedsUpdate[_index] = true;
            timerScaleLifeText[_index] -= Time.deltaTime;
            // The factor rises from 0 to 1 as the timer runs down; halfway, with 0.15 s left, the
            // text scale is (0.35, 0.42, 1).
            textLifePlayer[_index].transform.localScale = Vector3.Lerp(startScaleLifeText, endScaleLifeText, (baseTimerScaleLifeText - timerScaleLifeText[_index]) / baseTimerScaleLifeText);

        }
        else
        {
            feedbackUILifeNeedsUpdate[_index] = false;
            timerScaleLifeText[_index] = 0f;
        }

        // Update Halo Feedback
        if (timerScaleLifeHalo[_index] > 0)
        {
            // This branch runs after the text branch, so while the halo is still fading its true
            // flag overrides the false set by a finished text pulse.
            feedbackUILifeNeedsUpdate[_index] = true;
            timerScaleLifeHalo[_index] -= Time.deltaTime;
            // Alpha equals the fraction of halo time left, fading from 1 to 0 over half a second.
            imageHaloRed[_index].canvasRenderer.SetAlpha(Mathf.Lerp(0f, 1f, timerScaleLifeHalo[_index] / baseTimerScaleLifeHalo));
            // The damage overlay is shown only while the trailing value is above current life,
            // that is after a loss and not after a heal.
            if (oldLifePlayer[_index] > players[_index].GetComponent<EntityBasicStats>().Life)
            {
                imageFeedbackLifePlayers[_index].gameObject.SetActive(true);
                imageFeedbackLifePlayers[_index].canvasRenderer.SetAlpha(Mathf.Lerp(0f, 1f, timerScaleLifeHalo[_index] / baseTimerScaleLifeHalo));
            }
        }
        else
        {
            imageFeedbackLifePlayers[_index].gameObject.SetActive(false);
            feedbackUILifeNeedsUpdate[_index] = false;
            // Left just below zero so the halo branch is skipped until a new trigger resets the
            // timer.
            timerScaleLifeHalo[_index] = -.1f;
        }
    }
}
