/*
 * Runs the wave HUD: keeps a flag for whether the first player is on a controller, which
 * UISellRepair also reads, picks the next-wave input icon, and writes the wave counter, enemy
 * count, between-wave texts and two-player ready marks. It also plays a "wave cleared" banner that
 * grows in and fades out. The banner is armed only while a wave is running and disarmed once it
 * finishes, so it plays once per pause between waves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIStatsWave : MonoBehaviour
{
    [SerializeField]
    [Header("CurrentWave")]
    private Text nbWaveText;
    [SerializeField]
    private Text nbWaveIndex;

    [SerializeField]
    [Header("NbEnemies")]
    private Text[] nbEnnemis;

    [SerializeField]
    [Header("NextWave")]
    private GameObject[] goWave;
    [SerializeField]
    private Image[] imageInputNextWave;
    [SerializeField]
    private Text[] textTimeNextWave;
    [SerializeField]
    private Text[] textPress;
    [SerializeField]
    private Text[] textToPass;
    [SerializeField]
    private Text[] textReady;

    [SerializeField]
    [Header("WaveClear")]
    private Text textWaveClear;

    private bool isPlayingWaveClearAnim;
    /// <summary>
    /// Starts true so no banner plays before any wave has run; it turns false only while a wave is
    /// in progress.
    /// </summary>
    private bool hasPlayedWaveClearAnim = true;

    private float timerWaveClear;
    /// <summary>
    /// Both limits are seconds from the banner's start, so the fade runs from 0.4 s to 3.0 s,
    /// lasting 2.6 s.
    /// </summary>
    private float maxTimerFirstPhase = 0.4f;
    private float maxTimerSecondPhase = 3.0f;

    private bool isControllerUsed;

    private Vector3 scaleStart = new Vector3(15.0f, 15.0f, 1.0f);
    private Vector3 scaleEnd = new Vector3(0.6f, 0.72f, 1.0f);

    public bool IsControllerUsed
    {
        get
        {
            return isControllerUsed;
        }
        set
        {
            isControllerUsed = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        imageInputNextWave[0].sprite = InputManager.Instance.IsControllerUsed() ? SpriteManager.Instance.SpriteController[2] : SpriteManager.Instance.SpriteKeyBoard[2];
        if (!GameManager.Instance.IsSolo)
        {
            imageInputNextWave[1].sprite = SpriteManager.Instance.SpriteController[2];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A controller takes over as soon as it is used, but only IsKeyBoardUsedAgainstController
        // switches back; otherwise the flag keeps its last value.
        if (InputManager.Instance.IsControllerUsed())
        {
            IsControllerUsed = true;
        }
        else if(InputManager.Instance.IsKeyBoardUsedAgainstController())
        {
            IsControllerUsed = false;
        }

        // Cut input forces the keyboard icon whatever the device flag says.
        if(InputManager.Instance.GetCutInput())
        {
            imageInputNextWave[0].sprite = SpriteManager.Instance.SpriteKeyBoard[2];
        }
        else
        {
            imageInputNextWave[0].sprite = IsControllerUsed ? SpriteManager.Instance.SpriteController[2] : SpriteManager.Instance.SpriteKeyBoard[2];
        }

        nbWaveText.text = LanguageSO.GetText("UI_NbWave");
        if (!SceneController.Instance.IsVictory)
        {
            // CurrentWave is shown plus one, e.g. index 2 of 5 reads "3/5"; the text stops
            // updating once victory is reached.
            nbWaveIndex.text = (WaveManager.Instance.CurrentWave + 1).ToString() + "/" + WaveManager.Instance.WaveMax.ToString();
        }

        // Loops once in solo and twice with two players; both panels show the same shared count
        // and timer.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); ++i)
        {
            nbEnnemis[i].text = WaveManager.Instance.NbEnnemyRemaining.ToString();

            if (this.GetComponentInChildren<UINumberWave>().IsBetweenWaves)
            {
                // "f0" rounds the timer to whole seconds, e.g. 4.6 shows "5".
                textTimeNextWave[i].text = LanguageSO.GetText("UI_Timer") + WaveManager.Instance.Timer.ToString("f0");
                textPress[i].text = LanguageSO.GetText("UI_Press");
                textToPass[i].text = LanguageSO.GetText("UI_ToPass");
            }
        }

        if(!GameManager.Instance.IsSolo)
        {
            if(textReady[0] != null && textReady[1] != null)
            {
                textReady[0].gameObject.SetActive(WaveManager.Instance.IsTwoPlayerPass[0]);
                textReady[1].gameObject.SetActive(WaveManager.Instance.IsTwoPlayerPass[1]);
            }
            textReady[0].text = LanguageSO.GetText("UI_Player1Ready");
            textReady[1].text = LanguageSO.GetText("UI_Player2Ready");
        }

        // No banner is handled in the scene named "_TUTO".
        if (SceneManager.GetActiveScene().name != "_TUTO")
        {
            // Uses CurrentWave without the +1 added in the counter above.
            textWaveClear.text = LanguageSO.GetText("UI_Wave") + WaveManager.Instance.CurrentWave.ToString() + LanguageSO.GetText("UI_Cleared");
            if (this.GetComponentInChildren<UINumberWave>().IsBetweenWaves && !SceneController.Instance.IsVictory && !hasPlayedWaveClearAnim)
            {
                timerWaveClear += Time.deltaTime;

                if (timerWaveClear < maxTimerFirstPhase)
                {
                    // Shrinks from 15x to the final scale, e.g. at 0.2 s the factor is 0.5 and the
                    // scale is about (7.8, 7.86, 1).
                    textWaveClear.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, timerWaveClear / maxTimerFirstPhase);
                }
                else if (timerWaveClear >= maxTimerFirstPhase && timerWaveClear < maxTimerSecondPhase)
                {
                    textWaveClear.transform.localScale = scaleEnd;
                    // Fades alpha from 1 to 0 over the second phase, e.g. at 1.7 s alpha is 1 -
                    // 1.3/2.6 = 0.5.
                    textWaveClear.canvasRenderer.SetAlpha(Mathf.Lerp(1.0f, 0.0f, (timerWaveClear - maxTimerFirstPhase) / (maxTimerSecondPhase - maxTimerFirstPhase)));
                }
                else
                {
                    isPlayingWaveClearAnim = false;
                    // Marks the banner as played so it does not repeat until a wave runs again.
                    hasPlayedWaveClearAnim = true;
                    timerWaveClear = 0;
                }
            }
            else if (!this.GetComponentInChildren<UINumberWave>().IsBetweenWaves)
            {
                // During a wave the banner is hidden by zero scale, its alpha reset and the
                // animation rearmed for the next pause.
                textWaveClear.transform.localScale = Vector3.zero;
                textWaveClear.canvasRenderer.SetAlpha(1.0f);

                isPlayingWaveClearAnim = false;
                hasPlayedWaveClearAnim = false;
                timerWaveClear = 0;
            }
            else
            {
                // Reached between waves after the banner has played or on victory, keeping it
                // hidden.
                textWaveClear.transform.localScale = Vector3.zero;
            }
        }
    }
}
