/*
 * Drives one player's trap building: each unpaused frame it looks through that player's camera for
 * an owned trap to sell or repair. It also runs a placement mode in which a ghost copy of the
 * selected trap follows the aim point, snapped to a 3-unit grid. Update calls GetInput before
 * ModePlacementTrap, which moves the ghost via PositionTrap and RotationTrap; these depend on
 * GetHitPoint setting CanPlaceTrap and typeWall, and UpdateCanPlaceTrap may then clear
 * CanPlaceTrap. A placement press therefore uses the previous frame's position and verdict. Gold
 * held in GameManager is spent or refunded, and TutoManager's phase gates most actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Player identity comes from the sibling PlayerConfig. Its Player value picks the camera, the
    /// UI widgets and the row used in GameManager's per-player arrays.
    /// </summary>
    PlayerConfig config;
    /// <summary>
    /// Every hit of the last 100-unit camera ray cast by GetHitPoint; only that method reads it.
    /// </summary>
    RaycastHit[] hitPoint;
    /// <summary>
    /// Placement verdict. GetHitPoint sets it true on a buildable surface and false on a
    /// Wall_NoConstructible hit, and UpdateCanPlaceTrap can only clear it. GetInput and the
    /// crosshair read it on the following frame.
    /// </summary>
    bool canPlaceTrap;
    /// <summary>
    /// Written on each ModePlacementTrap call once a ghost exists, by comparing the selected trap's
    /// price with the player's gold; exposed through HasEnoughGold.
    /// </summary>
    bool hasEnoughGold;
    /// <summary>
    /// Empty scene object created in Awake that parents both the ghost and every trap this
    /// controller places.
    /// </summary>
    GameObject parentTrap;
    /// <summary>
    /// Whether placement mode is on. GetInput toggles and clears it, it is cleared after a tutorial
    /// placement, and it is sent to the animator every unpaused frame.
    /// </summary>
    bool modePlacementTrap;
    /// <summary>
    /// True while a ghost exists. When false, Trap_modePlacement holds this player's own GameObject
    /// as a non-null placeholder; code that destroys the ghost resets the field to that placeholder
    /// and clears this flag together.
    /// </summary>
    bool instantiateTrap_modePlacement;
    /// <summary>
    /// The ghost instance shown during placement mode. Its transform is also the position and
    /// rotation handed to PlacementTrap when the real trap is built.
    /// </summary>
    GameObject trap_modePlacement;
    /// <summary>
    /// Yaw chosen by the player for ground traps, changed in 90-degree steps and reset to identity
    /// whenever the selected slot changes.
    /// </summary>
    Quaternion rotTrap_modePlacement = Quaternion.identity;
    /// <summary>
    /// Which of the four tagged wall kinds (WallD, WallG, WallF, WallB) the aim ray last hit. It
    /// decides the wall-side offset, the rotation, the probe ray and the smoke direction.
    /// </summary>
    enum TYPE_WALL { WALL_D, WALL_G, WALL_F, WALL_B}
    TYPE_WALL lastWallForWallTurret;
    /// <summary>
    /// Set when the player picks another slot; Update then destroys the ghost and builds one of the
    /// new type in the same frame.
    /// </summary>
    private bool changeTrapJ1ModePlacement;
    private bool changeTrapJ2ModePlacement;

    /// <summary>
    /// Crosshair images whose sprite switches between viseur (placement possible) and cancel
    /// (blocked or too expensive).
    /// </summary>
    Image j1Viseur;
    Image j2Viseur;
    Sprite cancel;
    Sprite viseur;

    /// <summary>
    /// Maximum camera-to-surface distance, in world units, for GetHitPoint to accept a hit; the ray
    /// itself reaches 100.
    /// </summary>
    float porteePlacementPiege = 18.0f;
    [SerializeField]
    ParticleSystem smokePlacementPiege;

    /// <summary>
    /// Found among the children in Start; receives the placement-mode flag every unpaused frame.
    /// </summary>
    PlayerStandardAnim anim;

    /// <summary>
    /// Cooldowns for axis-based slot cycling. Each is set to 0.15 s after a step and decremented
    /// every unpaused frame, so a held stick moves one slot per 0.15 s.
    /// </summary>
    private float timerInputJ1;
    private float timerInputJ2;
    /// <summary>
    /// Sell and repair prompt texts and their input icons; Update shows or hides their GameObjects
    /// each frame.
    /// </summary>
    private Text j1Sell;
    private Text j2Sell;
    private Text j1Fixed;
    private Text j2Fixed;
    private UIGold uiGold;
    private Image j1ImageInputSell;
    private Image j2ImageInputSell;
    private Image j1ImageInputFixed;
    private Image j2ImageInputFixed;
    /// <summary>
    /// Cooldown for the axis-based place input. It is set to 0.2 s after each attempt that passes
    /// the mode and CanPlaceTrap check, and counted down in Update. Because it starts at 0.2, the
    /// trigger cannot place during the first 0.2 s.
    /// </summary>
    private float delay = .2f;
    /// <summary>
    /// Last wall kind hit by GetHitPoint. It keeps its old value when the hit is non-constructible
    /// or not a wall, and starts as WALL_D, the enum's default.
    /// </summary>
    TYPE_WALL typeWall;

    /// <summary>
    /// Public access to the placement-mode flag; writing it does not create or destroy the ghost.
    /// </summary>
    public bool GetModePlacementTrap
    {
        get { return modePlacementTrap; }
        set { modePlacementTrap = value; }
    }
    public bool CanPlaceTrap
    {
        get { return canPlaceTrap; }
        set { canPlaceTrap = value; }
    }
    /// <summary>
    /// Public access to the ghost field; writing it does not update instantiateTrap_modePlacement.
    /// </summary>
    public GameObject Trap_modePlacement
    {
        get { return trap_modePlacement; }
        set { trap_modePlacement = value; }
    }
    public bool HasEnoughGold
    {
        get { return hasEnoughGold; }
        set { hasEnoughGold = value; }
    }

    private void Awake()
    {
        // Placeholder so Trap_modePlacement is non-null before any ghost exists; GetInput passes
        // it to TypeTrap every frame.
        Trap_modePlacement = this.gameObject;
        config = GetComponent<PlayerConfig>();
        // Each controller makes its own "Traps" container, so with two players there are two such
        // objects.
        parentTrap = new GameObject("Traps");
    }

    // Use this for initialization
    void Start()
    {
        // Widgets are found by scene name, so these objects must exist and be active when Start
        // runs, since GameObject.Find skips inactive objects.
        this.uiGold = FindObjectOfType<UIGold>();
        if (config.Player == Player.Player1)
        {
            j1Sell = GameObject.Find("j1Sell").GetComponent<Text>();
            j1Fixed = GameObject.Find("j1Fixed").GetComponent<Text>();
            j1ImageInputSell = GameObject.Find("ImageSellInputP1").GetComponent<Image>();
            j1ImageInputFixed = GameObject.Find("ImageFixedInputP1").GetComponent<Image>();
            j1Viseur = GameObject.Find("j1Viseur").GetComponent<Image>();
        }
        // Player 2's widgets are looked up only outside solo mode; ModePlacementTrap fetches the
        // crosshair again if it is still null.
        if (!GameManager.Instance.IsSolo && config.Player == Player.Player2)
        {
            j2Sell = GameObject.Find("j2Sell").GetComponent<Text>();
            j2Fixed = GameObject.Find("j2Fixed").GetComponent<Text>();
            j2ImageInputSell = GameObject.Find("ImageSellInputP2").GetComponent<Image>();
            j2ImageInputFixed = GameObject.Find("ImageFixedInputP2").GetComponent<Image>();
            j2Viseur = GameObject.Find("j2Viseur").GetComponent<Image>();
        }
        // Sprites loaded by name from a Resources folder.
        viseur = Resources.Load<Sprite>("Viseur");
        cancel = Resources.Load<Sprite>("Cancel");
        // Without a PlayerStandardAnim child, only an error is logged and anim stays null.
        if (GetComponentInChildren<PlayerStandardAnim>())
        {
            anim = GetComponentInChildren<PlayerStandardAnim>();
        }
        else
        {
            Debug.LogError("Il manque un composant animator au personnage !");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pausing freezes everything here, including the cooldown timers.
        if (!GameManager.Instance.InPause)
        {
            // delay stops decreasing once it drops below zero, so it sits just under zero until
            // the next placement attempt resets it.
            if (delay >= .0f) { delay -= Time.deltaTime; }
            if (config.Player == Player.Player1)
            {
                // GetTrap returns null outside the permitted tutorial phases, which hides both
                // prompts through the else branch.
                GameObject trap = GetTrap();
                // Prompts appear only outside placement mode, and only for a trap whose TrapPlayer
                // config belongs to this player; PlacementTrap gives every placed trap one.
                if (trap != null && GetModePlacementTrap == false && (trap.GetComponentInChildren<TrapPlayer>().Config.Player) == config.Player)
                {
                    if (trap.GetComponentInChildren<TrapPlayer>().Config.Player == config.Player)
                    {
                        j1Sell.gameObject.SetActive(true);
                        j1ImageInputSell.gameObject.SetActive(true);
                        // Shows the same amount SellTrap would pay; for example, a damaged
                        // 100-gold trap shows 50.
                        j1Sell.text = LanguageSO.GetText("UI_Sell") + SellRefund(trap) + "B";
                    }
                    // Repair is offered only for damaged traps that have a DestroyableTrap. The
                    // shown cost is half the price using integer division, so 75 shows 37.
                    if (trap.GetComponentInChildren<DestroyableTrap>() != null && !TrapFullLife(trap))
                    {
                        j1Fixed.gameObject.SetActive(true);
                        j1ImageInputFixed.gameObject.SetActive(true);
                        j1Fixed.text = LanguageSO.GetText("UI_Repair") + TrapManager.Instance.NecessaryGold(TrapManager.Instance.TypeTrap(trap)) / 2 + "B";
                    }
                    else
                    {
                        j1Fixed.gameObject.SetActive(false);
                        j1ImageInputFixed.gameObject.SetActive(false);
                    }
                    // With a TutoManager present, selling is allowed only while the tutorial runs
                    // and is in the selling or WAVE2 phase. With none, selling is allowed.
                    if (TutoManager.Instance == null ||
                        TutoManager.Instance.InTuto && (TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.VENTE_PIEGE ||
                                                        TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2))
                    {
                        // Either a pad button or a keyboard key triggers the sale; the owner check
                        // repeats the one above.
                        if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SellTrap, config.Player)
                        || InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.SellTrap, config.Player))
                        {
                            if (trap.GetComponentInChildren<TrapPlayer>().Config.Player == config.Player)
                            {
                                SellTrap(trap);
                            }
                        }
                    }

                    // Same gating as selling, using the repair phase instead.
                    if (TutoManager.Instance == null ||
                        TutoManager.Instance.InTuto && (TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.REPARATION_PIEGE ||
                                                        TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2))
                    {
                        if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.FixedTrap, config.Player)
                        || InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.FixedTrap, config.Player))
                        {
                            // FixedTrap rechecks that the trap is repairable and affordable before
                            // charging.
                            FixedTrap(trap);
                        }
                    }
                }
                else
                {
                    j1Sell.gameObject.SetActive(false);
                    j1Fixed.gameObject.SetActive(false);
                    j1ImageInputSell.gameObject.SetActive(false);
                    j1ImageInputFixed.gameObject.SetActive(false);
                }

                // Placement logic runs only when the selected slot holds a trap. An empty slot
                // leaves any existing ghost untouched, and because GetInput is not called, the
                // mode cannot be toggled then either.
                if (GameManager.Instance.TrapsPlayers[0, GameManager.Instance.NbSelectedTrap[0]] != TRAP.NONE)
                {
                    // Input is read before the ghost is moved, so a placement press this frame
                    // uses the ghost transform and CanPlaceTrap computed last frame.
                    GetInput();
                    if (GetModePlacementTrap)
                    {
                        // The first call creates the ghost; later calls move it and refresh the
                        // crosshair.
                        ModePlacementTrap(GameManager.Instance.TrapsPlayers[0, GameManager.Instance.NbSelectedTrap[0]]);
                        // Because ModePlacementTrap has just run, a pending slot change is
                        // consumed on the first frame a ghost exists. The old ghost is destroyed
                        // and one of the newly selected type is built at once.
                        if (changeTrapJ1ModePlacement && instantiateTrap_modePlacement == true)
                        {
                            instantiateTrap_modePlacement = false;
                            Destroy(Trap_modePlacement);
                            Trap_modePlacement = this.gameObject;
                            ModePlacementTrap(GameManager.Instance.TrapsPlayers[0, GameManager.Instance.NbSelectedTrap[0]]);
                            changeTrapJ1ModePlacement = false;
                        }
                    }
                    // Runs after the ghost was moved, so its verdict applies to the new position
                    // and is read by next frame's GetInput and crosshair update.
                    if (instantiateTrap_modePlacement == true)
                    {
                        UpdateCanPlaceTrap();
                    }
                }
            }
            else if (config.Player == Player.Player2)
            {
                // Player 2 mirror of the branch above, with three differences: selling and repair
                // are not gated by the tutorial, only pad buttons trigger them, and selling takes
                // precedence over repair within one frame.
                GameObject trap = GetTrap();
                if (trap != null && GetModePlacementTrap == false && trap.GetComponentInChildren<TrapPlayer>().Config.Player == config.Player)
                {
                    j2Sell.gameObject.SetActive(true);
                    j2ImageInputSell.gameObject.SetActive(true);
                    // Same refund as SellTrap; only the suffix differs from player 1's prompt.
                    j2Sell.text = LanguageSO.GetText("UI_Sell") + SellRefund(trap) + "G";
                    if (trap.GetComponentInChildren<DestroyableTrap>() != null && !TrapFullLife(trap))
                    {
                        j2Fixed.gameObject.SetActive(true);
                        j2ImageInputFixed.gameObject.SetActive(true);
                        j2Fixed.text = LanguageSO.GetText("UI_Repair") + TrapManager.Instance.NecessaryGold(TrapManager.Instance.TypeTrap(trap)) / 2 + "G";
                    }
                    else
                    {
                        j2Fixed.gameObject.SetActive(false);
                        j2ImageInputFixed.gameObject.SetActive(false);
                    }

                    if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.SellTrap, config.Player) && trap.GetComponentInChildren<TrapPlayer>().Config.Player == config.Player)
                    {
                        SellTrap(trap);
                    }
                    else if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.FixedTrap, config.Player))
                    {
                        FixedTrap(trap);
                    }
                }
                else
                {
                    j2Sell.gameObject.SetActive(false);
                    j2Fixed.gameObject.SetActive(false);
                    j2ImageInputSell.gameObject.SetActive(false);
                    j2ImageInputFixed.gameObject.SetActive(false);
                }

                // Row 1 of TrapsPlayers and NbSelectedTrap holds player 2's slots, as row 0 does
                // for player 1 above.
                if (GameManager.Instance.TrapsPlayers[1, GameManager.Instance.NbSelectedTrap[1]] != TRAP.NONE)
                {
                    GetInput();
                    if (GetModePlacementTrap)
                    {
                        ModePlacementTrap(GameManager.Instance.TrapsPlayers[1, GameManager.Instance.NbSelectedTrap[1]]);
                        if (changeTrapJ2ModePlacement && instantiateTrap_modePlacement == true)
                        {
                            instantiateTrap_modePlacement = false;
                            Destroy(Trap_modePlacement);
                            Trap_modePlacement = this.gameObject;
                            ModePlacementTrap(GameManager.Instance.TrapsPlayers[1, GameManager.Instance.NbSelectedTrap[1]]);
                            changeTrapJ2ModePlacement = false;
                        }
                    }
                    if (instantiateTrap_modePlacement == true)
                    {
                        UpdateCanPlaceTrap();
                    }
                }
            }
            // The animator mirrors placement mode every unpaused frame.
            anim.PlacementTrap(GetModePlacementTrap);

            // Timers keep decreasing past zero; GetInput tests only their sign.
            timerInputJ1 -= Time.deltaTime;
            timerInputJ2 -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Ici, on gère les inputs pour le placement des pièges
    /// </summary>
    private void GetInput()
    {
        // The ghost's current type; WALL_TURRET ghosts ignore the rotate inputs. While no ghost
        // exists, this asks TypeTrap about the player's own object.
        TRAP trap = TrapManager.Instance.TypeTrap(trap_modePlacement);
        if (trap != TRAP.WALL_TURRET)
        {
            // Key and pad rotations are tested separately, so a key press and a right-button press
            // in the same frame turn the ghost 180 degrees.
            if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.TurnRightTrap, config.Player) == true)
            {
                // Only yaw changes. eulerAngles reports values from 0 to 360, so 270 + 90 becomes
                // 360, which is equivalent to 0.
                rotTrap_modePlacement = Quaternion.Euler(new Vector3(rotTrap_modePlacement.eulerAngles.x, rotTrap_modePlacement.eulerAngles.y + 90, rotTrap_modePlacement.eulerAngles.z));
            }
            // The right button wins over the left if both are pressed in one frame.
            if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.TurnRightTrap, config.Player) == true)
            {
                rotTrap_modePlacement = Quaternion.Euler(new Vector3(rotTrap_modePlacement.eulerAngles.x, rotTrap_modePlacement.eulerAngles.y + 90, rotTrap_modePlacement.eulerAngles.z));
            }
            else if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.TurnLeftTrap, config.Player) == true)
            {
                rotTrap_modePlacement = Quaternion.Euler(new Vector3(rotTrap_modePlacement.eulerAngles.x, rotTrap_modePlacement.eulerAngles.y - 90, rotTrap_modePlacement.eulerAngles.z));
            }
        }

        // Cancel, toggle and place are allowed outside a tutorial, or during its three placement
        // phases and WAVE2.
        if (TutoManager.Instance == null ||
            TutoManager.Instance.InTuto && (TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.PLACEMENT_PIEGE_SOL ||
                                            TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.PLACEMENT_PIEGE_MUR ||
                                            TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.PLACEMENT_PIEGE_PLAFOND ||
                                            TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2))
        {
            //Si on appuie sur la touche d'annulation du mode placement des pièges, on annule
            if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.CancelModePlacementTrap, config.Player)
           || InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.CancelModePlacementTrap, config.Player))
            {
                // Cancel turns placement mode off. Any ghost is destroyed, the placeholder
                // restored and the crosshair reset.
                if (config.Player == Player.Player1)
                {
                    GetModePlacementTrap = false;
                    if (instantiateTrap_modePlacement == true)
                    {
                        SoundManagerV2.PlaySound("ModeArme");
                        instantiateTrap_modePlacement = false;
                        Destroy(Trap_modePlacement);
                        Trap_modePlacement = this.gameObject;
                        j1Viseur.sprite = viseur;
                    }
                }
                else if (config.Player == Player.Player2)
                {
                    GetModePlacementTrap = false;
                    if (instantiateTrap_modePlacement == true)
                    {
                        SoundManagerV2.PlaySound("ModeArme");
                        instantiateTrap_modePlacement = false;
                        Destroy(Trap_modePlacement);
                        Trap_modePlacement = this.gameObject;
                        j2Viseur.sprite = viseur;
                    }
                }
            }

            //Si on appuie sur la touche du mode placement des pièges, on change l'état
            if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.ModePlacementTrap, config.Player)
           || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.ModePlacementTrap, config.Player))
            {
                if (config.Player == Player.Player1)
                {
                    // Toggle flips the mode. If a ghost exists it is removed and the weapon sound
                    // plays; otherwise the construction sound plays, and the next Update builds a
                    // ghost when the mode is on.
                    GetModePlacementTrap = !GetModePlacementTrap;
                    //On supprime le mode placement
                    if (instantiateTrap_modePlacement == true)
                    {
                        SoundManagerV2.PlaySound("ModeArme");
                        instantiateTrap_modePlacement = false;
                        Destroy(Trap_modePlacement);
                        Trap_modePlacement = this.gameObject;
                        j1Viseur.sprite = viseur;
                    }
                    else
                    {
                        SoundManagerV2.PlaySound("ModeConstruction");
                    }
                }
                else if (config.Player == Player.Player2)
                {
                    GetModePlacementTrap = !GetModePlacementTrap;
                    //On supprime le mode placement
                    if (instantiateTrap_modePlacement == true)
                    {
                        SoundManagerV2.PlaySound("ModeArme");
                        instantiateTrap_modePlacement = false;
                        Destroy(Trap_modePlacement);
                        Trap_modePlacement = this.gameObject;
                        j2Viseur.sprite = viseur;
                    }
                    else
                    {
                        SoundManagerV2.PlaySound("ModeConstruction");
                    }
                }
            }
            //Si on appuie sur la touche d'instantiation des pièges, on créer le piège
            else if ((InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.PlacementTrap, config.Player)) ||
                    (InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.PlacementTrap, config.Player) == -1 && delay <= .0f))
            {
                // CanPlaceTrap here is last frame's verdict from GetHitPoint and
                // UpdateCanPlaceTrap.
                if (GetModePlacementTrap == true && CanPlaceTrap == true)
                {
                    // Holding the trigger therefore retries every 0.2 s.
                    delay = .2f;
                    TRAP trapPose = TRAP.NONE;
                    // Compares the selected slot's cost with the player's gold. At price 100, 120
                    // gold passes and leaves 20; with 90 gold, the insufficient-gold message is
                    // shown instead.
                    if (TrapManager.Instance.NecessaryGold(GameManager.Instance.TrapsPlayers[(int)config.Player, GameManager.Instance.NbSelectedTrap[(int)config.Player]]) <=
                        GameManager.Instance.GoldPlayers[(int)config.Player])

                    {
                        trapPose = GameManager.Instance.TrapsPlayers[(int)config.Player, GameManager.Instance.NbSelectedTrap[(int)config.Player]];
                        GameManager.Instance.SetGoldPlayers((int)config.Player, GameManager.Instance.GoldPlayers[(int)config.Player]
                        - TrapManager.Instance.NecessaryGold(GameManager.Instance.TrapsPlayers[(int)config.Player, GameManager.Instance.NbSelectedTrap[(int)config.Player]]));

                        // Achievement totals count every gold spend, then AchievGolds re-evaluates
                        // them.
                        AchievementsManager.Instance.GoldSpent += TrapManager.Instance.NecessaryGold(trapPose);
                        AchievementsManager.Instance.AchievGolds();
                        SoundManagerV2.PlaySound("TrapPose");
                        // The real trap copies the ghost's position and rotation, so it lands
                        // exactly where the preview stood.
                        PlacementTrap(trapPose, trap_modePlacement.transform.position, trap_modePlacement.transform.rotation);
                    }
                    else
                    {
                        uiGold.ActiveMsgInsuffisant(config.Player);
                    }
                }
            }
        }

        //Si on appuie sur les touches pour changer de type de pièges
        if (TutoManager.Instance == null ||
            TutoManager.Instance.InTuto && TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2)
        {
            // Keys Trap1 to Trap4 select slots 0 to 3 directly. The rotation resets, and the
            // change flag makes Update rebuild the ghost.
            if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Trap1, config.Player))
            {
                rotTrap_modePlacement = Quaternion.identity;
                if (config.Player == Player.Player1)
                {
                    GameManager.Instance.NbSelectedTrap[0] = 0;
                    changeTrapJ1ModePlacement = true;
                }
                if (config.Player == Player.Player2)
                {
                    GameManager.Instance.NbSelectedTrap[1] = 0;
                    changeTrapJ2ModePlacement = true;
                }
            }
            else if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Trap2, config.Player))
            {
                rotTrap_modePlacement = Quaternion.identity;
                if (config.Player == Player.Player1)
                {
                    GameManager.Instance.NbSelectedTrap[0] = 1;
                    changeTrapJ1ModePlacement = true;
                }
                if (config.Player == Player.Player2)
                {
                    GameManager.Instance.NbSelectedTrap[1] = 1;
                    changeTrapJ2ModePlacement = true;
                }
            }
            else if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Trap3, config.Player))
            {
                rotTrap_modePlacement = Quaternion.identity;
                if (config.Player == Player.Player1)
                {
                    GameManager.Instance.NbSelectedTrap[0] = 2;
                    changeTrapJ1ModePlacement = true;
                }
                if (config.Player == Player.Player2)
                {
                    GameManager.Instance.NbSelectedTrap[1] = 2;
                    changeTrapJ2ModePlacement = true;
                }
            }
            else if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.Trap4, config.Player))
            {
                rotTrap_modePlacement = Quaternion.identity;
                if (config.Player == Player.Player1)
                {
                    GameManager.Instance.NbSelectedTrap[0] = 3;
                    changeTrapJ1ModePlacement = true;
                }
                if (config.Player == Player.Player2)
                {
                    GameManager.Instance.NbSelectedTrap[1] = 3;
                    changeTrapJ2ModePlacement = true;
                }
            }

            #region Axis Trap vers la gauche/droite
            // The axis cycles through the four slots with wrap-around: down from 0 goes to 3, and
            // up from 3 goes to 0. Each accepted step resets the rotation and arms a 0.15 s
            // cooldown.
            float trapInputV_translate = InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, config.Player);
            //Si on appuie sur la touche pour descendre de type de pièges (touche g)
            if (trapInputV_translate < 0)
            {
                if (config.Player == Player.Player1 && timerInputJ1 < 0)
                {
                    rotTrap_modePlacement = Quaternion.identity;
                    if (GameManager.Instance.NbSelectedTrap[0] > 0)
                    {
                        GameManager.Instance.NbSelectedTrap[0]--;
                        changeTrapJ1ModePlacement = true;
                        timerInputJ1 = 0.15f;
                    }
                    else
                    {
                        GameManager.Instance.NbSelectedTrap[0] = 3;
                        changeTrapJ1ModePlacement = true;
                        timerInputJ1 = 0.15f;
                    }
                }

                if (config.Player == Player.Player2 && timerInputJ2 < 0)
                {
                    rotTrap_modePlacement = Quaternion.identity;
                    if (GameManager.Instance.NbSelectedTrap[1] > 0)
                    {
                        GameManager.Instance.NbSelectedTrap[1]--;
                        changeTrapJ2ModePlacement = true;
                        timerInputJ2 = 0.15f;
                    }
                    else
                    {
                        GameManager.Instance.NbSelectedTrap[1] = 3;
                        changeTrapJ2ModePlacement = true;
                        timerInputJ2 = 0.15f;
                    }
                }
            }
            //Si on appuie sur la touche pour monter de type de pièges (touche b)
            else if (trapInputV_translate > 0)
            {
                if (config.Player == Player.Player1 && timerInputJ1 < 0)
                {
                    rotTrap_modePlacement = Quaternion.identity;
                    if (GameManager.Instance.NbSelectedTrap[0] < 3)
                    {
                        GameManager.Instance.NbSelectedTrap[0]++;
                        changeTrapJ1ModePlacement = true;
                        timerInputJ1 = 0.15f;
                    }
                    else
                    {
                        GameManager.Instance.NbSelectedTrap[0] = 0;
                        changeTrapJ1ModePlacement = true;
                        timerInputJ1 = 0.15f;
                    }
                }

                if (config.Player == Player.Player2 && timerInputJ2 < 0)
                {
                    rotTrap_modePlacement = Quaternion.identity;
                    if (GameManager.Instance.NbSelectedTrap[1] < 3)
                    {
                        GameManager.Instance.NbSelectedTrap[1]++;
                        changeTrapJ2ModePlacement = true;
                        timerInputJ2 = 0.15f;
                    }
                    else
                    {
                        GameManager.Instance.NbSelectedTrap[1] = 0;
                        changeTrapJ2ModePlacement = true;
                        timerInputJ2 = 0.15f;
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Retourne le piège regardé par le joueur, null sinon
    /// </summary>
    public GameObject GetTrap()
    {
        // Returns null unless there is no tutorial, or the tutorial is in the selling, repair or
        // WAVE2 phase.
        if (TutoManager.Instance == null ||
            TutoManager.Instance.InTuto && (TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.VENTE_PIEGE ||
                                            TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.REPARATION_PIEGE ||
                                            TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2))
        {
                Camera cameraPlayer = null; //Les raycast sont lancé en fonction de la caméra du joueur

                if (config.Player == Player.Player2)
                {
                    // The camera is looked up by scene name on every call, which Update makes
                    // every frame.
                    cameraPlayer = GameObject.Find("CamPlayer2").GetComponent<Camera>();
                }
                else
                {
                    cameraPlayer = GameObject.Find("CamPlayer1").GetComponent<Camera>();
                }
                RaycastHit hit;
                // A 15-unit ray limited to the Trap layer. The returned object is the parent of
                // the hit collider's transform, so that collider must sit directly under the
                // trap's root, whose children carry TrapPlayer and DestroyableTrap.
                if (Physics.Raycast(cameraPlayer.transform.position, cameraPlayer.transform.forward, out hit, 15.0f, LayerMask.GetMask("Trap")))
                {
                    if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Trap"))
                    {
                        return hit.transform.parent.gameObject;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Calcul et return la rotation que peut avoir le piège _typeTrap qu'on vient créer en fonction du type des plans colliders
    /// </summary>
    /// <param name="_typeTrap"></param>
    /// <returns></returns>
    private Quaternion GetRotationPlane(TRAP _typeTrap)
    {
        //On get l'enum du type d'emplacement pour éviter de faire plusieurs fois des boucles for
        SPOT_TRAP spotTrap = SPOT_TRAP.GROUND;
        // If several entries share the type, the last one wins; with no match, the spot stays
        // GROUND.
        for (int x = 0; x < TrapManager.NbTrap; x++)
        {
            if (TrapManager.Instance.AllTraps[x]._type == _typeTrap)
            {
                spotTrap = TrapManager.Instance.AllTraps[x]._spot;
            }
        }

        //On crée un rayon qu'on va utilisé pour récupéré les informations de cllider 
        RaycastHit[] raycast = new RaycastHit[200];

        switch (spotTrap)
        {
            //suivant le type d'emplacement sur les quels on veut mettre des pièges, on lance un rayon vers cette direction 
            //Comme ça, on ne lance plus 3 rayons pour les 3 informations
            case SPOT_TRAP.GROUND:
                //on up pour pas différencier un sol qui est recalé et les pièges peuvent se poser tout les deux puisqu'
                //il ont le tag sol
                //Le sol est à (0,0,0)
                raycast = Physics.RaycastAll(Trap_modePlacement.transform.position + transform.up, Vector3.down, 10);
                break;
            case SPOT_TRAP.WALL:
                // Each wall kind gets a fixed world-axis probe. WallD looks along +z from the
                // ghost, WallG starts one unit toward +z and looks along -z, WallF starts one unit
                // toward -x and looks along +x, and WallB looks along -x.
                switch (typeWall)
                {
                    case TYPE_WALL.WALL_D:
                        raycast = Physics.RaycastAll(Trap_modePlacement.transform.position, Vector3.forward, 10);
                        break;
                    case TYPE_WALL.WALL_G:
                        raycast = Physics.RaycastAll(Trap_modePlacement.transform.position + Vector3.forward, Vector3.back, 10);
                        break;
                    case TYPE_WALL.WALL_F:
                        raycast = Physics.RaycastAll(Trap_modePlacement.transform.position + Vector3.left, Vector3.right, 10);
                        break;
                    case TYPE_WALL.WALL_B:
                        raycast = Physics.RaycastAll(Trap_modePlacement.transform.position, Vector3.left, 10);
                        break;
                }
                break;
            case SPOT_TRAP.CEILING:
                // Ceilings are probed straight up for 100 units.
                raycast = Physics.RaycastAll(Trap_modePlacement.transform.position, Vector3.up, 100);
                break;
        }
        // RaycastAll returns hits in no particular order, so the rotation comes from the first
        // matching hit in the array, not necessarily the nearest. Constructible and
        // non-constructible tags both count.
        for (int i = 0; i < raycast.Length; i++)
        {
            switch (spotTrap)
            {
                case SPOT_TRAP.GROUND:
                    if (raycast[i].collider.tag == "Ground" || raycast[i].collider.tag == "Ground_NoConstructible")
                    {
                        return raycast[i].transform.gameObject.transform.rotation;
                    }
                    break;
                case SPOT_TRAP.WALL:
                    if (raycast[i].collider.CompareTag("WallD") || raycast[i].collider.CompareTag("WallG") ||
                    raycast[i].collider.CompareTag("WallF") || raycast[i].collider.CompareTag("WallB") || raycast[i].collider.CompareTag("Wall_NoConstructible"))
                    {
                        return raycast[i].transform.gameObject.transform.rotation;
                    }
                    break;
                case SPOT_TRAP.CEILING:
                    if (raycast[i].collider.tag == "Ceiling" || raycast[i].collider.tag == "Ceiling_NoConstructible")
                    {
                        return raycast[i].transform.gameObject.transform.rotation;
                    }
                    break;
            }
        }
        // Identity when no surface of the right kind was found.
        return Quaternion.identity;
    }

    /// <summary>
    /// On utilise le raycast pour savoir quel est le point d'intersection
    /// Le raycast marche avec la camera du joueur qui appuie sur la touche
    /// </summary>
    /// <param name="_typeTrap"></param>
    /// <returns></returns>
    private Vector3 GetHitPoint(TRAP _typeTrap)
    {
        Camera cameraPlayer = null; //Les raycast sont lancé en fonction de la caméra du joueur

        if (config.Player == Player.Player2)
        {
            cameraPlayer = GameObject.Find("CamPlayer2").GetComponent<Camera>();
        }
        else
        {
            cameraPlayer = GameObject.Find("CamPlayer1").GetComponent<Camera>();
        }
        // Hits every collider along 100 units from the camera, so surfaces behind the first one
        // are also candidates.
        hitPoint = Physics.RaycastAll(cameraPlayer.transform.position, cameraPlayer.transform.forward, 100);

        //On get l'enum du type d'emplacement pour éviter de faire plusieurs fois des boucles for
        SPOT_TRAP spotTrap = SPOT_TRAP.GROUND;
        for (int x = 0; x < TrapManager.NbTrap; x++)
        {
            if (TrapManager.Instance.AllTraps[x]._type == _typeTrap)
            {
                spotTrap = TrapManager.Instance.AllTraps[x]._spot;
            }
        }

        // The first qualifying hit in array order wins; RaycastAll does not sort by distance.
        for (int i = 0; i < hitPoint.Length; i++)
        {
            switch (spotTrap)
            {
                case SPOT_TRAP.GROUND:
                    // Ground_NoConstructible is not accepted here. Aiming at it falls through to
                    // other hits or the far point, and CanPlaceTrap keeps its value.
                    if (hitPoint[i].collider.tag == "Ground" && hitPoint[i].distance < porteePlacementPiege)
                    {
                        CanPlaceTrap = true;
                        return hitPoint[i].point;
                    }
                    break;
                case SPOT_TRAP.WALL:
                    // Walls within range are accepted even when non-constructible, so the ghost
                    // still follows the aim. In that case CanPlaceTrap becomes false and typeWall
                    // keeps its previous value.
                    if (hitPoint[i].collider.tag == "WallD" || hitPoint[i].collider.tag == "WallG" ||
                    hitPoint[i].collider.tag == "WallF" || hitPoint[i].collider.tag == "WallB" || hitPoint[i].collider.tag == "Wall_NoConstructible")
                    {
                        if (hitPoint[i].distance < porteePlacementPiege)
                        {
                            if (hitPoint[i].collider.tag == "WallD" || hitPoint[i].collider.tag == "WallG" ||
                                hitPoint[i].collider.tag == "WallF" || hitPoint[i].collider.tag == "WallB")
                            {
                                switch (hitPoint[i].collider.tag)
                                {
                                    case "WallD":
                                        CanPlaceTrap = true;
                                        typeWall = TYPE_WALL.WALL_D;
                                        break;
                                    case "WallG":
                                        CanPlaceTrap = true;
                                        typeWall = TYPE_WALL.WALL_G;
                                        break;
                                    case "WallF":
                                        CanPlaceTrap = true;
                                        typeWall = TYPE_WALL.WALL_F;
                                        break;
                                    case "WallB":
                                        CanPlaceTrap = true;
                                        typeWall = TYPE_WALL.WALL_B;
                                        break;
                                }
                            }
                            else if (hitPoint[i].collider.tag == "Wall_NoConstructible")
                            {
                                CanPlaceTrap = false;
                            }
                            return hitPoint[i].point;
                        }
                    }
                    break;
                case SPOT_TRAP.CEILING:
                    // Ceilings follow the ground rule: only "Ceiling" within range counts.
                    if (hitPoint[i].collider.tag == "Ceiling" && hitPoint[i].distance < porteePlacementPiege)
                    {
                        CanPlaceTrap = true;
                        return hitPoint[i].point;
                    }
                    break;
            }
        }
        // Far-away point returned when nothing qualifies. CanPlaceTrap is not touched here, but
        // once the ghost moves there, UpdateCanPlaceTrap clears it if its 35-unit downward ray
        // hits nothing.
        return new Vector3(10000, 10000, 10000);
    }

    /// <summary>
    /// On utilise le point d'intersection du raycast pour savoir quel case composé de "Ground" est visé
    /// Le raycast marche avec la camera du joueur qui appuie sur la touche
    /// </summary>
    /// <param name="_typeTrap"></param>
    /// <returns></returns>
    private Vector3 PositionTrap(TRAP _typeTrap)
    {
        // Calling this also refreshes CanPlaceTrap and typeWall through GetHitPoint.
        Vector3 hitPoint = GetHitPoint(_typeTrap);
        Vector3 TrapPosition = Vector3.zero;
        // The loop has no break, so the last entry of the matching type decides the position; if
        // none matches, the result is Vector3.zero.
        for (int x = 0; x < TrapManager.NbTrap; x++)
        {
            if (TrapManager.Instance.AllTraps[x]._type == _typeTrap)
            {
                if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.GROUND)
                {
                    // Half the model's scaled height lifts the trap so it rests on the surface. A
                    // BoxCollider size.y of 2 with localScale.y 0.5 gives an offset of 0.5. Player
                    // 1's prefab is measured for both players.
                    float n = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").GetComponent<BoxCollider>().size.y;
                    float m = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").transform.localScale.y;
                    //on définit la position dans la case grid (3x3x3) la plus proche du point d'intersection du raycast
                    //Pour cela, on ramène x et z sur un multiple de 3, y ne variant pas
                    int x1 = (int)hitPoint.x;
                    int z1 = (int)hitPoint.z;
                    if (x1 % 3 == 0 || Mathf.Abs(x1 % 3) == 1)
                    {
                        x1 /= 3;
                        x1 *= 3;
                    }
                    else if (Mathf.Abs(x1 % 3) == 2)
                    {
                        x1 /= 3;
                        if (hitPoint.x >= 0)
                        {
                            x1++;
                        }
                        else
                        {
                            x1 -= 1;
                        }
                        x1 *= 3;
                    }
                    if (z1 % 3 == 0 || Mathf.Abs(z1 % 3) == 1)
                    {
                        z1 /= 3;
                        z1 *= 3;
                    }
                    else if (Mathf.Abs(z1 % 3) == 2)
                    {
                        z1 /= 3;
                        if (hitPoint.z >= 0)
                        {
                            z1++;
                        }
                        else
                        {
                            z1 -= 1;
                        }
                        z1 *= 3;
                    }
                    // Height is not snapped; only the lift is added to the hit's y.
                    TrapPosition = new Vector3(x1, hitPoint.y + n * m / 2, z1);
                }
                else if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.WALL)
                {
                    // Wall traps are pushed off the wall by half their scaled z depth.
                    float n = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").GetComponent<BoxCollider>().size.z;
                    float m = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").transform.localScale.z;

                    int x1 = (int)hitPoint.x;
                    int y1 = (int)hitPoint.y;
                    int z1 = (int)hitPoint.z;

                    if (x1 % 3 == 0 || Mathf.Abs(x1 % 3) == 1)
                    {
                        x1 /= 3;
                        x1 *= 3;
                    }
                    else if (Mathf.Abs(x1 % 3) == 2)
                    {
                        x1 /= 3;
                        if (hitPoint.x >= 0)
                        {
                            x1++;
                        }
                        else
                        {
                            x1 -= 1;
                        }
                        x1 *= 3;
                    }
                    // Height snaps to a multiple of 3 plus one: 4.6 gives 4 (3 + 1), and 5.2 gives
                    // 7 (6 + 1).
                    if (y1 % 3 == 0 || Mathf.Abs(y1 % 3) == 1)
                    {
                        y1 /= 3;
                        y1 *= 3;
                        y1++;
                    }
                    else if (Mathf.Abs(y1 % 3) == 2)
                    {
                        y1 /= 3;
                        if (y1 >= 0)
                        {
                            y1++;
                        }
                        else
                        {
                            y1 -= 1;
                        }
                        y1 *= 3;
                        y1++;
                    }
                    if (z1 % 3 == 0 || Mathf.Abs(z1 % 3) == 1)
                    {
                        z1 /= 3;
                        z1 *= 3;
                    }
                    else if (Mathf.Abs(z1 % 3) == 2)
                    {
                        z1 /= 3;
                        if (hitPoint.z >= 0)
                        {
                            z1++;
                        }
                        else
                        {
                            z1 -= 1;
                        }
                        z1 *= 3;
                    }
                    // The axis across the wall keeps the raw hit coordinate shifted by the half
                    // depth, while the other two axes stay snapped. WallD adds the offset along z,
                    // WallG subtracts it, WallF subtracts it along x and WallB adds it.
                    switch (typeWall)
                    {
                        case TYPE_WALL.WALL_D:
                            TrapPosition = new Vector3(x1, y1, hitPoint.z + n * m / 2);
                            break;
                        case TYPE_WALL.WALL_G:
                            TrapPosition = new Vector3(x1, y1, hitPoint.z - n * m / 2);
                            break;
                        case TYPE_WALL.WALL_F:
                            TrapPosition = new Vector3(hitPoint.x - n * m / 2, y1, z1);
                            break;
                        case TYPE_WALL.WALL_B:
                            TrapPosition = new Vector3(hitPoint.x + n * m / 2, y1, z1);
                            break;
                    }
                }
                else if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.CEILING)
                {
                    // Ceiling traps hang below the hit point by half their scaled height.
                    float n = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").GetComponent<BoxCollider>().size.y;
                    float m = TrapManager.Instance.AllPlayerTraps[x]._prefabJ1.transform.FindChild("Model").transform.localScale.y;
                    int x1 = (int)hitPoint.x;
                    int z1 = (int)hitPoint.z;
                    if (x1 % 3 == 0 || Mathf.Abs(x1 % 3) == 1)
                    {
                        x1 /= 3;
                        x1 *= 3;
                    }
                    else if (Mathf.Abs(x1 % 3) == 2)
                    {
                        x1 /= 3;
                        if (hitPoint.x >= 0)
                        {
                            x1++;
                        }
                        else
                        {
                            x1 -= 1;
                        }
                        x1 *= 3;
                    }
                    if (z1 % 3 == 0 || Mathf.Abs(z1 % 3) == 1)
                    {
                        z1 /= 3;
                        z1 *= 3;
                    }
                    else if (Mathf.Abs(z1 % 3) == 2)
                    {
                        z1 /= 3;
                        if (hitPoint.z >= 0)
                        {
                            z1++;
                        }
                        else
                        {
                            z1 -= 1;
                        }
                        z1 *= 3;
                    }
                    TrapPosition = new Vector3(x1, hitPoint.y - n * m / 2, z1);
                }
            }
        }
        // Vector3.zero when no AllTraps entry has this type.
        return TrapPosition;
    }

    /// <summary>
    /// Géré mais impossible avec les plans de collider
    /// Calcul de l'rotation de la trap en fonction du type des plans utilisé avec les rayons
    /// </summary>
    /// <param name="_typeTrap"></param>
    /// <returns></returns>
    private Quaternion RotationTrap(TRAP _typeTrap)
    {
        // Evaluated up front, although it is returned only when no AllTraps entry has this type.
        Quaternion hitPointRotation = GetRotationPlane(_typeTrap);
        Quaternion TrapRotation = rotTrap_modePlacement;

        for (int y = 0; y < TrapManager.NbTrap; y++)
        {
            if (TrapManager.Instance.AllTraps[y]._type == _typeTrap)
            {
                // Ground traps use the player-chosen yaw, wall traps get a fixed orientation per
                // wall kind, and ceiling traps get identity. The first matching entry returns.
                if (TrapManager.Instance.AllTraps[y]._spot == SPOT_TRAP.GROUND)
                {
                    //On récupère manuellement les rotations (on peut pas récupérer les rotations avec Vector3.forward ...)
                    return TrapRotation;
                }
                else if (TrapManager.Instance.AllTraps[y]._spot == SPOT_TRAP.WALL)
                {
                    // These fixed angles ignore rotTrap_modePlacement, which is why rotation
                    // inputs have no effect on wall traps.
                    switch (typeWall)
                    {
                        case TYPE_WALL.WALL_D:
                            TrapRotation = Quaternion.Euler(new Vector3(90, 180, 180));
                            break;
                        case TYPE_WALL.WALL_G:
                            TrapRotation = Quaternion.Euler(new Vector3(90, 180, 0));
                            break;
                        case TYPE_WALL.WALL_F:
                            TrapRotation = Quaternion.Euler(new Vector3(90, 0, 90));
                            break;
                        case TYPE_WALL.WALL_B:
                            TrapRotation = Quaternion.Euler(new Vector3(90, 90, 0));
                            break;
                    }
                    return TrapRotation;
                }

                else if (TrapManager.Instance.AllTraps[y]._spot == SPOT_TRAP.CEILING)
                {
                    return Quaternion.identity;
                }

            }
        }
        return hitPointRotation;
    }

    /// <summary>
    /// Can only revoke placement, never grant it. It requires some collider within 35 units below
    /// the ghost, which fails at GetHitPoint's far point, and it refuses when the ghost's
    /// DetectCollision child reports a positive CompteurCollisionInTrigger.
    /// </summary>
    private void UpdateCanPlaceTrap()
    {
        if (Physics.Raycast(Trap_modePlacement.transform.position, Vector3.down, 35))
        {
            if (Trap_modePlacement.transform.FindChild("DetectCollision") != null && CanPlaceTrap == true &&
                Trap_modePlacement.transform.FindChild("DetectCollision").GetComponent<TrapCollision>().CompteurCollisionInTrigger > 0)
            {
                CanPlaceTrap = false;
            }
        }
        else
        {
            CanPlaceTrap = false;
        }
    }

    /// <summary>
    /// Permet  d'update l'instanciation à afficher pour avoir un affichage en mode placement
    /// </summary>
    private void ModePlacementTrap(TRAP _typeTrap)
    {
        // The first call builds the ghost; later calls only refresh the crosshair, the gold state
        // and the transform.
        if (instantiateTrap_modePlacement == false)
        {
            for (int x = 0; x < TrapManager.NbTrap; x++)
            {
                if (TrapManager.Instance.AllTraps[x]._type == _typeTrap)
                {
                    // PositionTrap is evaluated before RotationTrap, because C# evaluates
                    // arguments left to right, so the rotation sees the typeWall this frame's hit
                    // just set.
                    Trap_modePlacement = (GameObject)Instantiate(TrapManager.Instance.AllTraps[x]._prefabModePlacement, PositionTrap(_typeTrap), RotationTrap(_typeTrap), parentTrap.transform);

                    // The ghost is a placement-prefab instance. For the types listed, the gameplay
                    // behaviours are disabled so the preview stays inert; other types keep their
                    // components enabled.
                    switch (_typeTrap)
                    {
                        case TRAP.BARRICADE:
                            //On désactive le trigger et le navmesh obstacle de la barricade en mode placement
                            //puisque le trigger sert à ouvrir la barrière et que le navemeshobstacle empêche les ennemis de passer dans les piquets de la barrière même en godMode
                            Trap_modePlacement.transform.FindChild("Model").GetComponent<BoxCollider>().enabled = false;
                            Trap_modePlacement.transform.FindChild("Model").GetComponent<NavMeshObstacle>().enabled = false;
                            Trap_modePlacement.transform.FindChild("Model").GetComponent<DestroyableTrap>().enabled = false;
                            break;
                        case TRAP.TURRET:
                            //On désactive le scripts de la tourelle pour ne pas attaquer les ennemis le jTouret est posé
                            Trap_modePlacement.transform.FindChild("Model").GetComponent<DestroyableTrap>().enabled = false;
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<Turret>().enabled = false;
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<NavMeshObstacle>().enabled = false;
                            break;
                        case TRAP.ACID:
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<Acid>().enabled = false;
                            break;
                        case TRAP.WALLDAMAGE:
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<WallDamage>().enabled = false;
                            break;
                        case TRAP.ELECTRICK:
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<ElectrickTrap>().enabled = false;
                            break;
                        case TRAP.WALL_TURRET:
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<WallTurret>().enabled = false;
                            break;
                        case TRAP.FLAME:
                            Trap_modePlacement.transform.FindChild("Trigger").GetComponent<Flame>().enabled = false;
                            break;
                    }

                    instantiateTrap_modePlacement = true;
                    // Ends the loop after the first match.
                    x = TrapManager.NbTrap;
                }
            }
            // Tags the ghost with this player's config, the same way placed traps are tagged.
            if (Trap_modePlacement.GetComponentInChildren<TrapPlayer>() == null)
            {
                Trap_modePlacement.transform.FindChild("Model").gameObject.AddComponent<TrapPlayer>();
            }
            Trap_modePlacement.transform.FindChild("Model").GetComponent<TrapPlayer>().Config = config;
        }
        else
        {
            // Crosshair references are fetched lazily, which covers Player 2, whose widget Start
            // skips in solo mode.
            if (j1Viseur == null && config.Player == Player.Player1)
            {
                j1Viseur = GameObject.Find("j1Viseur").GetComponent<Image>();
            }
            else if (j2Viseur == null && config.Player == Player.Player2)
            {
                j2Viseur = GameObject.Find("j2Viseur").GetComponent<Image>();
            }

            // The crosshair reflects CanPlaceTrap as it stood before this call moves the ghost
            // below.
            if (config.Player == Player.Player1)
            {
                if (CanPlaceTrap == true)
                {
                    j1Viseur.sprite = viseur;
                }
                else
                {
                    j1Viseur.sprite = cancel;
                }
            }
            else
            {
                if (CanPlaceTrap == true)
                {
                    j2Viseur.sprite = viseur;
                }
                else
                {
                    j2Viseur.sprite = cancel;
                }
            }

            // Too little gold forces the cancel crosshair even on a valid spot; GetInput
            // separately refuses the placement.
            if (TrapManager.Instance.NecessaryGold(GameManager.Instance.TrapsPlayers[(int)config.Player, GameManager.Instance.NbSelectedTrap[(int)config.Player]]) >
                        GameManager.Instance.GoldPlayers[(int)config.Player])
            {
                HasEnoughGold = false;

                if (config.Player == Player.Player1)
                {
                    j1Viseur.sprite = cancel;
                }
                else
                {
                    j2Viseur.sprite = cancel;
                }
            }
            else
            {
                HasEnoughGold = true;
            }

            // Position is set before rotation, so RotationTrap reads the typeWall just refreshed
            // by GetHitPoint.
            Trap_modePlacement.transform.position = PositionTrap(_typeTrap);
            Trap_modePlacement.transform.rotation = RotationTrap(_typeTrap);
        }
    }

    /// <summary>
    /// Créer une nouvelle trap sur le terrain en fonction du type et de sa position
    /// </summary>
    /// <param name="_typeTrap"></param>
    /// <param name="_position"></param>
    private void PlacementTrap(TRAP _typeTrap, Vector3 _position, Quaternion _rotation)
    {
        // Finds the type's entry, spawns this player's prefab from AllPlayerTraps at the same
        // index, then adds ownership, stats, tutorial flags and smoke. The loop ends after the
        // first match.
        for (int x = 0; x < TrapManager.NbTrap; x++)
        {
            if (TrapManager.Instance.AllTraps[x]._type == _typeTrap)
            {
                //Instanciation du piège
                GameObject trap = (config.Player == Player.Player1) ? (GameObject)Instantiate(TrapManager.Instance.AllPlayerTraps[x]._prefabJ1, _position,
                    _rotation, parentTrap.transform) :
                    (GameObject)Instantiate(TrapManager.Instance.AllPlayerTraps[x]._prefabJ2, _position,
                    _rotation, parentTrap.transform);

                //Ajout d'un rigidbody au collider du _prefab pour détecter s'il touche un autre piège
                trap.transform.FindChild("DetectCollision").gameObject.AddComponent<Rigidbody>();
                trap.transform.FindChild("DetectCollision").GetComponent<Rigidbody>().isKinematic = true;
                trap.transform.FindChild("DetectCollision").GetComponent<Rigidbody>().useGravity = false;
                trap.transform.FindChild("DetectCollision").GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

                // The owner config drives the ownership checks behind the sell and repair prompts
                // in Update.
                if (trap.GetComponentInChildren<TrapPlayer>() == null)
                {
                    trap.transform.FindChild("Model").gameObject.AddComponent<TrapPlayer>();
                }
                trap.transform.FindChild("Model").GetComponent<TrapPlayer>().Config = config;

                // Per-player placement counters for statistics.
                if (config.Player == Player.Player1)
                {
                    StatManager.Instance.IncrementPiegeJ1();
                }
                if (config.Player == Player.Player2)
                {
                    StatManager.Instance.IncrementPiegeJ2();
                }                

                //Tutorial
                if (TutoManager.Instance != null && TutoManager.Instance.InTuto)
                {
                    if (_typeTrap == TRAP.BARRICADE)
                    {
                        TutoManager.Instance.PlacementPiegeSolIsFinished = true;
                        TutoManager.Instance.BarricadeAEndommager = trap;
                    }
                    else if (_typeTrap == TRAP.WALL_TURRET)
                    {
                        TutoManager.Instance.PlacementPiegeMurIsFinished = true;
                    }
                    else if (_typeTrap == TRAP.ACID)
                    {
                        TutoManager.Instance.PlacementPiegePlafondIsFinished = true;
                    }
                    if (TutoManager.Instance.Phase != TutoManager.TUTO_PHASE.WAVE2)
                    {
                        modePlacementTrap = false;
                        instantiateTrap_modePlacement = false;
                        Destroy(trap_modePlacement);
                        trap_modePlacement = this.gameObject;
                    }
                }

                // Smoke is pulled from a pool and reset with Clear before being moved; its offset
                // and orientation depend on the surface kind.
                if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.GROUND)
                {
                    Vector3 vecSmoke = new Vector3(_position.x, _position.y, _position.z);
                    // Barricade smoke is lowered 0.5 units and turret smoke 1.1 units along the
                    // trap's up axis; other ground traps use the trap position.
                    if (_typeTrap == TRAP.BARRICADE)
                    {
                        vecSmoke -= trap.transform.up * 0.5f;
                    }
                    else if (_typeTrap == TRAP.TURRET)
                    {
                        vecSmoke -= trap.transform.up * 1.1f;
                    }
                    GameObject smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                    smokeParticl.GetComponent<ParticleSystem>().Clear();
                    smokeParticl.transform.position = vecSmoke;
                    smokeParticl.transform.rotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
                }
                else if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.WALL)
                {
                    // Wall smoke starts at the trap position; the wall turret's is pulled back 1.2
                    // units along its up axis.
                    Vector3 vecSmoke = _position;
                    //On décale un peu la position du piège pour éviter que les particules ne sortent du support
                    if (_typeTrap == TRAP.WALL_TURRET)
                    {
                        vecSmoke = _position - trap.transform.up * 1.2f;
                    }
                    GameObject smokeParticl = null;
                    // Yaw per wall kind: WallD 0, WallG 180, WallB 90 and WallF 270 degrees.
                    switch (typeWall)
                    {
                        case TYPE_WALL.WALL_D:
                            smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                            smokeParticl.GetComponent<ParticleSystem>().Clear();
                            smokeParticl.transform.position = vecSmoke;
                            smokeParticl.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                            break;
                        case TYPE_WALL.WALL_G:
                            smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                            smokeParticl.GetComponent<ParticleSystem>().Clear();
                            smokeParticl.transform.position = vecSmoke;
                            smokeParticl.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                            break;
                        case TYPE_WALL.WALL_B:
                            smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                            smokeParticl.GetComponent<ParticleSystem>().Clear();
                            smokeParticl.transform.position = vecSmoke;
                            smokeParticl.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
                            break;
                        case TYPE_WALL.WALL_F:
                            smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                            smokeParticl.GetComponent<ParticleSystem>().Clear();
                            smokeParticl.transform.position = vecSmoke;
                            smokeParticl.transform.rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
                            break;
                    }
                }
                else if (TrapManager.Instance.AllTraps[x]._spot == SPOT_TRAP.CEILING)
                {
                    Vector3 vecSmoke = new Vector3(_position.x, _position.y, _position.z);
                    // Acid smoke is shifted 0.2 units along the trap's up axis.
                    if (_typeTrap == TRAP.ACID)
                    {
                        vecSmoke += trap.transform.up * 0.2f;
                    }
                    GameObject smokeParticl = PoolManager.Instance.GetObjectFromPool("SmokeParticles");
                    smokeParticl.GetComponent<ParticleSystem>().Clear();
                    smokeParticl.transform.position = vecSmoke;
                    smokeParticl.transform.rotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
                }
                // Ends the loop after the first match.
                x = TrapManager.NbTrap;
            }
        }

        // Barricade count for achievements, incremented after the loop.
        if (_typeTrap == TRAP.BARRICADE)
        {
            AchievementsManager.Instance.CompteurBarricade++;
        }
    }

    private void SellTrap(GameObject _trap)
    {
        TRAP trapEnum = TRAP.NONE;
        trapEnum = TrapManager.Instance.TypeTrap(_trap);
        // Tutorial sales refund the full price regardless of damage; a refused sale does nothing
        // and gives no feedback.
        if (TutoManager.Instance != null && TutoManager.Instance.InTuto)
        {
            //Pendant le tuto on peut pas vendre un mur et une barricade
            if (TutoManager.Instance.Phase != TutoManager.TUTO_PHASE.WAVE2 && trapEnum != TRAP.BARRICADE && trapEnum != TRAP.WALL_TURRET || 
                TutoManager.Instance.Phase == TutoManager.TUTO_PHASE.WAVE2)
            {
                TutoManager.Instance.PiegeVendu = true;
                Destroy(_trap);
                SoundManagerV2.PlaySound("Revente");
                GameManager.Instance.SetGoldPlayers((int)config.Player, GameManager.Instance.GoldPlayers[(int)config.Player] + TrapManager.Instance.NecessaryGold(trapEnum));
            }
        }
        else
        {
            // Destroy takes effect only at the end of the frame, so the lines below can still read
            // the trap's DestroyableTrap.
            Destroy(_trap);
            SoundManagerV2.PlaySound("Revente");
            if (_trap.GetComponentInChildren<DestroyableTrap>() == null)
            {
                GameManager.Instance.SetGoldPlayers((int)config.Player, GameManager.Instance.GoldPlayers[(int)config.Player] + TrapManager.Instance.NecessaryGold(trapEnum));
            }
            else
            {
                // Full refund for an undamaged trap, half otherwise with integer division: a
                // damaged 75-gold trap returns 37.
                if (_trap.GetComponentInChildren<DestroyableTrap>().Life == _trap.GetComponentInChildren<DestroyableTrap>().LifeMax)
                {
                    GameManager.Instance.SetGoldPlayers((int)config.Player, GameManager.Instance.GoldPlayers[(int)config.Player] + TrapManager.Instance.NecessaryGold(trapEnum));
                }
                else
                {
                    GameManager.Instance.SetGoldPlayers((int)config.Player, GameManager.Instance.GoldPlayers[(int)config.Player] + TrapManager.Instance.NecessaryGold(trapEnum) / 2);
                }
            }
        }
    }

    private void FixedTrap(GameObject _trap)
    {
        TRAP typeTrap = TRAP.NONE;
        // The repair price comes from the component found, not from TypeTrap. A Turret child
        // prices it as TURRET, any other DestroyableTrap as BARRICADE, and with neither, nothing
        // happens.
        if (_trap.transform.GetComponentInChildren<Turret>())
        {
            typeTrap = TRAP.TURRET;
        }
        else if (_trap.GetComponentInChildren<DestroyableTrap>())
        {
            typeTrap = TRAP.BARRICADE;
        }
        if (typeTrap != TRAP.NONE && !TrapFullLife(_trap))
        {
            // Costs half the price with integer division. At price 100, 50 gold is enough and
            // leaves 0; with 49 gold, nothing happens and no message is shown.
            if (GameManager.Instance.GoldPlayers[(int)config.Player] >= TrapManager.Instance.NecessaryGold(typeTrap) / 2)
            {
                SoundManagerV2.PlaySound("Reparation");
                if (TutoManager.Instance != null && TutoManager.Instance.InTuto)
                {
                    TutoManager.Instance.PiegeReparer = true;
                }

                GameManager.Instance.SetGoldPlayers((int)config.Player,
                    GameManager.Instance.GoldPlayers[(int)config.Player] - TrapManager.Instance.NecessaryGold(typeTrap) / 2);

                AchievementsManager.Instance.GoldSpent += TrapManager.Instance.NecessaryGold(typeTrap) / 2;
                AchievementsManager.Instance.GoldForReparation += TrapManager.Instance.NecessaryGold(typeTrap) / 2;
                AchievementsManager.Instance.AchievGolds();

                // Restores full life in one step, whatever the damage.
                _trap.GetComponentInChildren<DestroyableTrap>().Life = _trap.GetComponentInChildren<DestroyableTrap>().LifeMax;
            }
        }
    }

    // Ce que rend la vente (SellTrap) : moitié prix pour un piège abîmé, hors tuto
    private int SellRefund(GameObject _trap)
    {
        // Follows SellTrap's branches so the prompt equals the payout: a damaged 90-gold trap
        // shows 45 outside the tutorial and 90 inside it.
        return TrapManager.Instance.NecessaryGold(TrapManager.Instance.TypeTrap(_trap))
            / (_trap.GetComponentInChildren<DestroyableTrap>() != null && !TrapFullLife(_trap) && (TutoManager.Instance == null || !TutoManager.Instance.InTuto) ? 2 : 1);
    }

    /// <summary>
    /// Requires a DestroyableTrap child; Update and SellRefund check for one first. Life at or
    /// above LifeMax counts as full.
    /// </summary>
    private bool TrapFullLife(GameObject _trap)
    {
        if (_trap.GetComponentInChildren<DestroyableTrap>().Life < _trap.GetComponentInChildren<DestroyableTrap>().LifeMax)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
