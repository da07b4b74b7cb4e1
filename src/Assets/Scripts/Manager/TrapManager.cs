/*
 * Keeps the per-colour trap prefabs and the trap prices as a singleton that persists across scene
 * loads. Each frame it compares the colour each of the two players has chosen in GameManager with
 * the colour it last applied. When one changes, it copies that colour's prefab from every entry of
 * AllTraps into the matching entry of AllPlayerTraps. NecessaryGold turns a TRAP value into its
 * gold price. TypeTrap works out the TRAP value of a placed object from the components found on it
 * or its children.
 */
using UnityEngine;

public class TrapManager : MonoBehaviour {
    static TrapManager instance;
    /// <summary>
    /// When no instance is registered yet, the getter creates a fresh GameObject with this
    /// component. That instance has no inspector data, so every prefab in AllTraps is null while
    /// the prices keep their field defaults.
    /// </summary>
    public static TrapManager Instance {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TrapManager").AddComponent<TrapManager>();
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
        // The setter stores nothing; only the getter and Start assign the backing field.
        private set
        {
        }
    }

    /// <summary>
    /// One row per trap kind, filled in the inspector: a prefab for each player colour, plus the
    /// prefab in _prefabModePlacement and a SPOT_TRAP value.
    /// </summary>
    [System.Serializable]
    public struct sTraps
    {
        public TRAP _type;
        public GameObject _prefabPiegeJaune;
        public GameObject _prefabPiegeBleu;
        public GameObject _prefabPiegeVert;
        public GameObject _prefabPiegeGirly;
        public GameObject _prefabPiegeIron;
        public GameObject _prefabPiegeMister;
        public GameObject _prefabModePlacement;
        public SPOT_TRAP _spot;
    }

    /// <summary>
    /// Default prices in gold, returned by NecessaryGold; values set in the inspector replace them.
    /// </summary>
    [SerializeField]
    int barricadeCost = 800, turretCost = 750, acidCost = 300, walldamageCost = 600, electrickCost = 900, wallTurretCost = 450, flameCost = 300;


    /// <summary>
    /// Sizes allTraps and allPlayerTraps and bounds the loops in Update, so entry i of both arrays
    /// describes the same trap; allTraps must hold at least this many entries.
    /// </summary>
    static int nbTrap = 7;
    public static int NbTrap {
        get { return nbTrap; }
    }


    [SerializeField]
    sTraps[] allTraps = new sTraps[nbTrap];

    public sTraps[] AllTraps {
        get { return allTraps; }
    }


    public struct sPlayerTraps
    {
        public GameObject _prefabJ1;
        public GameObject _prefabJ2;
    }

    /// <summary>
    /// Not serialized, so it is built at runtime by Update from allTraps and holds null prefabs
    /// until a player colour is chosen.
    /// </summary>
    sPlayerTraps[] allPlayerTraps = new sPlayerTraps[nbTrap];
    public sPlayerTraps[] AllPlayerTraps
    {
        get { return allPlayerTraps; }
        set { allPlayerTraps = value; }
    }

    /// <summary>
    /// Last colour applied to each player's prefabs; comparing against these keeps Update from
    /// rewriting the array every frame.
    /// </summary>
    ColorPlayer colorPiegeJ1 = ColorPlayer.PasChoisi;
    ColorPlayer colorPiegeJ2 = ColorPlayer.PasChoisi;

	/// <summary>
	/// The first object to start becomes the singleton and survives scene loads; a later copy, such
	/// as one in a reloaded scene, destroys its own GameObject. If Instance was read before this
	/// runs, the lazily created object is already registered, and this scene object is the one
	/// removed.
	/// </summary>
	void Start () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
	}
	
	void Update () {

        // When player 1's colour changes to a chosen colour, every entry's _prefabJ1 takes that
        // colour's prefab. A change back to PasChoisi only updates the cached colour and leaves
        // the previous prefabs in place.
        if (GameManager.Instance.PlayerColorJ1 != colorPiegeJ1)
        {
            if (GameManager.Instance.PlayerColorJ1 != ColorPlayer.PasChoisi)
            {
                for (int i = 0; i < nbTrap; i++)
                {
                    switch (GameManager.Instance.PlayerColorJ1)
                    {
                        case ColorPlayer.Jaune:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeJaune;
                            break;
                        case ColorPlayer.Bleu:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeBleu;
                            break;
                        case ColorPlayer.Vert:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeVert;
                            break;
                        case ColorPlayer.Girly:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeGirly;
                            break;
                        case ColorPlayer.Iron:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeIron;
                            break;
                        case ColorPlayer.Mister:
                            allPlayerTraps[i]._prefabJ1 = allTraps[i]._prefabPiegeMister;
                            break;
                        default:
                            break;
                    }
                }
            }
            colorPiegeJ1 = GameManager.Instance.PlayerColorJ1;
        }
        // Same as above for player 2, writing _prefabJ2.
        if (GameManager.Instance.PlayerColorJ2 != colorPiegeJ2)
        {
            if (GameManager.Instance.PlayerColorJ2 != ColorPlayer.PasChoisi)
            {
                for (int i = 0; i < nbTrap; i++)
                {
                    switch (GameManager.Instance.PlayerColorJ2)
                    {
                        case ColorPlayer.Jaune:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeJaune;
                            break;
                        case ColorPlayer.Bleu:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeBleu;
                            break;
                        case ColorPlayer.Vert:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeVert;
                            break;
                        case ColorPlayer.Girly:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeGirly;
                            break;
                        case ColorPlayer.Iron:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeIron;
                            break;
                        case ColorPlayer.Mister:
                            allPlayerTraps[i]._prefabJ2 = allTraps[i]._prefabPiegeMister;
                            break;
                        default:
                            break;
                    }
                }
            }
            colorPiegeJ2 = GameManager.Instance.PlayerColorJ2;
        }
	}

    /// <summary>
    /// Example: TRAP.ACID gives acidCost, 300 unless the inspector changed it; TRAP.NONE and any
    /// unlisted value cost 0.
    /// </summary>
    public int NecessaryGold(TRAP _typeTrap)
    {
        switch (_typeTrap)
        {
        case TRAP.BARRICADE:
                return barricadeCost;
        case TRAP.TURRET:
                return turretCost;
        case TRAP.ACID:
            return acidCost;
        case TRAP.WALLDAMAGE:
            return walldamageCost;
        case TRAP.ELECTRICK:
            return electrickCost;
        case TRAP.WALL_TURRET:
            return wallTurretCost;
        case TRAP.FLAME:
            return flameCost;
        case TRAP.NONE:
                return 0;
        default:
            return 0;
        }
    }

    /// <summary>
    /// Checks run in a fixed order and the first match wins, so an object holding both a Flame and
    /// a Turret reports FLAME. GetComponentInChildren also looks at the object itself and, by
    /// default, skips inactive children; with no match the result stays NONE.
    /// </summary>
    public TRAP TypeTrap(GameObject _trap)
    {
        TRAP trap = TRAP.NONE;
        if (_trap.transform.GetComponentInChildren<Flame>())
        {
            trap = TRAP.FLAME;
        }
        else if (_trap.transform.GetComponentInChildren<Turret>())
        {
            trap = TRAP.TURRET;
        }
        else if (_trap.transform.GetComponentInChildren<WallTurret>())
        {
            trap = TRAP.WALL_TURRET;
        }
        else if (_trap.transform.GetComponentInChildren<DestroyableTrap>())
        {
            trap = TRAP.BARRICADE;
        }
        else if (_trap.transform.GetComponentInChildren<Acid>())
        {
            trap = TRAP.ACID;
        }
        else if (_trap.transform.GetComponentInChildren<WallDamage>())
        {
            trap = TRAP.WALLDAMAGE;
        }
        else if (_trap.transform.GetComponentInChildren<ElectrickTrap>())
        {
            trap = TRAP.ELECTRICK;
        }
        return trap;
    }
}
