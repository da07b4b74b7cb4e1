/*
 * Animates the wave-number banner after a wave starts, and keeps it at scale zero between waves.
 * Once isPlayingWaveAnim is set, Update runs a three-phase timeline. First the banner shrinks from
 * a huge scale, then it holds, then it shrinks further while moving to a corner position.
 * Start/end positions are computed once from the screen resolution, with separate layouts for solo
 * and coop.
 */
using UnityEngine;

public class UINumberWave : MonoBehaviour {

    private float timerWave;

    [SerializeField]
    private bool isPlayingWaveAnim;
    private Vector3 startPosSolo;
    private Vector3 endPosSolo;

    private Vector3 startPosCoop;
    private Vector3 endPosCoop;

    [SerializeField]
    private bool isBetweenWaves = true;
    /// <summary>
    /// Phase 1 starts at scale 15 and lands on 1.7; phase 3 ends smaller in coop (0.6) than in solo
    /// (0.7).
    /// </summary>
    private Vector3 scalePhase1 = new Vector3(15.0f, 15.0f, 1.0f);
    private Vector3 scalePhase2 = new Vector3(1.7f, 1.7f, 1.0f);
    private Vector3 scalePhase3Solo = new Vector3(0.7f, 0.7f, 1.0f);
    private Vector3 scalePhase3Coop = new Vector3(0.6f, 0.6f, 1.0f);


    /// <summary>
    /// Phase end times are cumulative: 0–0.4 s zoom in, 0.4–2.0 s hold, 2.0–3.0 s move and shrink.
    /// </summary>
    private float maxTimerFirstPhase = 0.4f;
    private float maxTimerSecondPhase = 2.0f;
    private float maxTimerThirdPhase = 3.0f;

    public bool IsPlayingWaveAnim
    {
        get
        {
            return isPlayingWaveAnim;
        }

        set
        {
            isPlayingWaveAnim = value;
        }
    }

    public bool IsBetweenWaves
    {
        get
        {
            return isBetweenWaves;
        }

        set
        {
            // Setting true plays the gameplay sound list every time, even if the value was already
            // true.
            if(value)
            {
                SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Gameplay);
            }
            isBetweenWaves = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Positions are authored for 1920×1080 and scaled by the monitor resolution. Example: at
        // 2560×1440, startPosSolo is about (1093.3, -586.7).
        startPosSolo = new Vector3((820.0f / 1920.0f) * Screen.currentResolution.width, (-440.0f / 1080.0f) * Screen.currentResolution.height, 0.0f);
        endPosSolo = new Vector3((1770.0f / 1920.0f) * Screen.currentResolution.width, (-940.0f / 1080.0f) * Screen.currentResolution.height, 0.0f);

        startPosCoop = new Vector3(0.0f, (-522.0f / 1080.0f) * Screen.currentResolution.height, 0.0f);
        endPosCoop = new Vector3(0.0f, (-470.0f / 1080.0f) * Screen.currentResolution.height, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (isBetweenWaves)
        {
            // Zero scale hides the banner without deactivating it, so Update keeps running.
            this.gameObject.transform.localScale = Vector3.zero;
        }
        else if (isPlayingWaveAnim && !isBetweenWaves && !SceneController.Instance.IsVictory)
        {
            timerWave += Time.deltaTime;

            // The timer is advanced before the phase tests, so the first frame is already past t =
            // 0.
            if (timerWave < maxTimerFirstPhase)
            {
                this.gameObject.transform.localScale = Vector3.Lerp(scalePhase1, scalePhase2, timerWave / maxTimerFirstPhase);
                this.gameObject.transform.localPosition = GameManager.Instance.IsSolo ? startPosSolo : startPosCoop;
            }
            else if (timerWave >= maxTimerFirstPhase && timerWave < maxTimerSecondPhase)
            {
                this.gameObject.transform.localScale = scalePhase2;
                this.gameObject.transform.localPosition = GameManager.Instance.IsSolo ? startPosSolo : startPosCoop;
            }
            else if (timerWave >= maxTimerSecondPhase && timerWave < maxTimerThirdPhase)
            {
                // Phase 3 progress is (timer − 2) / 1; at 2.5 s the banner is halfway in both
                // scale and position.
                this.gameObject.transform.localScale = Vector3.Lerp(scalePhase2, GameManager.Instance.IsSolo ? scalePhase3Solo : scalePhase3Coop, (timerWave - maxTimerSecondPhase) / (maxTimerThirdPhase - maxTimerSecondPhase));
                this.gameObject.transform.localPosition = Vector3.Lerp(GameManager.Instance.IsSolo ? startPosSolo : startPosCoop, GameManager.Instance.IsSolo ? endPosSolo : endPosCoop, (timerWave - maxTimerSecondPhase) / (maxTimerThirdPhase - maxTimerSecondPhase));
            }
            else
            {
                // Stops the animation and rewinds the timer; the last scale and position stay in
                // place until the next wave.
                isPlayingWaveAnim = false;
                timerWave = 0;
            }
        }
    }
}
