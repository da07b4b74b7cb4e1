/*
 * Keeps one GameManager alive across scene loads as a shared store of match settings and player
 * state: trap loadouts, gold, life, camera targets, volumes and pause flags. Whichever comes
 * first, the first read of Instance or the first Start of a scene copy, decides which manager is
 * kept. That manager runs Initialisation to allocate the two-slot per-player arrays and is kept by
 * DontDestroyOnLoad, while later copies destroy themselves. Scene objects register players,
 * cameras and the nexus once per slot, and later calls re-read their life. Gold writes flag the
 * gold UI to refresh, and Update ticks the timed score multiplier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The GameManager is a singleton because it is a manager of transfer data
/// </summary>
public class GameManager : MonoBehaviour
{
    // variables
    #region singleton
    private static GameManager instance = null;
    /// <summary>
    /// Lazily resolves the single manager, preferring an existing scene copy over creating a new
    /// GameObject. Because Initialisation runs here, other scripts may read Instance from their own
    /// Awake or Start before this component's Start, and the arrays will already exist. The setter
    /// has an empty body, so assignments to Instance do nothing.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The scene's own manager when its Start has not run yet, else a new one
                instance = FindObjectOfType<GameManager>();
                if (instance == null)
                    instance = new GameObject("GameManager").AddComponent<GameManager>();
                instance.Initialisation();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
        private set { }
    }

    /// <summary>
    /// If the getter already resolved Instance to this object, instance == this and nothing runs
    /// again, so Initialisation happens once for the kept manager. A second GameManager arriving
    /// with a newly loaded scene finds instance set to the kept one and destroys its own whole
    /// GameObject.
    /// </summary>
    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            instance.Initialisation();
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
            Destroy(gameObject);
    }
    #endregion

    #region prices traps

    /// <summary>
    /// Prices for seven trap entries, edited in the Inspector and exposed whole through PriceTraps.
    /// </summary>
    [SerializeField]
    private int[] priceTraps = new int[7];

    #endregion

    #region Player preparation infos
    [SerializeField]
    private int[] nbSelectedTrap = new int[2];

    [SerializeField]
    private bool isSolo = true;

    /// <summary>
    /// Starting value only; SetNexusRef and UpdateEntityRef overwrite it with the nexus component's
    /// current life.
    /// </summary>
    [SerializeField]
    private float lifeNexus = 100;
    #endregion

    #region Players Info
    private ColorPlayer playerColorJ1;

    private ColorPlayer playerColorJ2;

    private bool isPlayed = false;

    #region traps

    /// <summary>
    /// Trap loadout indexed [player, slot], two players by four slots; Initialisation reallocates
    /// it and fills it with TRAP.NONE before any preset.
    /// </summary>
    private TRAP[,] trapsPlayers = new TRAP[2, 4];

    #endregion

    private int[] characterPlayers;

    private float[] lifePlayersMax;

    private float[] lifePlayers;

    private float[] sensivityPlayers;

    /// <summary>
    /// Scene objects per player and per camera, indexed like the other per-player arrays; a filled
    /// slot is not replaced by later SetPlayerRef or SetCamRef calls while its object still exists.
    /// </summary>
    private GameObject[]    playersReference;

    private GameObject[]    camsReference;
    #endregion

    #region GameInfo
    private int[]   goldPlayers;

    private float scoreMultiplicator = 1;

    /// <summary>
    /// Length in seconds of the current bonus; 0 means none is running, and
    /// UpdateScoreMultiplicator then leaves the multiplier untouched.
    /// </summary>
    private float scoreMultiplicatorDuration;

    private float scoreMultiplicatorTimer;

    private float   lifeNexusMax;

    private GameObject  nexusReference;
    #endregion

    #region UI info
    private bool trapsSoloUINeedsUpdate = false;

    #endregion

    #region bonus
    private int[] indexTrapsPlayers;
    #endregion

    #region main menu things
    // Preset volume
    private float musicVolume = 0.25f;

    private float fxVolume = 0.25f;

    private float voiceVolume = 0.25f;

    private bool firstTime = true;

    // Var of change GameScene
    private Vector3[] playersCam;

    #endregion

    #region level data
    private int levelToload;
    #endregion

    #region Pause Things
    private bool inPause = false;

    private Player playerPause;
    #endregion

    #region functions
    /// <summary>
    /// Registers a player once per slot and seeds the cached max life, life and gold from its
    /// components at that moment. The manager survives scene loads, but a slot whose GameObject was
    /// destroyed compares equal to null under Unity's object equality, so the next scene's player
    /// can register again.
    /// </summary>
    public void SetPlayerRef(GameObject playerGameobject, Player player)
    {
        if (playersReference[(int)player] == null)
        {
            lifePlayersMax[(int)player] = playerGameobject.GetComponent<EntityBasicStats>().LifeMax;
            lifePlayers[(int)player] = playerGameobject.GetComponent<EntityBasicStats>().Life;
            goldPlayers[(int)player] = (int)playerGameobject.GetComponent<PlayerConfig>().Gold;
            playersReference[(int)player] = playerGameobject;
        }
    }

    public GameObject GetPlayerRef(Player player)
    {
        return playersReference[(int)player];
    }

    /// <summary>
    /// Same register-once rule as SetPlayerRef, for the single nexus.
    /// </summary>
    public void SetNexusRef(GameObject nexusGameobject)
    {
        if(nexusReference == null)
        {
            lifeNexusMax = nexusGameobject.GetComponent<Nexus>().LifeNexusMax;
            lifeNexus = nexusGameobject.GetComponent<Nexus>().Life_Nexus;
            nexusReference = nexusGameobject;
        }
    }

    /// <summary>
    /// Re-reads life values from the registered objects: solo mode refreshes only index 0,
    /// otherwise indices 0 and 1. Each of those slots must hold a live player, because GetComponent
    /// is called on it directly.
    /// </summary>
    public void UpdateEntityRef()
    {
        int nbPlayer = 0;
        if (isSolo)
        {
            nbPlayer = 1;
        }
        else
        {
            nbPlayer = 2;
        }

        if(playersReference != null)
        {
            for (int i = 0; i < nbPlayer; i++)
            {
                lifePlayersMax[i] = playersReference[i].GetComponent<EntityBasicStats>().LifeMax;
                lifePlayers[i] = playersReference[i].GetComponent<EntityBasicStats>().Life;
            }
        }

        if (nexusReference != null)
        {
            lifeNexusMax = nexusReference.GetComponent<Nexus>().LifeNexusMax;
            lifeNexus = nexusReference.GetComponent<Nexus>().Life_Nexus;
        }
    }

    /// <summary>
    /// Same player refresh as UpdateEntityRef, leaving the nexus values as they are.
    /// </summary>
    public void UpdatePlayersLifeRef()
    {
        int nbPlayer = 0;
        if (isSolo)
        {
            nbPlayer = 1;
        }
        else
        {
            nbPlayer = 2;
        }

        if (playersReference != null)
        {
            for (int i = 0; i < nbPlayer; i++)
            {
                lifePlayersMax[i] = playersReference[i].GetComponent<EntityBasicStats>().LifeMax;
                lifePlayers[i] = playersReference[i].GetComponent<EntityBasicStats>().Life;
            }
        }
    }

    /// <summary>
    /// Values below 1 are raised to 1, so a bonus never lowers the score rate. The timer restarts,
    /// replacing any running bonus: calling with (2, 10) and then (3, 5) gives 3 for 5 seconds,
    /// then 1. A duration of 0 keeps the value with no expiry.
    /// </summary>
    public void SetScoreMultiplicator(float value, float duration)
    {
        if (value < 1)
            value = 1;

        scoreMultiplicatorDuration = duration;
        scoreMultiplicator = value;
        scoreMultiplicatorTimer = 0;
    }

    /// <summary>
    /// Stores a per-player camera position that outlives scene changes, read back by GetTargetPos.
    /// </summary>
    public void SetTargetPos(Vector3 pos, Player player)
    {
        playersCam[(int)player] = pos;
    }

    public Vector3 GetTargetPos(Player player)
    {
        return playersCam[(int)player];
    }

    #region traps functions

    /// <summary>
    /// Resets all four slots of both players to TRAP.NONE.
    /// </summary>
    public void InitTabTrapEmpty()
    {
        for (int i = 0; i < 4; i++)
        {
            trapsPlayers[0, i] = TRAP.NONE;
            trapsPlayers[1, i] = TRAP.NONE;
        }

    }

    #endregion

    /// <summary>
    /// Overwrites the stored gold and sets the matching ReceivedGold flag on the UIGold under the
    /// object tagged UI, which makes that UI refresh. A scene without such an object makes this
    /// throw. The int and Player overloads behave the same.
    /// </summary>
    public void SetGoldPlayers(int _index, int _value)
    {
        goldPlayers[_index] = _value;
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[_index] = true;
    }

    public void SetGoldPlayers(Player player, int _value)
    {
        goldPlayers[(int)player] = _value;
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[(int)player] = true;
    }


    /// <summary>
    /// Adds to the current amount, so a negative value spends gold: 120 with -50 leaves 70. Raises
    /// the same UI flag as SetGoldPlayers.
    /// </summary>
    public void AddGoldPlayers(Player player, int _value)
    {   
        goldPlayers[(int)player] += _value;
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[(int)player] = true;
    }

    public void AddGoldPlayers(int _index, int _value)
    {
        goldPlayers[_index] += _value;
        GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIGold>().ReceivedGold[_index] = true;
    }

    /// <summary>
    /// Register-once per player slot, as in SetPlayerRef.
    /// </summary>
    public void SetCamRef(GameObject camGameobject, Player player)
    {
        if(camsReference[(int)player] == null)
        {
            camsReference[(int)player] = camGameobject;
        }
    }

    public GameObject GetCamRef(Player player)
    {
        return camsReference[(int)player];
    }

    // Use this for initialization
    void Initialisation()
    {
        // Caps the frame rate at 50 for the whole application.
        Application.targetFrameRate = 50;
        playerColorJ1 = ColorPlayer.Jaune;
        playerColorJ2 = ColorPlayer.Bleu;
        
        // Every per-player array has two entries, so any Player value cast to an index must be 0
        // or 1.
        playersReference = new GameObject[2];
        trapsPlayers = new TRAP[2, 4];
        characterPlayers = new int[2];
        IndexTrapsPlayers = new int[2];
        goldPlayers = new int[2];
        lifePlayersMax = new float[2];
        lifePlayers = new float[2];
        sensivityPlayers = new float[2];
        playersCam = new Vector3[2];
        camsReference = new GameObject[2];

        // Default sensitivity of 3.25 for both players.
        for (int i = 0; i < sensivityPlayers.Length; ++i)
        {
            sensivityPlayers[i] = 3.25f;
        }
  
        InitTabTrapEmpty();
        // In the four listed scenes, a fixed trap loadout is preset for player one and, when not
        // solo, for player two. Initialisation runs only once, on first access, so a later change
        // to IsSolo does not add player two's preset.
        if (SceneManager.GetActiveScene().name == "_TUTO" || SceneManager.GetActiveScene().name == "_PTS" || SceneManager.GetActiveScene().name == "_LVL2" || SceneManager.GetActiveScene().name == "_LVL3")
        {
            PlayerColorJ1 = ColorPlayer.Jaune;
            trapsPlayers[0, 0] = TRAP.WALLDAMAGE;
            trapsPlayers[0, 1] = TRAP.TURRET;
            trapsPlayers[0, 2] = TRAP.ELECTRICK;
            trapsPlayers[0, 3] = TRAP.ACID;
            if (!isSolo)
            {
                PlayerColorJ2 = ColorPlayer.Bleu;
                trapsPlayers[1, 0] = TRAP.BARRICADE;
                trapsPlayers[1, 1] = TRAP.FLAME;
                trapsPlayers[1, 2] = TRAP.TURRET;
                trapsPlayers[1, 3] = TRAP.ELECTRICK;
            }
        }
    }

    private void InitTabTrapComplete()
    {
        trapsPlayers[0, 0] = TRAP.BARRICADE;
        trapsPlayers[1, 0] = TRAP.TURRET;
        trapsPlayers[0, 1] = TRAP.FLAME;
        trapsPlayers[1, 1] = TRAP.BARRICADE;
        trapsPlayers[0, 2] = TRAP.ACID;
        trapsPlayers[1, 2] = TRAP.FLAME;
        trapsPlayers[0, 3] = TRAP.ELECTRICK;
        trapsPlayers[1, 3] = TRAP.TURRET;
    }

    /// <summary>
    /// Advances the bonus timer by frame time only while a duration is set. For example, with a
    /// duration of 10 at 50 frames per second, the multiplier returns to 1 after about 500 frames.
    /// </summary>
    void UpdateScoreMultiplicator()
    {
        if (scoreMultiplicatorDuration != 0)
        {
            scoreMultiplicatorTimer += Time.deltaTime;

            if (scoreMultiplicatorTimer >= scoreMultiplicatorDuration)
            {
                scoreMultiplicatorDuration = 0;
                scoreMultiplicatorTimer = 0;
                scoreMultiplicator = 1;
            }
        }
    }
    #endregion

    /// <summary>
    ///     Fonction qui permet d'enregistrer les données avant fermeture du jeux.
    /// </summary>
    private void OnApplicationQuit()
    {
        Autosave.Save();
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks the timed multiplier every frame; because the manager persists, the timer keeps
        // running across scene loads.
        UpdateScoreMultiplicator();
    }

    #region getter/ setter
    /// <summary>
    /// Decides whether UpdateEntityRef and UpdatePlayersLifeRef refresh one player or two.
    /// </summary>
    public bool IsSolo
    {
        get
        {
            return isSolo;
        }

        set
        {
            isSolo = value;
        }
    }

    public TRAP[,] TrapsPlayers
    {
        get
        {
            return trapsPlayers;
        }

        set
        {
            trapsPlayers = value;
        }
    }

    public int[] NbSelectedTrap
    {
        get
        {
            return nbSelectedTrap;
        }

        set
        {
            // Raises the UITraps refresh flag before storing the new array, so the current scene
            // needs an object tagged UI with a UITraps child.
            GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UITraps>().UITrapsNeedsUpdate = true;
            nbSelectedTrap = value;
        }
    }

    public int[] CharacterPlayers
    {
        get
        {
            return characterPlayers;
        }

        set
        {
            characterPlayers = value;
        }
    }

    /// <summary>
    /// Returns the stored array itself, so writes through it change gold without raising the UIGold
    /// flag that SetGoldPlayers and AddGoldPlayers set.
    /// </summary>
    public int[] GoldPlayers
    {
        get
        {
            return goldPlayers;
        }
    }

    public float[] LifePlayersMax
    {
        get
        {
            return lifePlayersMax;
        }
    }

    public float[] LifePlayers
    {
        get
        {
            return lifePlayers;
        }

        // Swaps in a whole new array; the per-player indexing elsewhere expects two entries.
        set
        {
            lifePlayers = value;
        }
    }

    public float LifeNexusMax
    {
        get
        {
            return lifeNexusMax;
        }
    }

    public float LifeNexus
    {
        get
        {
            return lifeNexus;
        }

        set
        {
            lifeNexus = value;
        }
    }

    public bool TrapsSoloUINeedsUpdate
    {
        get
        {
            return trapsSoloUINeedsUpdate;
        }

        set
        {
            trapsSoloUINeedsUpdate = value;
        }
    }

    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }

        set
        {
            musicVolume = value;
        }
    }

    public float FxVolume
    {
        get
        {
            return fxVolume;
        }

        set
        {
            fxVolume = value;
        }
    }

    public float VoiceVolume
    {
        get
        {
            return voiceVolume;
        }

        set
        {
            voiceVolume = value;
        }
    }

    public int[] PriceTraps
    {
        get
        {
            return priceTraps;
        }

        // Replacing the array here also replaces the Inspector-set prices for the rest of the run.
        set
        {
            priceTraps = value;
        }
    }

    /// <summary>
    /// Read-only from outside; only SetScoreMultiplicator and the timer change it, and every path
    /// keeps it at 1 or above.
    /// </summary>
    public float ScoreMultiplicator
    {
        get
        {
            return scoreMultiplicator;
        }
    }

    /// <summary>
    /// Initialisation allocates the two entries through this setter.
    /// </summary>
    public int[] IndexTrapsPlayers
    {
        get
        {
            return indexTrapsPlayers;
        }

        set
        {
            indexTrapsPlayers = value;
        }
    }

    public bool IsPlayed
    {
        get
        {
            return isPlayed;
        }

        set
        {
            isPlayed = value;
        }
    }

    public float[] SensivityPlayers
    {
        get
        {
            return sensivityPlayers;
        }

        set
        {
            sensivityPlayers = value;
        }
    }

    public bool InPause
    {
        get
        {
            return inPause;
        }

        set
        {
            inPause = value;
        }
    }

    public bool FirstTime
    {
        get
        {
            return firstTime;
        }

        set
        {
            firstTime = value;
        }
    }

    public int LevelToload
    {
        get
        {
            return levelToload;
        }

        set
        {
            levelToload = value;
        }
    }

    public ColorPlayer PlayerColorJ1
    {
        get
        {
            return playerColorJ1;
        }

        set
        {
            playerColorJ1 = value;
        }
    }

    public ColorPlayer PlayerColorJ2
    {
        get
        {
            return playerColorJ2;
        }

        set
        {
            playerColorJ2 = value;
        }
    }

    public Player PlayerPause
    {
        get
        {
            return playerPause;
        }

        // Stored alongside InPause; this class only keeps the value and never reads it itself.
        set
        {
            playerPause = value;
        }
    }

    #endregion
}
