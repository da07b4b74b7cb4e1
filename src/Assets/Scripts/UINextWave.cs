/*
 * Slides the between-waves UI labels on and off screen: a wave-timer label, a press-to-pass prompt
 * and, in two-player games, a per-player ready label. Start computes screen-scaled waypoints once.
 * Update watches UINumberWave.IsBetweenWaves for rising and falling edges and then runs
 * UpdateNextWaveAnim, which moves each label from start to phase1 in one second, drifts it to
 * phase2 over sixty seconds, and on leaving the break sends it to its end point in one second. The
 * ready labels follow a parallel animation keyed off the same wave timer, and they exit once both
 * are active.
 */
using UnityEngine;

public class UINextWave : MonoBehaviour
{
    /// <summary>
    /// Indexed by player; only index 0 is used in solo, so these arrays need one entry in solo and
    /// two otherwise.
    /// </summary>
    [SerializeField] private GameObject[] goNextWaveTime;
    [SerializeField] private GameObject[] goPressToPass;
    /// <summary>
    /// This class only reads these objects' active state and never toggles them; an active ready
    /// label is what starts its animation.
    /// </summary>
    [SerializeField] private GameObject[] goReady = new GameObject[2];

    /// <summary>
    /// Each label has waypoints start, phase1, phase2 and end, plus a current position rewritten
    /// every animated frame.
    /// </summary>
    private Vector3[] startPosNextWaveTime = new Vector3[2];
    private Vector3[] phase1PosNextWaveTime = new Vector3[2];
    private Vector3[] phase2PosNextWaveTime = new Vector3[2];
    private Vector3[] endPosNextWaveTime = new Vector3[2];
    private Vector3[] currentPosNextWaveTime = new Vector3[2];

    private Vector3[] startPosPressToPassPlayer = new Vector3[2];
    private Vector3[] phase1PosPressToPassPlayer = new Vector3[2];
    private Vector3[] phase2PosPressToPassPlayer = new Vector3[2];
    private Vector3[] endPosPressToPassPlayer = new Vector3[2];
    private Vector3[] currentPosPressToPassPlayer = new Vector3[2];

    private Vector3[] startPosReady = new Vector3[2];
    private Vector3[] phase1PosReady = new Vector3[2];
    private Vector3[] phase2PosReady = new Vector3[2];
    private Vector3[] endPosReady = new Vector3[2];
    private Vector3[] currentPosReady = new Vector3[2];
    /// <summary>
    /// The point on the phase1-to-phase2 drift path where a ready label should arrive, captured
    /// when the label first becomes active.
    /// </summary>
    private Vector3[] dynamicPhase1PosReady = new Vector3[2];

    /// <summary>
    /// One-frame flag set on the rising edge of IsBetweenWaves; it makes UpdateNextWaveAnim
    /// activate the labels and snap them to their start points.
    /// </summary>
    private bool triggerStartAnim;
    private bool isPlayingNextWaveAnim;
    private bool isPlayingNextWaveEndAnim;
    private bool isPlayingReadyAnim;
    private bool isPlayingReadyEndAnim;

    private float timerNextWave;
    private float maxTimerNextWavePhase1 = 1;
    /// <summary>
    /// Phase durations in seconds: a one-second slide-in, then a sixty-second slow drift; the
    /// one-second value is also reused for the exit slide and the ready slides.
    /// </summary>
    private float maxTimerNextWavePhase2 = 60;
    private float timerReady;
    /// <summary>
    /// Value of timerNextWave when the ready label started, used as the zero point of the ready
    /// label's drift phase.
    /// </summary>
    private float dynamicTimerMaxReadyPhase1;

    void Start()
    {
        // Solo fills only index 0 and leaves the ready waypoints at zero. Two-player offsets are
        // authored against a 1920-pixel width, so at width 1920 player 0's timer label starts at x
        // = -460, and at 960 it starts at x = -230.
        if (GameManager.Instance.IsSolo)
        {
            startPosNextWaveTime[0] = new Vector3(-0.6979167f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            phase1PosNextWaveTime[0] = new Vector3(-0.083333336f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            phase2PosNextWaveTime[0] = new Vector3(0.125f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            endPosNextWaveTime[0] = new Vector3(0.6979167f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);

            startPosPressToPassPlayer[0] = new Vector3(0.703125f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            phase1PosPressToPassPlayer[0] = new Vector3(0.052083332f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            phase2PosPressToPassPlayer[0] = new Vector3(-0.15625f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
            endPosPressToPassPlayer[0] = new Vector3(-0.6979167f * Screen.currentResolution.width, 0 * Screen.currentResolution.height, 0);
        }
        else
        {
            // The IsSolo test here is always false, so this loop always runs twice.
            for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
            {
                startPosNextWaveTime[i] = new Vector3(((i == 0 ? -460f : -350f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                phase1PosNextWaveTime[i] = new Vector3(((i == 0 ? -100f : 100f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                phase2PosNextWaveTime[i] = new Vector3(((i == 0 ? 200f : 400f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                endPosNextWaveTime[i] = new Vector3(((i == 0 ? 1700f : 1800f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);

                startPosPressToPassPlayer[i] = new Vector3(((i == 0 ? 800f : 800f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                phase1PosPressToPassPlayer[i] = new Vector3(((i == 0 ? 20f : 50f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                phase2PosPressToPassPlayer[i] = new Vector3(((i == 0 ? -50f : -100f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);
                endPosPressToPassPlayer[i] = new Vector3(((i == 0 ? -1860f : -1820f) / 1920) * Screen.currentResolution.width, -0.13020833f * Screen.currentResolution.height, 0);

                startPosReady[i] = new Vector3(((i == 0 ? 700f : -420f) / 1920) * Screen.currentResolution.width, -0.20833333f * Screen.currentResolution.height, 0);
                phase1PosReady[i] = new Vector3(((i == 0 ? 380f : -100f) / 1920) * Screen.currentResolution.width, -0.20833333f * Screen.currentResolution.height, 0);
                phase2PosReady[i] = new Vector3(((i == 0 ? -0f : 400f) / 1920) * Screen.currentResolution.width, -0.20833333f * Screen.currentResolution.height, 0);
                endPosReady[i] = new Vector3(((i == 0 ? -1400f : 1700f) / 1920) * Screen.currentResolution.width, -0.20833333f * Screen.currentResolution.height, 0);
            }
        }
    }

    void Update()
    {
        if (!WaveManager.Instance.HasDefeatedBoss)
        {
            // Searches the UI-tagged object and its children every frame; it must contain a
            // UINumberWave.
            if (GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves)
            {
                // Only the frame where IsBetweenWaves turns true triggers the start snap; later
                // frames just keep the animation running.
                if (!isPlayingNextWaveAnim)
                {
                    triggerStartAnim = true;
                }
                isPlayingNextWaveAnim = true;
            }
            else
            {
                // The falling edge switches to the exit slide and restarts the timer so that slide
                // measures its own one second.
                if (isPlayingNextWaveAnim)
                {
                    isPlayingNextWaveEndAnim = true;
                    isPlayingNextWaveAnim = false;
                    timerNextWave = 0;
                }
            }

            if (isPlayingNextWaveAnim || isPlayingNextWaveEndAnim)
            {
                UpdateNextWaveAnim();
            }
            else
            {
                // With no animation running, the labels stay hidden.
                for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                {
                    goNextWaveTime[i].SetActive(false);
                    goPressToPass[i].SetActive(false);
                }
            }
        }
    }

    private void UpdateNextWaveAnim()
    {
        if (triggerStartAnim)
        {
            // Ready state is cleared here so a new break never inherits the previous break's ready
            // animation.
            triggerStartAnim = false;
            isPlayingReadyAnim = false;
            isPlayingReadyEndAnim = false;
            timerReady = 0;
            for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
            {
                goNextWaveTime[i].SetActive(true);
                goPressToPass[i].SetActive(true);
                goNextWaveTime[i].transform.localPosition = startPosNextWaveTime[i];
                goPressToPass[i].transform.localPosition = startPosPressToPassPlayer[i];
                if (!GameManager.Instance.IsSolo)
                {
                    goReady[i].transform.localPosition = startPosReady[i];
                }
            }
        }

        if (isPlayingNextWaveAnim)
        {
            // Vector3.Lerp clamps t to 0..1, so after 61 seconds the labels stay at phase2.
            if (timerNextWave < maxTimerNextWavePhase1)
            {
                for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                {
                    currentPosNextWaveTime[i] = Vector3.Lerp(startPosNextWaveTime[i], phase1PosNextWaveTime[i], timerNextWave / maxTimerNextWavePhase1);
                    currentPosPressToPassPlayer[i] = Vector3.Lerp(startPosPressToPassPlayer[i], phase1PosPressToPassPlayer[i], timerNextWave / maxTimerNextWavePhase1);
                }
            }
            else
            {
                for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                {
                    currentPosNextWaveTime[i] = Vector3.Lerp(phase1PosNextWaveTime[i], phase2PosNextWaveTime[i], (timerNextWave - maxTimerNextWavePhase1) / maxTimerNextWavePhase2);
                    currentPosPressToPassPlayer[i] = Vector3.Lerp(phase1PosPressToPassPlayer[i], phase2PosPressToPassPlayer[i], (timerNextWave - maxTimerNextWavePhase1) / maxTimerNextWavePhase2);
                }
            }
        }

        if (isPlayingNextWaveEndAnim)
        {
            // Once the one-second exit finishes, both flags are false and Update hides the labels
            // on the next frame.
            if (timerNextWave < maxTimerNextWavePhase1)
            {
                for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                {
                    currentPosNextWaveTime[i] = Vector3.Lerp(phase2PosNextWaveTime[i], endPosNextWaveTime[i], timerNextWave / maxTimerNextWavePhase1);
                    currentPosPressToPassPlayer[i] = Vector3.Lerp(phase2PosPressToPassPlayer[i], endPosPressToPassPlayer[i], timerNextWave / maxTimerNextWavePhase1);
                }
            }
            else
            {
                timerNextWave = 0;
                isPlayingNextWaveEndAnim = false;
            }
        }

        if (!GameManager.Instance.IsSolo)
        {
            // Both players ready: switch to the exit slide. timerReady is reset only on entry, so
            // later frames keep counting.
            if (goReady[0].activeSelf && goReady[1].activeSelf)
            {
                if (!isPlayingReadyEndAnim)
                {
                    timerReady = 0;
                }
                isPlayingReadyEndAnim = true;
                isPlayingReadyAnim = false;
            }

            for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
            {
                // The animation flags are shared by both indices, so once either ready label
                // starts, both labels' positions are animated together.
                if (isPlayingReadyAnim)
                {
                    if (timerReady < maxTimerNextWavePhase1)
                    {
                        currentPosReady[i] = Vector3.Lerp(startPosReady[i], dynamicPhase1PosReady[i], timerReady / maxTimerNextWavePhase1);
                    }
                    else
                    {
                        // The drift is timed from the wave timer minus the captured start time,
                        // not from timerReady, so it stays in step with the timer label. It has
                        // the same 60-second span.
                        currentPosReady[i] = Vector3.Lerp(dynamicPhase1PosReady[i], phase2PosReady[i], (timerNextWave - dynamicTimerMaxReadyPhase1) / maxTimerNextWavePhase2);
                    }
                }
                else if (isPlayingReadyEndAnim)
                {
                    currentPosReady[i] = Vector3.Lerp(phase2PosReady[i], endPosReady[i], timerReady / maxTimerNextWavePhase1);
                }
                else
                {
                    // While idle, this tracks where the drift would be now. For example, at
                    // timerNextWave = 31, t = 0.5, giving the midpoint of phase1 and phase2.
                    // During the first second t is negative and Lerp clamps it to phase1.
                    dynamicPhase1PosReady[i] = Vector3.Lerp(phase1PosReady[i], phase2PosReady[i], (timerNextWave - maxTimerNextWavePhase1) / maxTimerNextWavePhase2);
                    dynamicTimerMaxReadyPhase1 = timerNextWave;
                }

                // Checked after computing positions, so a label that became active this frame
                // starts moving on the next frame.
                if (goReady[i].activeSelf && !isPlayingReadyAnim && !isPlayingReadyEndAnim)
                {
                    isPlayingReadyAnim = true;
                }
            }
        }

        // Positions are applied before the timers advance, so the trigger frame shows the start
        // points exactly.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            goNextWaveTime[i].transform.localPosition = currentPosNextWaveTime[i];
            goPressToPass[i].transform.localPosition = currentPosPressToPassPlayer[i];
            if (!GameManager.Instance.IsSolo)
            {
                goReady[i].transform.localPosition = currentPosReady[i];
            }
        }

        timerNextWave += Time.deltaTime;
        if (!GameManager.Instance.IsSolo)
        {
            // timerReady advances only while a ready animation runs, so it measures that animation
            // from zero.
            if (isPlayingReadyAnim || isPlayingReadyEndAnim)
            {
                timerReady += Time.deltaTime;
            }
        }
    }
}
