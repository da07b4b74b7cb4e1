/*
 * Runs the wave cycle of a level as a singleton that survives scene loads. Between waves a
 * countdown runs, and the wave starts when it reaches zero or when players press skip. LaunchWave
 * opens the enemy doors and gives each Spawner its quota for the current wave. While a wave runs,
 * Update counts live enemies plus spawner backlogs each frame and throttles spawning. When both
 * reach zero it either moves to the next wave (closing the doors, paying gold, resetting the
 * timer) or, after the last wave, freezes the players and runs a timed transition to InVictory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using UnityEngine.SceneManagement;

/// <summary>
/// Gere les niveaux de difficulte (des vagues) 
/// </summary>
public class WaveManager : MonoBehaviour {
	/// <summary>
	/// Backing field for the singleton; Start keeps whichever instance got here first and destroys
	/// the GameObject of any later duplicate.
	/// </summary>
	private static WaveManager instance = null;   // instance de la classe
	/// <summary>
	/// The getter builds a new GameObject carrying this component when none exists yet and marks it
	/// to survive scene loads; the setter ignores its value.
	/// </summary>
	public static WaveManager Instance {
		get {
			if (instance == null) {
                instance = new GameObject("WaveManager").AddComponent<WaveManager>();
                DontDestroyOnLoad(instance);
			}
			return instance;
		}
		private set { }
	}

    /// <summary>
    /// Zero-based index into each Spawner's NumberOfIAToSpawn table; it runs from 0 to waveMax - 1
    /// and is set back to 0 once the last wave is cleared.
    /// </summary>
    [SerializeField]
	private int currentWave;
    /// <summary>
    /// Recomputed every frame during a wave as live enemies plus those the spawners still have to
    /// spawn.
    /// </summary>
    [SerializeField]
	private int nbEnnemyRemaining;
	[SerializeField]
	private bool waveInProgress;
    [SerializeField]
    private int waveMax;
    /// <summary>
    /// Refreshed on each level load; LaunchWave reads it to set quotas and Update sums the backlogs
    /// from it.
    /// </summary>
    Spawner[] ListofSpawner;
    [SerializeField]
    private int nbMobInGame;
    /// <summary>
    /// Counts seconds after the last wave until it reaches timeToWin, then InVictory runs.
    /// </summary>
    float timerWin;
    [SerializeField]
    bool power;
    bool inTransiWin;
    /// <summary>
    /// Keeps InVictory to a single call per level even though inTransiWin stays true.
    /// </summary>
    bool transiWinDone;
    /// <summary>
    /// Set when the last wave is cleared; every launch branch in Update checks it, so no further
    /// wave starts.
    /// </summary>
    bool hasDefeatedBoss;

    /// <summary>
    /// Gere le temps de spawn du PROCHAIN wave
    /// </summary>
    [SerializeField]
    private float timerBetweenWave = 60;

    /// <summary>
    /// Makes the warning sound play once per countdown; it is cleared when a wave ends.
    /// </summary>
    bool betweenWaveSoundPlay;

    /// <summary>
    /// Skip votes for player 1 and player 2 in two-player mode; both must be true to launch early,
    /// and LaunchWave clears them.
    /// </summary>
    bool[] isTwoPlayerPass = new bool[2] { false, false };


    [SerializeField]
    public bool betweenWaveActive = true;   // gere si il y a un delai entre les wave

    /// <summary>
    /// The door code reads entries 0, 1 and 2 whenever the list is non-empty, so it is always
    /// filled with three name lookups at a time; an entry is null when its object was not found.
    /// </summary>
    [SerializeField]
    private List<GameObject> door = new List<GameObject>();

    /// <summary>
    /// Recomputed each frame during a wave; false while live enemies exceed nbMaxMobInGame.
    /// </summary>
    [SerializeField]
	private bool iACanSpawn = true;
    /// <summary>
    /// Raised by 13 after each cleared wave, e.g. 20, then 33, then 46; reset on level load.
    /// </summary>
    [SerializeField]
	private int nbMaxMobInGame = 20;

    [SerializeField]
	private float timeToWin = 5f;

    /// <summary>
    /// Only the first instance initialises. Build indices 0 and 1 get no wave configuration.
    /// </summary>
    private void Start() {
		timerWin = 0;
		inTransiWin = false;
		transiWinDone = false;

		if (instance == null) {
            // Entries can be null when GameObject.Find finds nothing; the door loops check each
            // entry before use.
            door.Add(GameObject.Find("AssetPorteEnnemisFermee"));
            door.Add(GameObject.Find("AssetPorteEnnemisOuverte"));
            door.Add(GameObject.Find("AssetPorteEnnemisFermee2"));
			instance = this;
			waveInProgress = false;
			DontDestroyOnLoad(this);
			
			ListofSpawner = FindObjectsOfType<Spawner>();
            if (SceneManager.GetActiveScene().buildIndex != 0 && SceneManager.GetActiveScene().buildIndex != 1)
			{
                // Scene index 2 gets two waves and no pause between them, and the wave UI is told
                // it is not between waves.
                if (SceneManager.GetActiveScene().buildIndex == 2) {
                    waveMax = 2;
                    betweenWaveActive = false;
                    GameObject.FindGameObjectWithTag ("UI").GetComponentInChildren<UINumberWave> ().IsBetweenWaves = false;
                } else {
                    waveMax = 7;
                }
			}
		}
		else if (instance != this) {
			Destroy(this.gameObject);
		}
	}

    public int CurrentWave {
		get { return currentWave; }
		set { currentWave = value; }
	}

	public int WaveMax {
		get { return waveMax; }
		set { waveMax = value; }
	}

    public int NbEnnemyRemaining
    {
		get { return nbEnnemyRemaining; }
		set { nbEnnemyRemaining = value; }
	}

    public bool WaveInProgress
    {
		get { return waveInProgress; }
		set { waveInProgress = value; }
	}

    public float Timer
    {
		get { return timerBetweenWave; }
		set { timerBetweenWave = value; }
	}

	public bool[] IsTwoPlayerPass {
		get { return isTwoPlayerPass; }
		set { isTwoPlayerPass = value; }
	}

	public int NNbMaxMobInGame {
		get { return nbMaxMobInGame; }
		set { nbMaxMobInGame = value; }
	}

	public bool IACanSpawn {
		get { return iACanSpawn; }
		set { iACanSpawn = value; }
	}

	public bool Power {
		get { return power; }
		set { power = value; }
	}

	public bool HasDefeatedBoss {
		get { return hasDefeatedBoss; }
		set { hasDefeatedBoss = value; }
	}

    /// <summary>
    /// Unity calls this after a scene load with the build index. It resets per-level state and
    /// clears the door list first so the three lookups do not stack across loads.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
        currentWave = 0;
        timerBetweenWave = 60;
        nbEnnemyRemaining = 0;
        hasDefeatedBoss = false;
        inTransiWin = false;
        transiWinDone = false;
        timerWin = 0;
        door.Clear();

        if (level != 0 && level != 1) {
            door.Add(GameObject.Find("AssetPorteEnnemisFermee")); 
            door.Add(GameObject.Find("AssetPorteEnnemisOuverte")); 
            door.Add(GameObject.Find("AssetPorteEnnemisFermee2")); 

            ListofSpawner = FindObjectsOfType<Spawner>();

            if (level == 2) {
                waveMax = 2;
                betweenWaveActive = false;
                // The UI flag for index 2 is set through a coroutine half a second later instead
                // of immediately.
                StartCoroutine(FindUIIsBetweenWave());
            } else {
                waveMax = 7;
            }

            timerBetweenWave = 60;
            waveInProgress = false;

            nbMaxMobInGame = 20;
            // The power flag raises the starting enemy cap from 20 to 35 for the newly loaded
            // level.
            if (power) {
                nbMaxMobInGame = 35;
            }
        }
    }
    
    /// <summary>
    /// After half a second, adds 5000 times the score multiplier, cast to int, to both players'
    /// gold; a multiplier of 2 gives 10000 each.
    /// </summary>
    public IEnumerator GiveGoldToPlayers() {
        yield return new WaitForSeconds(0.5f);

        GameManager.Instance.SetGoldPlayers (0, GameManager.Instance.GoldPlayers [0]+5000*(int)GameManager.Instance.ScoreMultiplicator);
        GameManager.Instance.SetGoldPlayers (1, GameManager.Instance.GoldPlayers [1]+5000*(int)GameManager.Instance.ScoreMultiplicator);
    }

    public IEnumerator FindUIIsBetweenWave() {
        yield return new WaitForSeconds(0.5f);
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves = false;
    }

    /// <summary>
    /// Turns the pause back on with a 30-second countdown and marks the UI as between waves.
    /// </summary>
    public void LaunchBetweenWave() {
        betweenWaveActive = true;
        timerBetweenWave = 30f;
        Debug.Log("TAMER");
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves = true;
    }

	/// <summary>
	/// Does nothing in build indices 0 and 1. In the tutorial it also turns off the pause, so the
	/// next cleared wave is not followed by a countdown.
	/// </summary>
	public void LaunchWave() {
        if (SceneManager.GetActiveScene().buildIndex != 0 &&
		    SceneManager.GetActiveScene().buildIndex != 1) {
			if (TutoManager.Instance != null) {
				if (TutoManager.Instance.InTuto) {
                    betweenWaveActive = false;
                }
            }

            // Doors open only when the list holds entries; each of the three is null-checked.
            if (door.Count > 0) {
                if (door[0] != null) {
                    door[0].GetComponent<GestionPortes>().Ouverture();
                }
                if (door[1] != null) {
                    door[1].GetComponent<GestionPortes>().Ouverture();
                }
                if (door[2] != null) {
                    door[2].GetComponent<GestionPortes>().Ouverture();
                }
            }
            GameObject.FindGameObjectWithTag ("UI").GetComponentInChildren<UINumberWave> ().IsBetweenWaves = false;
			GameObject.FindGameObjectWithTag ("UI").GetComponentInChildren<UINumberWave> ().IsPlayingWaveAnim = true;
            // Zeroes the countdown and clears both skip votes so the next pause starts fresh.
            timerBetweenWave = 0f;
			IsTwoPlayerPass [0] = false;
			IsTwoPlayerPass [1] = false;
            waveInProgress = true;
            foreach (Spawner spawner in ListofSpawner) {
                // Quotas are indexed by currentWave, so each spawner's table needs an entry for
                // every wave index up to waveMax - 1.
                spawner.NumberOfIARemaning = spawner.NumberOfIAToSpawn [currentWave];
            }

            SoundManagerV2.PlaySoundList(3);
        }
    }

    /// <summary>
    /// Runs the victory delay, then either wave tracking or the between-wave countdown and launch
    /// checks, then the power key combinations.
    /// </summary>
    private void Update() {
        // win
        if (inTransiWin && !transiWinDone) {
            // Only advances after the last wave has set inTransiWin.
            if (timerWin < timeToWin) {
                timerWin += Time.deltaTime;
            }
            else {
                InVictory();
                transiWinDone = true;
            }
        }

        if (waveInProgress) {
            // Live enemies are the objects tagged "Enemys".
            nbMobInGame = GameObject.FindGameObjectsWithTag("Enemys").Length;

			// Spawning stops only when the count is strictly over the cap; exactly at the cap it
			// is still allowed.
			if (nbMobInGame > nbMaxMobInGame) {
				iACanSpawn = false;
			}
			else {
				iACanSpawn = true;
			}

            int tempNumberOfIARemaningFromSpawners = 0;
            foreach (Spawner spawner in ListofSpawner) {
                tempNumberOfIARemaningFromSpawners += spawner.NumberOfIARemaning;
            }
            
            // Example: 12 live enemies and 8 still queued across spawners give 20.
            nbEnnemyRemaining = nbMobInGame + tempNumberOfIARemaningFromSpawners;


            // A wave is cleared only when nothing is alive and no spawner has any quota left.
            if (nbMobInGame == 0 && tempNumberOfIARemaningFromSpawners == 0) {
                // si c'etait la derniere vague
                if (currentWave + 1 == waveMax) {
                    currentWave = 0;
                    waveInProgress = false;
                    hasDefeatedBoss = true;

                    // win
                    if (TutoManager.Instance == null) {
						// Players are stunned and set dancing only on the first frame of the
						// transition.
						if (!inTransiWin) {
							foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
								if (player.GetComponent<PlayerMovement>() != null) {
									player.GetComponent<PlayerMovement>().Stuned(true);
								}
                                if (player.GetComponentInChildren<PlayerStandardAnim>() != null) {
                                    player.GetComponentInChildren<PlayerStandardAnim>().Dance(true);
                                }
							}
						}

                        inTransiWin = true;
                        SceneController.Instance.IsVictory = true;
                    }
                }
                // cas normal
                else {
                    // The between-waves flag is set only outside the tutorial and before the boss
                    // is defeated.
                    if (FindObjectOfType<UINumberWave>() != null && TutoManager.Instance == null && !hasDefeatedBoss) {
                        FindObjectOfType<UINumberWave>().IsBetweenWaves = true;
                    }
                    if (hasDefeatedBoss && GameObject.FindGameObjectWithTag("UI") != null) {
                        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves = false;
                    }

                    // Cap growth is applied before the wave index moves on, so each later wave
                    // allows 13 more live enemies.
                    nbMaxMobInGame += 13;

                    if (door.Count > 0) {
                        if (door[0] != null) {
                            door[0].GetComponent<GestionPortes>().Fermeture();
                        }
                        if (door[1] != null) {
                            door[1].GetComponent<GestionPortes>().Fermeture();
                        }
                        if (door[2] != null) {
                            door[2].GetComponent<GestionPortes>().Fermeture();
                        }
                    }

                    currentWave++;
                    waveInProgress = false;
                    timerBetweenWave = 60f;
                    betweenWaveSoundPlay = false;

                    // at each wave gold recompence
                    GameManager.Instance.GoldPlayers[0] += 1000;
                    StatManager.Instance.IncrementGoldJ1(1000);
                    if (!GameManager.Instance.IsSolo) {
                        GameManager.Instance.GoldPlayers[1] += 1000;
                        StatManager.Instance.IncrementGoldJ2(1000);
                    }
                    if(GameObject.FindGameObjectWithTag("UI") != null && GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>() != null) {
                        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[0] = true;

                        if (!GameManager.Instance.IsSolo) {
                            GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[1] = true;
                        }    
                    }
                }
            }
            // ENTRE LES VAGUES
        }
        else {
            // gameplay normal
            if (TutoManager.Instance != null && TutoManager.Instance.InTuto && GameObject.FindGameObjectWithTag("UI") != null && betweenWaveActive) {
                // In the tutorial the countdown only runs while betweenWaveActive; outside the
                // tutorial it always runs. The warning sound fires once the timer reaches 5
                // seconds or less.
                GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves = true;
                if (timerBetweenWave <= 5f && !betweenWaveSoundPlay) {
                    SoundManagerV2.PlaySound("BetweenWave");
                    betweenWaveSoundPlay = true;
                }
                timerBetweenWave -= Time.deltaTime;
            }
            // cas normal
            else if (TutoManager.Instance == null && GameObject.FindGameObjectWithTag("UI") != null) {
                GameObject.FindGameObjectWithTag ("UI").GetComponentInChildren<UINumberWave> ().IsBetweenWaves = true;
                if (timerBetweenWave <= 5f && !betweenWaveSoundPlay) {
                    SoundManagerV2.PlaySound("BetweenWave");
                    betweenWaveSoundPlay = true;
                }
                timerBetweenWave -= Time.deltaTime;
            }


            // mode tuto en cours
            if (TutoManager.Instance != null && TutoManager.Instance.InTuto && betweenWaveActive && !hasDefeatedBoss) {
               // Tutorial: player 1's key or button launches at once; otherwise the wave starts
               // when the timer runs out.
               if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
                    SoundManagerV2.PlaySound("Alarme");
                    LaunchWave();
                }
              else if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
                    SoundManagerV2.PlaySound("Alarme");
                    LaunchWave();
              }
              else if (timerBetweenWave <= 0) {
                    SoundManagerV2.PlaySound("BruitMob");
                    LaunchWave();
                }
            }
            // mode solo
            else if (TutoManager.Instance == null && GameManager.Instance.IsSolo && !hasDefeatedBoss) {
                // Solo mode uses the same rule as the tutorial but does not check
                // betweenWaveActive.
                if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
                    SoundManagerV2.PlaySound("Alarme");
                    LaunchWave();
                }
                else if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
                    SoundManagerV2.PlaySound("Alarme");
                    LaunchWave();
                }
                else if (timerBetweenWave <= 0) {
                    SoundManagerV2.PlaySound("BruitMob");
                    LaunchWave();
                }
            }
            // cas normal -> des qu'ils sont 2 a l'appui de la touche on lance
            else if (TutoManager.Instance == null  && !hasDefeatedBoss) {
				// Two-player mode: votes persist across frames until LaunchWave clears them.
				// Either player can vote by key or button, and the wave starts when both have
				// voted or the timer reaches zero.
				if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
					IsTwoPlayerPass[0] = true;
                    SoundManagerV2.PlaySound("Alarme");
                }

				if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SkipWave, Player.Player1)) {
					IsTwoPlayerPass[0] = true;
                    SoundManagerV2.PlaySound("Alarme");
                }

				if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.SkipWave, Player.Player2)) {
					IsTwoPlayerPass[1] = true;
                    SoundManagerV2.PlaySound("Alarme");
                }

				if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SkipWave, Player.Player2)) {
					IsTwoPlayerPass[1] = true;
                    SoundManagerV2.PlaySound("Alarme");
                }

				if (IsTwoPlayerPass[0] && IsTwoPlayerPass[1]) {
                    SoundManagerV2.PlaySound("BruitMob");
                    LaunchWave();
				}
				else if (timerBetweenWave <= 0) {
                    SoundManagerV2.PlaySound("BruitMob");
                    LaunchWave();
				}
			}
        }

        // POWER
        if (Input.GetKey(KeyCode.T) && Input.GetKey (KeyCode.A) && Input.GetKey (KeyCode.E) && Input.GetKey (KeyCode.P) && Input.GetKey (KeyCode.H)) {
            power = true;
        }
        if (Input.GetKey(KeyCode.T) && Input.GetKey (KeyCode.A) && Input.GetKey (KeyCode.E) && Input.GetKey (KeyCode.P) && Input.GetKey (KeyCode.J)) {
            power = false;
        }
    }

    /// <summary>
    /// Reports victory and fills achievement flags. It reads the life of a Nexus found in the scene
    /// and marks levels 1 to 3 as finished according to LevelToload before calling AchievEndGame.
    /// </summary>
    void InVictory() {
        SceneController.Instance.Victory();

        if (GameManager.Instance.IsSolo) {
            AchievementsManager.Instance.VictoyInSolo = true;
        }
        else {
            AchievementsManager.Instance.VictoryInMulti = true;
        }

        Nexus nexus = FindObjectOfType<Nexus>();
        AchievementsManager.Instance.LifeNexusWhenVictory = nexus.Life_Nexus;
        AchievementsManager.Instance.Victory = true;

        if (GameManager.Instance.LevelToload == 1) {
            AchievementsManager.Instance.Level1Finish = true;
        }
        else if(GameManager.Instance.LevelToload == 2) {
            AchievementsManager.Instance.Level2Finish = true;
        }
        else if(GameManager.Instance.LevelToload == 3) {
            AchievementsManager.Instance.Level3Finish = true;
        }

        AchievementsManager.Instance.AchievEndGame();
    }
}
