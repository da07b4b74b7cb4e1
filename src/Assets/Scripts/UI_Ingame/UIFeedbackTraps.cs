/*
 * Animates the switch between attack mode and trap placement mode for each player. Update compares
 * each player's PlayerController placement flag with the last value seen; on a change it marks
 * that player for an update. UpdateFeedbackTraps then tells UITraps to show or hide the
 * selected-trap feedback once, and over 0.3 s grows the active icon while shrinking the other and
 * fading grey overlays in or out. In solo only index 0 is processed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFeedbackTraps : MonoBehaviour
{
    [SerializeField]
    private GameObject[] goAttacks = new GameObject[2];

    [SerializeField]
    private GameObject[] goTraps = new GameObject[2];

    [SerializeField]
    private Image[] greyFeedbackTraps = new Image[2];

    [SerializeField]
    private Image[] greyFeedbackAttacks = new Image[2];

    /// <summary>
    /// Last placement mode seen per player; starts false, matching the attack-mode layout set in
    /// Start.
    /// </summary>
    private bool[] modePlacementTrap = new bool[2];
    /// <summary>
    /// Set on a mode change so the UITraps call happens once per change, not every animated frame.
    /// </summary>
    private bool[] triggerSwitchTrapAttacks = new bool[2];
    /// <summary>
    /// Keeps UpdateFeedbackTraps running on later frames until the animation time is used up.
    /// </summary>
    private bool[] UIFeedbackTrapsNeedsUpdate = new bool[2];

    /// <summary>
    /// Elapsed animation time per player; it is only reset when an animation finishes.
    /// </summary>
    private float[] timerScale = new float[2];
    private float maxTimerScale = 0.3f;

    /// <summary>
    /// Active icons sit at full size and inactive ones at 80% in x and y.
    /// </summary>
    private Vector3 maxScale = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 minScale = new Vector3(0.8f, 0.8f, 1.0f);

    private GameObject[] players = new GameObject[2];

    //----------------------------------------------------
    // NAME : Start()
    // DESCRIPTION : Called at the beginning of the scene
    // INPUTS : none
    // RETURNS : none
    //----------------------------------------------------
    void Start()
    {
        players[0] = GameObject.Find("Player1");

        // Starts in attack mode: trap icon small, attack overlay invisible.
        goTraps[0].transform.localScale = minScale;
        greyFeedbackAttacks[0].canvasRenderer.SetAlpha(0);

        // Gestion du second joueur
        if (!GameManager.Instance.IsSolo)
        {
            players[1] = GameObject.Find("Player2");

            goTraps[1].transform.localScale = minScale;
            greyFeedbackAttacks[1].canvasRenderer.SetAlpha(0);
        }
    }

    //----------------------------------------------------
    // NAME : Update()
    // DESCRIPTION : Called every frame
    // INPUTS : none
    // RETURNS : none
    //----------------------------------------------------
    void Update()
    {
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            // Only a change of mode starts an animation, so holding a mode costs nothing.
            if (players[i].GetComponent<PlayerController>().GetModePlacementTrap != modePlacementTrap[i])
            {
                triggerSwitchTrapAttacks[i] = true;
                modePlacementTrap[i] = players[i].GetComponent<PlayerController>().GetModePlacementTrap;
                UIFeedbackTrapsNeedsUpdate[i] = true;
            }

            if (UIFeedbackTrapsNeedsUpdate[i])
            {
                // Runs every frame while the flag is set, not only on the frame the mode changed.
                UpdateFeedbackTraps(i);
            }
        }
    }

    //----------------------------------------------------
    // NAME : UpdateFeedbackTraps
    // DESCRIPTION : Updates the state of the feedback traps (scale and colors)
    // INPUTS : - (int)index - the index of the UI
    // RETURNS : none
    //----------------------------------------------------
    private void UpdateFeedbackTraps(int _index)
    {
        // UITraps is found by tag on every switch; an object tagged "UI" with UITraps in its
        // children must exist.
        if (triggerSwitchTrapAttacks[_index])
        {
            if (modePlacementTrap[_index])
            {
                GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UITraps>().ActivateFeedbackSelectedTrap(_index);
            }
            else
            {
                GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UITraps>().DeactivateFeedbackSelectedTrap(_index);
            }
            triggerSwitchTrapAttacks[_index] = false;
        }

        // Ends the animation and resets the timer for the next switch; this frame leaves the
        // visuals as the previous frame set them.
        if (timerScale[_index] >= maxTimerScale)
        {
            timerScale[_index] = 0;
            UIFeedbackTrapsNeedsUpdate[_index] = false;
            return;
        }

        // The fraction is timer / 0.3, e.g. at 0.15 s the trap icon is at scale 0.9; switching
        // back mid-animation does not reset the timer, so a switch at 0.2 s starts the reverse
        // move at about 0.67.
        if (modePlacementTrap[_index]) // going from a scale to b scale
        {
            goTraps[_index].transform.localScale = Vector3.Lerp(minScale, maxScale, timerScale[_index] / maxTimerScale);
            greyFeedbackTraps[_index].canvasRenderer.SetAlpha(Mathf.Lerp(1, 0, timerScale[_index] / maxTimerScale));

            goAttacks[_index].transform.localScale = Vector3.Lerp(maxScale, minScale, timerScale[_index] / maxTimerScale);
            greyFeedbackAttacks[_index].canvasRenderer.SetAlpha(Mathf.Lerp(0, 1, timerScale[_index] / maxTimerScale));

            timerScale[_index] += Time.deltaTime;
        }
        else // going from b scale to a scale
        {
            goTraps[_index].transform.localScale = Vector3.Lerp(maxScale, minScale, timerScale[_index] / maxTimerScale);
            greyFeedbackTraps[_index].canvasRenderer.SetAlpha(Mathf.Lerp(0, 1, timerScale[_index] / maxTimerScale));

            goAttacks[_index].transform.localScale = Vector3.Lerp(minScale, maxScale, timerScale[_index] / maxTimerScale);
            greyFeedbackAttacks[_index].canvasRenderer.SetAlpha(Mathf.Lerp(1, 0, timerScale[_index] / maxTimerScale));

            timerScale[_index] += Time.deltaTime;
        }
    }
}
