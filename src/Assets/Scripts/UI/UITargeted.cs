/*
 * Draws a health bar and name label for whatever each player's camera is aimed at, with one slot
 * per player (only slot 0 in solo). Each frame Update calls GetTargeted, which raycasts from the
 * player's camera. Traps are tested before enemies, and a target is kept for a short grace time
 * after the ray leaves it. Depending on the target type, Update then calls UpdateLifeTargetedMob
 * or UpdateLifeTargetedTrap, or it hides the widgets. The red bar shows current life, and the
 * orange bar trails behind it to show recent damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITargeted : MonoBehaviour
{

    [SerializeField]
    private Image[] lifeTargetedRed;
    [SerializeField]
    private Image[] lifeTargetedOrange;
    [SerializeField]
    private Image[] lifeTargetedBlack;

    [SerializeField]
    private Text[] textNameTargeted;

    /// <summary>
    /// Seconds since the orange bar fell out of sync with current life; at 0.5 s the orange bar
    /// starts to slide down.
    /// </summary>
    private float[] timerSubLife = new float[2];
    private bool[] isDescending = new bool[2];
    private bool[] isDifferent = new bool[2];
    /// <summary>
    /// Life value drawn by the orange bar; it lags behind real life after damage and jumps straight
    /// up on a heal.
    /// </summary>
    private float[] oldLifeTargeted = new float[] { 0.0f, 0.0f };

    /// <summary>
    /// Grace times in seconds: index 0 (1.0) is used for mobs and index 1 (0.3) for traps, not per
    /// player.
    /// </summary>
    private float[] timerKeepLifeMax = new float[] { 1.0f, 0.3f };
    /// <summary>
    /// Per-player grace timer; it only grows while the ray is off a held target and is reset to 0
    /// once the grace is exceeded.
    /// </summary>
    private float[] timerKeepLife = new float[2];

    private EntityBasicStats[] targetedMob = new EntityBasicStats[2];
    private DestroyableTrap[] targetedTrap = new DestroyableTrap[2];
    private Camera[] camPlayer = new Camera[2];

    private enum TypeTargeted
    {
        Mob,
        Trap,
        None
    }
    /// <summary>
    /// Selects which Update method refreshes the bars; None means neither runs.
    /// </summary>
    private TypeTargeted[] typeTargeted = new TypeTargeted[]{ TypeTargeted.None, TypeTargeted.None };

    // Use this for initialization
    void Start ()
    {
        // Slot 1 is only filled in coop, which matches every loop that skips index 1 when solo.
        camPlayer[0] = GameObject.Find("CamPlayer1").GetComponent<Camera>();
        if (!GameManager.Instance.IsSolo)
        {
            camPlayer[1] = GameObject.Find("CamPlayer2").GetComponent<Camera>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {

        bool[] isTargeted = GetTargeted();
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); ++i)
        {
            if (isTargeted[i])
            {
                if (typeTargeted[i] == TypeTargeted.Mob)
                {
                    UpdateLifeTargetedMob(i);
                }
                else if (typeTargeted[i] == TypeTargeted.Trap)
                {
                    UpdateLifeTargetedTrap(i);
                }
            }
            else
            {
                // No target this frame, so both bars, the background and the name are hidden.
                lifeTargetedRed[i].gameObject.SetActive(false);
                lifeTargetedOrange[i].gameObject.SetActive(false);
                lifeTargetedBlack[i].gameObject.SetActive(false);
                textNameTargeted[i].gameObject.SetActive(false);
            }
        }
    }

    private bool[] GetTargeted()
    {
        bool[] isTargeted = new bool[2];

        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); ++i)
        {

            // Traps win over mobs: when the short trap ray hits a trap, the enemy ray is never
            // cast.
            DestroyableTrap destroyableTrap = GetDestroyableTrap(i);
            if (destroyableTrap != null)
            {
                // Same trap as last frame: widgets stay as they are, and oldLifeTargeted is kept
                // so the trailing bar is not reset.
                if (targetedTrap[i] == destroyableTrap)
                {
                    isTargeted[i] = true;
                }
                else
                {
                    // New trap: show the widgets, snapshot its life so both bars start equal, and
                    // set its name.
                    targetedTrap[i] = destroyableTrap;
                    lifeTargetedRed[i].gameObject.SetActive(true);
                    lifeTargetedOrange[i].gameObject.SetActive(true);
                    lifeTargetedBlack[i].gameObject.SetActive(true);
                    textNameTargeted[i].gameObject.SetActive(true);
                    oldLifeTargeted[i] = targetedTrap[i].Life;
                    typeTargeted[i] = TypeTargeted.Trap;
                    UpdateText(i);
                    isTargeted[i] = true;
                }
            }
            else if (targetedTrap[i] != null && timerKeepLife[i] <= timerKeepLifeMax[1])
            {
                timerKeepLife[i] += Time.deltaTime;
                isTargeted[i] = true;
            }
            else
            {
                // Grace is over, so the timer is reset. Because targetedTrap is still set, the
                // raycast below is skipped and the target is cleared, so a mob can only be picked
                // up on the next frame.
                if (targetedTrap[i] != null && timerKeepLife[i] > timerKeepLifeMax[1])
                {
                    timerKeepLife[i] = 0;
                }
                RaycastHit hit;
                // This ray has no distance limit and uses the default layer mask; it is only cast
                // when no trap is held.
                if (Physics.Raycast(camPlayer[i].transform.position, camPlayer[i].transform.forward, out hit) && targetedTrap[i] == null)
                {
                    if (hit.transform.tag == "Enemy")
                    {
                        // Same enemy as last frame: keep the bar without re-snapshotting its life.
                        if (targetedMob[i] == hit.transform.GetComponent<EntityBasicStats>())
                        {
                            isTargeted[i] = true;

                            continue;
                        }
                        else
                        {
                            lifeTargetedRed[i].gameObject.SetActive(true);
                            lifeTargetedOrange[i].gameObject.SetActive(true);
                            lifeTargetedBlack[i].gameObject.SetActive(true);
                            textNameTargeted[i].gameObject.SetActive(true);
                            targetedMob[i] = hit.transform.GetComponent<EntityBasicStats>();
                            oldLifeTargeted[i] = targetedMob[i].Life;
                            typeTargeted[i] = TypeTargeted.Mob;
                            UpdateText(i);
                            isTargeted[i] = true;

                            continue;
                        }
                    }
                    else if (targetedMob[i] != null && timerKeepLife[i] <= timerKeepLifeMax[0])
                    {
                        timerKeepLife[i] += Time.deltaTime;
                        isTargeted[i] = true;

                        continue;
                    }
                    else if (targetedMob[i] != null && timerKeepLife[i] > timerKeepLifeMax[0])
                    {
                        timerKeepLife[i] = 0;
                    }
                }
                // Every path that did not continue or keep a trap ends here and forgets both
                // targets.
                typeTargeted[i] = TypeTargeted.None;
                targetedTrap[i] = null;
                targetedMob[i] = null;
                isTargeted[i] = false;
            }
        }
        return isTargeted;
    }

    private void UpdateLifeTargetedMob(int _index)
    {
        // A heal makes the trailing value jump up at once, so orange never sits below red.
        if (oldLifeTargeted[_index] < targetedMob[_index].Life)
        {
            oldLifeTargeted[_index] = targetedMob[_index].Life;
        }
        // Only one branch of this chain runs per frame. The flow is: flag the difference, count up
        // to 0.5 s, then descend until the trailing value reaches current life, then clear both
        // flags.
        if (oldLifeTargeted[_index] > targetedMob[_index].Life && !isDifferent[_index])
        {
            isDifferent[_index] = true;
        }
        else if (isDescending[_index] && oldLifeTargeted[_index] <= targetedMob[_index].Life)
        {
            isDescending[_index] = false;
            isDifferent[_index] = false;
        }
        else if (isDescending[_index])
        {
            float diff = oldLifeTargeted[_index] - targetedMob[_index].Life;
            // Descends at 2×diff per second, but never slower than 20 per second. Example: old
            // 100, life 60 gives diff 40 and a rate of 80/s, so 1.6 is removed at deltaTime 0.02.
            // With diff 5 the 20/s floor applies. An overshoot below life is snapped back up by
            // the first if on the next frame.
            oldLifeTargeted[_index] -= (2.0f * diff) * Time.deltaTime > 20.0f * Time.deltaTime ? (2.0f * diff) * Time.deltaTime : 20.0f * Time.deltaTime;
        }
        else if (timerSubLife[_index] >= 0.5f)
        {
            isDescending[_index] = true;
            timerSubLife[_index] = 0;
        }
        else if (isDifferent[_index])
        {
            timerSubLife[_index] += Time.deltaTime;
        }

        // Red bar is current life as a 0–1 fraction of LifeMax; orange uses the trailing value
        // over the same maximum.
        lifeTargetedRed[_index].fillAmount = targetedMob[_index].Life / targetedMob[_index].LifeMax;
        lifeTargetedOrange[_index].fillAmount = oldLifeTargeted[_index] / targetedMob[_index].LifeMax;
    }

    private void UpdateLifeTargetedTrap(int _index)
    {
        // Same trailing-bar state machine as the mob version, driven by the trap's Life and
        // LifeMax.
        if (oldLifeTargeted[_index] < targetedTrap[_index].Life)
        {
            oldLifeTargeted[_index] = targetedTrap[_index].Life;
        }
        if (oldLifeTargeted[_index] > targetedTrap[_index].Life && !isDifferent[_index])
        {
            isDifferent[_index] = true;
        }
        else if (isDescending[_index] && oldLifeTargeted[_index] <= targetedTrap[_index].Life)
        {
            isDescending[_index] = false;
            isDifferent[_index] = false;
        }
        else if (isDescending[_index])
        {
            float diff = oldLifeTargeted[_index] - targetedTrap[_index].Life;
            oldLifeTargeted[_index] -= (2.0f * diff) * Time.deltaTime > 20.0f * Time.deltaTime ? (2.0f * diff) * Time.deltaTime : 20.0f * Time.deltaTime;
        }
        else if (timerSubLife[_index] >= 0.5f)
        {
            isDescending[_index] = true;
            timerSubLife[_index] = 0;
        }
        else if (isDifferent[_index])
        {
            timerSubLife[_index] += Time.deltaTime;
        }

        // The explicit casts make the red fill a fractional ratio whatever numeric types Life and
        // LifeMax have.
        lifeTargetedRed[_index].fillAmount = (float)targetedTrap[_index].Life / (float)targetedTrap[_index].LifeMax;
        lifeTargetedOrange[_index].fillAmount = oldLifeTargeted[_index] / targetedTrap[_index].LifeMax;
    }

    private void UpdateText(int _index)
    {
        switch (typeTargeted[_index])
        {
            case TypeTargeted.Mob:
                textNameTargeted[_index].text = "Mob";
                break;
            case TypeTargeted.Trap:
                // The trap name is chosen by the GameObject tag; a trap with any other tag keeps
                // whatever text the label already had.
                if (targetedTrap[_index].tag == "Barricade")
                {
                    textNameTargeted[_index].text = LanguageSO.GetText("BarricadeName");
                }
                if (targetedTrap[_index].tag == "Turret")
                {
                    textNameTargeted[_index].text = LanguageSO.GetText("TurretName");
                }
                break;
            case TypeTargeted.None:
                break;
            default:
                break;
        }
    }

    private DestroyableTrap GetDestroyableTrap(int _index)
    {
        RaycastHit hit;

        // Limited to 15 units and to the Trap layer, so walls and enemies on other layers do not
        // block or count.
        if (Physics.Raycast(camPlayer[_index].transform.position, camPlayer[_index].transform.forward, out hit, 15.0f, LayerMask.GetMask("Trap")))
        {
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Trap"))
            {
                // The component is looked up from the hit transform's parent down, so the collider
                // can sit on a different child than the DestroyableTrap component.
                return hit.transform.parent.gameObject.GetComponentInChildren<DestroyableTrap>();
            }
        }
        return null;
    }
}
