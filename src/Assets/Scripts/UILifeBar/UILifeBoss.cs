/*
 * Shows the boss life bars and a one-time boss entrance text while a boss object exists, looking
 * for it by name on every frame. Update finds the boss and runs the entrance animation until it
 * finishes. It then turns on one bar per active player (one in solo, two otherwise), labels the
 * bars by the active scene and refreshes their fills. Each bar pairs a red fill at current life
 * with an orange fill that trails behind, waits half a second after damage and then drains toward
 * the red. When no boss is found the bars are hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILifeBoss : MonoBehaviour {

    [SerializeField]
    private Image[] imageLifeOrange;
    [SerializeField]
    private Image[] imageLifeRed;
    [SerializeField]
    private GameObject[] goLifeBoss;

    [SerializeField]
    private Text[] textLifeBoss;

    [SerializeField]
    private Text textBossWave;

    private bool isPlayingAnimBossWave;
    /// <summary>
    /// Only ever set to true, so the entrance text plays once for the lifetime of this component,
    /// even if later bosses appear.
    /// </summary>
    private bool hasPlayedAnimBossWave;

    private float timerBossWave;
    /// <summary>
    /// Timeline of the entrance text in seconds since the boss was found: nothing until 2.4,
    /// grow-in scale until 2.8, hold until 4, shrink until 6, then hide.
    /// </summary>
    private float maxTimerAnimWave = 2.4f;
    private float maxTimerPhase1 = 2.8f;
    private float maxTimerPhase2 = 4f;
    private float maxTimerPhase3 = 6f;
    private Vector3 startScale = new Vector3(8, 9.6f, 0);
    private Vector3 endScale = new Vector3(.4f,.48f, 0);
    private Vector3 endendScale = new Vector3(.01f, .01f, 0);

    private Vector3 startPos;
    private Vector3 endPos;

    private GameObject boss;

    private float timerSubLife;
    private bool isDescending;
    private bool isDifferent;
    /// <summary>
    /// Trailing life value drawn by the orange fill; it starts at 0 and is raised to the boss's
    /// life on the first update.
    /// </summary>
    private float oldLifeEnemy;

    private void Start()
    {
        startPos = new Vector3(0, -.5f * Screen.currentResolution.height, 0);
        endPos = new Vector3(1f * Screen.currentResolution.width, -.5f * Screen.currentResolution.height, 0);
    }

    void Update () {
        // Looked up by name every frame; the second name is tried only when the first is absent.
        boss = GameObject.Find("Ennemi Boss(Clone)");
        if (boss == null)
            boss = GameObject.Find("Ennemi Boss LVL2(Clone)");

        if (boss != null) {
            if (!this.hasPlayedAnimBossWave)
                isPlayingAnimBossWave = true;
            if (isPlayingAnimBossWave)
                UpdateAnimBossWave();
            for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
            {
                goLifeBoss[i].SetActive(true);
            }
            // Scenes other than these three keep whatever label the text already has.
            switch (SceneManager.GetActiveScene().name)
            {
                case "_PTS":
                    
                    for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2);i++)
                    {
                        textLifeBoss[i].text = "P-KER";
                    }
                    break;
                case "_LVL2":
                    for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                    {
                        textLifeBoss[i].text = "B-LOT";
                    }
                    break;
                case "_LVL3":
                    for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
                    {
                        textLifeBoss[i].text = "B-JACK";
                    }
                    break;
            }
            UpdateLifeBoss();
        } else {
            for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
            {
                goLifeBoss[i].SetActive(false);
            }
        }
	}

    private void UpdateLifeBoss()
    {
        // Healing, or a boss with more life than the trailing value, snaps the trailing value up
        // at once, so the orange fill never stays below the red.
        if (oldLifeEnemy < boss.GetComponent<EntityBasicStats>().Life)
            oldLifeEnemy = boss.GetComponent<EntityBasicStats>().Life;
        // Only one branch runs per frame: the first drop marks a difference, then the timer counts
        // up to 0.5 s, then draining starts and goes on until the trailing value reaches current
        // life.
        if (oldLifeEnemy > boss.GetComponent<EntityBasicStats>().Life && !isDifferent)
            isDifferent = true;
        else if (isDescending && oldLifeEnemy <= boss.GetComponent<EntityBasicStats>().Life)
        {
            isDescending = false;
            isDifferent = false;
        }
        else if (isDescending)
        {
            float valueTemp = oldLifeEnemy - boss.GetComponent<EntityBasicStats>().Life;
            // Drains at twice the remaining gap per second but never slower than 20 per second: a
            // gap of 100 drops 200 per second, a gap of 5 drops 20 per second. Overshooting below
            // current life is undone by the snap-up check on the next frame.
            oldLifeEnemy -= (2 * valueTemp * Time.deltaTime) > (20 * Time.deltaTime) ? (2 * valueTemp * Time.deltaTime) : (20 * Time.deltaTime);
        }
        else if (timerSubLife >= .5f)
        {
            isDescending = true;
            timerSubLife = 0f;
        }
        else if (isDifferent)
        {
            timerSubLife += Time.deltaTime;
        }

        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            imageLifeRed[i].fillAmount = boss.GetComponent<EntityBasicStats>().Life / boss.GetComponent<EntityBasicStats>().LifeMax;
            imageLifeOrange[i].fillAmount = oldLifeEnemy / boss.GetComponent<EntityBasicStats>().LifeMax;
        }
    }

    void UpdateAnimBossWave()
    {
        if (isPlayingAnimBossWave)
        {
            timerBossWave += Time.deltaTime;
            if (timerBossWave >= maxTimerAnimWave && timerBossWave < maxTimerPhase1)
            {
                textBossWave.gameObject.SetActive(true);
                SoundManagerV2.PlaySound("BossEntrance");
                // At 2.6 s the lerp factor is (2.6 - 2.4) / 0.4 = 0.5, giving a scale of (4.2,
                // 5.04, 0).
                textBossWave.transform.localScale = Vector3.Lerp(startScale, endScale, (timerBossWave - (maxTimerAnimWave)) / (maxTimerPhase1 - maxTimerAnimWave));
            }
            else if (timerBossWave >= maxTimerPhase1 && timerBossWave < maxTimerPhase2)
            {
                textBossWave.transform.localScale = endScale;
            }
            else if (timerBossWave >= maxTimerPhase2 && timerBossWave < maxTimerPhase3)
            {
                textBossWave.transform.localScale = Vector3.Lerp(endScale, endendScale, (timerBossWave - (maxTimerPhase2)) / (maxTimerPhase3 - maxTimerPhase2)) ;
            }
            else if (timerBossWave >= maxTimerPhase3)
            {

                // Resetting the timer and setting the played flag stop the animation from starting
                // again on later frames.
                isPlayingAnimBossWave = false;
                hasPlayedAnimBossWave = true;
                textBossWave.gameObject.SetActive(false);
                timerBossWave = 0f;
            }
        }
    }
}
