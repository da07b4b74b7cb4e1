/*
 * Runs the tutorial as a linear state machine driven from Update. Each TUTO_PHASE shows one panel
 * from goUI, plays a robot voice clip, and waits for player 1's validate input or for a condition.
 * Those conditions are a finished wave or a flag that other scripts set through the write-only
 * properties: trap placed on floor, wall or ceiling, trap sold, or trap repaired. Along the way it
 * selects trap slots, gives player 0 gold, starts waves through WaveManager and damages a
 * barricade for the repair lesson. The last phase clears tutorial and achievement state and loads
 * the menu scene, while Reset prepares the trap loadout and puts every flag back to the start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutoManager : MonoBehaviour {

    static TutoManager instance = null;
    /// <summary>
    /// There is no lazy creation: this returns null until a TutoManager has run Start.
    /// </summary>
    public static TutoManager Instance
    {
        get
        {
            if (instance == null) { }

            return instance;
        }
        private set
        {
            
        }
    }

    /// <summary>
    /// Starts the tutorial when true; Reset sets it and the final phase clears it.
    /// </summary>
    [SerializeField]
    bool inTuto;
    public bool InTuto
    {
        get { return inTuto; }
        set { inTuto = value; }
    }

    /// <summary>
    /// Tutorial panels indexed 0 to 23, where each phase opens the next index, so the array needs
    /// at least 24 entries in that order. Several panels must carry an AnimTuto component, read for
    /// isFinish or closed with CloseWindow.
    /// </summary>
    [SerializeField]
    GameObject[] goUI;

    /// <summary>
    /// Set once the first panel is shown; phases advance only while this is true.
    /// </summary>
    bool tutoLaunched = false;
    public bool TutoLaunched {
        get { return tutoLaunched; }
    }

    /// <summary>
    /// Only the first instance registers and resets; a second one neither registers nor destroys
    /// itself.
    /// </summary>
    void Start () {
        if (instance == null)
        {
            instance = this;
            Reset();
        }
    }

    /// <summary>
    /// Update names each successor explicitly, and every branch moves to the next value in this
    /// list.
    /// </summary>
    public enum TUTO_PHASE
    {
        ENTREE_TUTO,
        PREVENTION_ATTAQUE1,
        APPRENTISSAGE_TIR,
        WAVE1,
        INSTRUCTIONS_APRES_WAVE1,
        EXPLICATION_APPRENTISSAGE_PIEGE,
        APPRENTISSAGE_PLACEMENT_PIEGE_SOL,
        PLACEMENT_PIEGE_SOL,
        INSTRUCTIONS_APRES_PLACEMENT_PIEGE_SOL,
        APPRENTISSAGE_PLACEMENT_PIEGE_MUR,
        PLACEMENT_PIEGE_MUR,
        INSTRUCTIONS_APRES_PLACEMENT_PIEGE_MUR,
        APPRENTISSAGE_PLACEMENT_PIEGE_PLAFOND,
        PLACEMENT_PIEGE_PLAFOND,
        INSTRUCTIONS_APRES_PLACEMENT_PIEGE_PLAFOND,
        APPRENTISSAGE_VENTE_PIEGE,
        VENTE_PIEGE,
        INSTRUCTIONS_APRES_VENTE_PIEGE,
        APPRENTISSAGE_REPARATION_PIEGE,
        REPARATION_PIEGE,
        INSTRUCTIONS_APRES_REPARATION_PIEGE,
        PREVENTION_ATTAQUE2,
        APPRENTISSAGE_FANTOME,
        WAVE2,
        INSTRUCTIONS_APRES_WAVE2,
        END_TUTO
    }
    /// <summary>
    /// Current step; it only ever moves forward one value at a time, and END_TUTO has no branch of
    /// its own.
    /// </summary>
    TUTO_PHASE phase;
    public TUTO_PHASE Phase
    {
        get { return phase; }
    }

    /// <summary>
    /// These completion flags are written by other scripts through the setters below and polled by
    /// Update. Each is read only in its own waiting phase and cleared by Reset.
    /// </summary>
    bool placementPiegeSolIsFinished = false;

    public bool PlacementPiegeSolIsFinished
    {
        set { placementPiegeSolIsFinished = value; }
    }

    bool placementPiegeMurIsFinished = false;
    public bool PlacementPiegeMurIsFinished
    {
        set { placementPiegeMurIsFinished = value; }
    }

    bool placementPiegePlafondIsFinished = false;
    public bool PlacementPiegePlafondIsFinished
    {
        set { placementPiegePlafondIsFinished = value; }
    }

    bool piegeVendu = false;
    public bool PiegeVendu
    {
        set { piegeVendu = value; }
    }

    bool piegeReparer = false;
    public bool PiegeReparer
    {
        set { piegeReparer = value; }
    }

    /// <summary>
    /// The barricade whose life is halved in the repair lesson. It must be set before the
    /// APPRENTISSAGE_REPARATION_PIEGE step is validated, because that step uses it directly.
    /// </summary>
    GameObject barricadeAEndommager = null;
    public GameObject BarricadeAEndommager
    {
        set { barricadeAEndommager = value; }
    }

    void Update()
    {
        // On the first frame with inTuto set, this opens panel 0 and plays the opening voice, even
        // if the game is paused. From the next frame on, phases advance only while the game is not
        // paused, at most one phase per frame.
        if (inTuto && !tutoLaunched)
        {
            tutoLaunched = true;
            goUI[0].SetActive(true);
            SoundManagerV2.PlaySound("RobotVoice1");
        }
        else if (tutoLaunched && !GameManager.Instance.InPause)
        {
            if (phase == TUTO_PHASE.ENTREE_TUTO)
            {
                // Validation comes from player 1 only, by key or by button. In phases that also
                // test AnimTuto.isFinish, a press made while the panel is still animating is
                // dropped and must be repeated.
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[0].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice2");
                        phase = TUTO_PHASE.PREVENTION_ATTAQUE1;
                        goUI[0].SetActive(false);
                        goUI[1].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.PREVENTION_ATTAQUE1)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice3");
                    phase = TUTO_PHASE.APPRENTISSAGE_TIR;
                    goUI[1].SetActive(false);
                    goUI[2].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_TIR)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.WAVE1;
                    // Practice steps close their instruction panel through CloseWindow instead of
                    // hiding it, and activate the next panel while the wave or task runs.
                    goUI[2].GetComponent<AnimTuto>().CloseWindow();
                    goUI[3].SetActive(true);
                    // Starts the first wave; WAVE1 then waits for WaveInProgress to read false.
                    WaveManager.Instance.LaunchWave();
                }
            }
            else if (phase == TUTO_PHASE.WAVE1)
            {
                // Polled every frame, so this passes on the first unpaused frame where no wave is
                // running.
                if (!WaveManager.Instance.WaveInProgress)
                {
                    SoundManagerV2.PlaySound("RobotVoice3");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_WAVE1;
                    goUI[3].SetActive(false);
                    goUI[4].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_WAVE1)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[4].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice2");
                        phase = TUTO_PHASE.EXPLICATION_APPRENTISSAGE_PIEGE;
                        goUI[4].SetActive(false);
                        goUI[5].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.EXPLICATION_APPRENTISSAGE_PIEGE)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    phase = TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_SOL;
                    goUI[5].SetActive(false);
                    goUI[6].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_SOL)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice3");
                    phase = TUTO_PHASE.PLACEMENT_PIEGE_SOL;
                    goUI[6].GetComponent<AnimTuto>().CloseWindow();
                    goUI[7].SetActive(true);
                    // Sets player 0's selected slot to 0 and gives player 0 300 gold. The wall and
                    // ceiling lessons below use slots 1 and 2 with 800 and 500 gold. Reset filled
                    // slots 0 to 3 of TrapsPlayers for player 0.
                    GameManager.Instance.NbSelectedTrap[0] = 0;
                    GameManager.Instance.AddGoldPlayers(0, 300);
                }
            }
            else if (phase == TUTO_PHASE.PLACEMENT_PIEGE_SOL)
            {
                // Becomes true only through PlacementPiegeSolIsFinished; until then the tutorial
                // stays in this phase.
                if (placementPiegeSolIsFinished)
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_SOL;
                    goUI[7].SetActive(false);
                    goUI[8].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_SOL)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[8].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice1");
                        phase = TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_MUR;
                        goUI[8].SetActive(false);
                        goUI[9].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_MUR)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    phase = TUTO_PHASE.PLACEMENT_PIEGE_MUR;
                    goUI[9].GetComponent<AnimTuto>().CloseWindow();
                    goUI[10].SetActive(true);
                    // Wall lesson: slot 1 and 800 gold.
                    GameManager.Instance.NbSelectedTrap[0] = 1;
                    GameManager.Instance.AddGoldPlayers(0, 800);
                }
            }
            else if (phase == TUTO_PHASE.PLACEMENT_PIEGE_MUR)
            {
                // Becomes true only through PlacementPiegeMurIsFinished.
                if (placementPiegeMurIsFinished)
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_MUR;
                    goUI[10].SetActive(false);
                    goUI[11].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_MUR)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[11].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice2");
                        phase = TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_PLAFOND;
                        goUI[11].SetActive(false);
                        goUI[12].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_PLACEMENT_PIEGE_PLAFOND)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    phase = TUTO_PHASE.PLACEMENT_PIEGE_PLAFOND;
                    goUI[12].GetComponent<AnimTuto>().CloseWindow();
                    goUI[13].SetActive(true);
                    // Ceiling lesson: slot 2 and 500 gold.
                    GameManager.Instance.NbSelectedTrap[0] = 2;
                    GameManager.Instance.AddGoldPlayers(0, 500);
                }
            }
            else if (phase == TUTO_PHASE.PLACEMENT_PIEGE_PLAFOND)
            {
                // Becomes true only through PlacementPiegePlafondIsFinished.
                if (placementPiegePlafondIsFinished)
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_PLAFOND;
                    goUI[13].SetActive(false);
                    goUI[14].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_PLAFOND)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[14].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice3");
                        phase = TUTO_PHASE.APPRENTISSAGE_VENTE_PIEGE;
                        goUI[14].SetActive(false);
                        goUI[15].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_VENTE_PIEGE)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    phase = TUTO_PHASE.VENTE_PIEGE;
                    goUI[15].GetComponent<AnimTuto>().CloseWindow();
                    goUI[16].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.VENTE_PIEGE)
            {
                // Becomes true only through PiegeVendu.
                if (piegeVendu)
                {
                    SoundManagerV2.PlaySound("RobotVoice2");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_VENTE_PIEGE;
                    goUI[16].SetActive(false);
                    goUI[17].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_VENTE_PIEGE)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[17].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice3");
                        phase = TUTO_PHASE.APPRENTISSAGE_REPARATION_PIEGE;
                        goUI[17].SetActive(false);
                        goUI[18].SetActive(true);
                    }
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_REPARATION_PIEGE)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    phase = TUTO_PHASE.REPARATION_PIEGE;
                    goUI[18].GetComponent<AnimTuto>().CloseWindow();
                    goUI[19].SetActive(true);
                    // Halves the barricade's life so that there is damage to repair, for example
                    // 200 becomes 100; the next phase waits for PiegeReparer.
                    barricadeAEndommager.GetComponentInChildren<DestroyableTrap>().Life /= 2;
                }
            }
            else if (phase == TUTO_PHASE.REPARATION_PIEGE)
            {
                if (piegeReparer)
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_REPARATION_PIEGE;
                    goUI[19].SetActive(false);
                    goUI[20].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_REPARATION_PIEGE)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[20].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice2");
                        phase = TUTO_PHASE.PREVENTION_ATTAQUE2;
                        goUI[20].SetActive(false);
                        goUI[21].SetActive(true);
                        // Gives player 0 1500 gold and starts WaveManager's between-wave period
                        // ahead of the second wave.
                        GameManager.Instance.AddGoldPlayers(0, 1500);
                        WaveManager.Instance.LaunchBetweenWave();
                    }
                }
            }
            else if (phase == TUTO_PHASE.PREVENTION_ATTAQUE2)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.APPRENTISSAGE_FANTOME;
                    goUI[21].SetActive(false);
                    goUI[22].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.APPRENTISSAGE_FANTOME)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    SoundManagerV2.PlaySound("RobotVoice4");
                    phase = TUTO_PHASE.WAVE2;
                    // No new panel opens here; WAVE2 runs with only the closing panel's animation
                    // on screen.
                    goUI[22].GetComponent<AnimTuto>().CloseWindow();
                }
            }
            else if (phase == TUTO_PHASE.WAVE2)
            {
                // Passes only in a frame where the between-wave period is over and no wave is in
                // progress.
                if (!WaveManager.Instance.betweenWaveActive && !WaveManager.Instance.WaveInProgress)
                {
                    SoundManagerV2.PlaySound("RobotVoice1");
                    // Records the tutorial achievement and runs the end-of-game achievement check
                    // before the final panel opens.
                    AchievementsManager.Instance.Tutorial = true;
                    AchievementsManager.Instance.AchievEndGame();
                    phase = TUTO_PHASE.INSTRUCTIONS_APRES_WAVE2;
                    goUI[23].SetActive(true);
                }
            }
            else if (phase == TUTO_PHASE.INSTRUCTIONS_APRES_WAVE2)
            {
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1) || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ValidateInTuto, Player.Player1))
                {
                    if (goUI[23].GetComponent<AnimTuto>().isFinish)
                    {
                        SoundManagerV2.PlaySound("RobotVoice4");
                        phase = TUTO_PHASE.END_TUTO;
                        goUI[23].SetActive(false);
                        // Clearing inTuto and tutoLaunched makes Update do nothing afterwards;
                        // phase stays at END_TUTO until Reset runs.
                        inTuto = false;
                        tutoLaunched = false;
                        GameManager.Instance.InPause = false;
                        SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Title);
                        // Zeroes the achievement counters and result flags, unlocks the cursor and
                        // loads the menu scene, so the next game starts without tutorial results.
                        AchievementsManager.Instance.CompteurBarricade = 0;
                        AchievementsManager.Instance.GoldSpent = 0;
                        AchievementsManager.Instance.GoldForReparation = 0;
                        AchievementsManager.Instance.Victory = false;
                        Cursor.lockState = CursorLockMode.None;
                        SceneController.Instance.IsDefeat = false;
                        SceneController.Instance.IsVictory = false;
                        SceneManager.LoadScene("_Menu");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives player 0 the fixed tutorial loadout in slots 0 to 3, then returns the phase and every
    /// flag to the start. Because InTuto is set, the next Update reopens panel 0; panels already
    /// open in goUI are not closed here.
    /// </summary>
    public void Reset()
    {
        GameManager.Instance.TrapsPlayers[0, 0] = TRAP.BARRICADE;
        GameManager.Instance.TrapsPlayers[0, 1] = TRAP.WALL_TURRET;
        GameManager.Instance.TrapsPlayers[0, 2] = TRAP.ACID;
        GameManager.Instance.TrapsPlayers[0, 3] = TRAP.FLAME;
        InTuto = true;
        tutoLaunched = false;
        phase = TUTO_PHASE.ENTREE_TUTO;
        placementPiegeSolIsFinished = false;
        placementPiegeMurIsFinished = false;
        placementPiegePlafondIsFinished = false;
        piegeVendu = false;
        piegeReparer = false;
        barricadeAEndommager = null;
    }
}
