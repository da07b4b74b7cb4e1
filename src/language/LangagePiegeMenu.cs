/*
 * Each frame, works out which trap each player has selected in a trap selection menu and fills
 * that player's text fields with its localized name, description, placement, damage and price. The
 * trap comes from a SelectTrap roulette child when its ModeRoulette is on. Otherwise it comes from
 * the player's SelectButtons component on this object, through the IconButtonUpdater on its
 * highlighted button. Strings come from LanguageSO.GetText keys and the price from
 * TrapManager.Instance.NecessaryGold. This object's name, with the (Clone) suffix Unity adds to
 * instantiated copies, decides which child paths are searched and whether player 2 is handled at
 * all.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangagePiegeMenu : MonoBehaviour
{
    /// <summary>
    /// Player 1 fields; the TextJ2 fields below are their player 2 counterparts, written only in
    /// the multiplayer menu.
    /// </summary>
    [SerializeField]
    private Text TextName;
    [SerializeField]
    private Text TextDescription;
    [SerializeField]
    private Text TextEmplacement;
    [SerializeField]
    private Text TextEmplacement2;
    [SerializeField]
    private Text TextPrice;
    [SerializeField]
    private Text TextDPS;
    [SerializeField]
    private Text TextJ2Name;
    [SerializeField]
    private Text TextJ2Description;
    [SerializeField]
    private Text TextJ2Price;
    [SerializeField]
    private Text TextJ2Emplacement;
    [SerializeField]
    private Text TextJ2Emplacement2;
    [SerializeField]
    private Text TextJ2DPS;

    /// <summary>
    /// Trap resolved for each player on the last Update; NONE leaves that player's fields blank.
    /// </summary>
    private TRAP typeTrap= TRAP.NONE;
    private TRAP typeTrap2 = TRAP.NONE;

    /// <summary>
    /// Exposes player 1's trap to other code; Update recomputes it from scratch each frame, so a
    /// value set here lasts only until the next Update.
    /// </summary>
    public TRAP TypeTrap
    {
        get
        {
            return typeTrap;
        }

        set
        {
            typeTrap = value;
        }
    }

    public TRAP TypeTrap2
    {
        get
        {
            return typeTrap2;
        }

        set
        {
            typeTrap2 = value;
        }
    }

    /// <summary>
    /// Placement text tint, picked per trap by surface: ground for barricade, turret and flame,
    /// ceiling for acid and electrick, wall for walldamage and wall turret.
    /// </summary>
    [SerializeField]
    private Color wallColor;
    [SerializeField]
    private Color groundColor;
    [SerializeField]
    private Color ceilingColor;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reset first so that when the highlighted button has no IconButtonUpdater, the fields go
        // blank instead of keeping the previous trap.
        typeTrap = TRAP.NONE;
        SelectTrap trap;
        // The solo menu keeps its roulette directly under this object; any other name, including
        // the multiplayer menu, looks under the J1 child.
        if (this.name == "SelectTrapSolo(Clone)")
            trap = transform.Find("TrapRoulette").GetComponent<SelectTrap>();
        else
            trap = transform.Find("J1").Find("TrapRouletteJ1").GetComponent<SelectTrap>();
        // In roulette mode the trap is the roulette's current entry; otherwise the highlighted
        // menu button decides.
        if (trap.ModeRoulette)
        {
            typeTrap = trap.TabTrap[trap.IndexTabTrap];
        }
        else
        {
            SelectButtons SB = null;
            // Several SelectButtons can sit on this object, one per player; the last one whose
            // playerControl is Player1 is used, and one is expected to be present.
            SelectButtons[] boutons = GetComponents<SelectButtons>();
            foreach (SelectButtons SB2 in boutons)//Control player 1
                if (SB2.playerControl == Player.Player1)
                    SB = SB2;
            // The highlighted button is found by branch index, then button index; a button without
            // an IconButtonUpdater leaves the trap at NONE.
            if (SB.ButtonsBranch[SB.BrancheIndex].buttons[SB.ButtonIndex].GetComponent<IconButtonUpdater>() != null)
            {
                typeTrap = SB.ButtonsBranch[SB.BrancheIndex].buttons[SB.ButtonIndex].GetComponent<IconButtonUpdater>().TypeTrap;
            }

        }
        // Each trap case joins a generic heading key with a trap-specific key, e.g. TrapName then
        // BarricadeName; some enum values use keys under other names, such as ELECTRICK with the
        // Bomb keys, WALL_TURRET with Pusher and FLAME with Pikes.
        switch (typeTrap)
        {
            case TRAP.BARRICADE:
                // No separator is added between heading and trap text here, so any spacing has to
                // come from the localized strings.
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("BarricadeName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("BarricadeDescription");
                // The placement heading is the same for every trap; the trap-specific placement
                // goes into the second field, tinted by surface.
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("BarricadeEmplacement");
                TextEmplacement2.color = groundColor;
                // Barricade has no damage line, so its DPS text is blanked.
                TextDPS.text = " ";
                break;
            case TRAP.TURRET:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("TurretName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("TurretDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("TurretEmplacement");
                TextEmplacement2.color = groundColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSTurret");
                break;
            case TRAP.ACID:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("AcidName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("AcidDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("AcidEmplacement");
                TextEmplacement2.color = ceilingColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSAcid");
                break;
            case TRAP.WALLDAMAGE:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("WalldamageName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("WalldamageDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("WalldamageEmplacement");
                TextEmplacement2.color = wallColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSWallDamage");
                break;
            case TRAP.ELECTRICK:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("BombName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("BombDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("BombEmplacement");
                TextEmplacement2.color = ceilingColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSElectrik");
                break;
            case TRAP.WALL_TURRET:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("PusherName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("PusherDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("PusherEmplacement");
                TextEmplacement2.color = wallColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSWallTurret");
                break;
            case TRAP.FLAME:
                TextName.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("PikesName");
                TextDescription.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("PikesDescription");
                TextEmplacement.text = LanguageSO.GetText("TrapPlacement");
                TextEmplacement2.text = LanguageSO.GetText("PikesEmplacement");
                TextEmplacement2.color = groundColor;
                TextDPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSFlame");
                break;
            // MAXTRAPS, NONE and any other value blank every field; the placement color keeps its
            // previous value, since the text is empty.
            case TRAP.MAXTRAPS:
                TextName.text = " ";
                TextDescription.text = " ";
                TextPrice.text = " ";
                TextDPS.text = " ";
                TextEmplacement.text = " ";
                TextEmplacement2.text = " ";
                break;
            case TRAP.NONE:
                TextName.text = " ";
                TextDescription.text = " ";
                TextPrice.text = " ";
                TextDPS.text = " ";
                TextEmplacement.text = " ";
                TextEmplacement2.text = " ";
                break;
            default:
                TextName.text = " ";
                TextDescription.text = " ";
                TextPrice.text = " ";
                TextDPS.text = " ";
                TextEmplacement.text = " ";
                TextEmplacement2.text = " ";
                break;
        }
        // Price is shown only for values ordered before MAXTRAPS in the enum, and it replaces the
        // blank set by the switch above. The trap cases never set the price field, so this block
        // is what fills it. The gold amount is turned into text by string concatenation.
        if (typeTrap < TRAP.MAXTRAPS)
            TextPrice.text = LanguageSO.GetText("TrapPrice") + TrapManager.Instance.NecessaryGold(typeTrap);
        else
            TextPrice.text = " ";

        // Player 2 is handled only in the multiplayer menu, with the same steps as player 1 but on
        // the J2 roulette, the Player2 SelectButtons and the TextJ2 fields.
        if (this.name == "SelectTrapMulti(Clone)")
        {
            // Reset each frame for the same reason as typeTrap above.
            typeTrap2 = TRAP.NONE;
            // Unlike player 1, this path has no solo alternative; it is only reached when the name
            // check above matched.
            SelectTrap trap2 = transform.Find("J2").Find("TrapRouletteJ2").GetComponent<SelectTrap>();
            if (trap2.ModeRoulette)
            {
                typeTrap2 = trap2.TabTrap[trap2.IndexTabTrap];
            }
            else
            {
                SelectButtons SB2 = null;
                SelectButtons[] boutons = GetComponents<SelectButtons>();
                // Keeps the last SelectButtons whose playerControl is Player2.
                foreach (SelectButtons SB in boutons)//Control player 2
                    if (SB.playerControl == Player.Player2)
                        SB2 = SB;
                if (SB2.ButtonsBranch[SB2.BrancheIndex].buttons[SB2.ButtonIndex].GetComponent<IconButtonUpdater>() != null)
                {
                    typeTrap2 = SB2.ButtonsBranch[SB2.BrancheIndex].buttons[SB2.ButtonIndex].GetComponent<IconButtonUpdater>().TypeTrap;
                }

            }
            // Uses the same key pairs and placement colors as the player 1 switch, so a trap case
            // added there needs a matching case here.
            switch (typeTrap2)
            {
                case TRAP.BARRICADE:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("BarricadeName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("BarricadeDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("BarricadeEmplacement");
                    TextJ2DPS.text = " ";
                    TextJ2Emplacement2.color = groundColor;
                    break;
                case TRAP.TURRET:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("TurretName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("TurretDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("TurretEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSTurret");
                    TextJ2Emplacement2.color = groundColor;
                    break;
                case TRAP.ACID:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("AcidName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("AcidDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("AcidEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSAcid");
                    TextJ2Emplacement2.color = ceilingColor;
                    break;
                case TRAP.WALLDAMAGE:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("WalldamageName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("WalldamageDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("WalldamageEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSWallDamage");
                    TextJ2Emplacement2.color = wallColor;
                    break;
                case TRAP.ELECTRICK:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("BombName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("BombDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("BombEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSElectrik");
                    TextJ2Emplacement2.color = ceilingColor;
                    break;
                case TRAP.WALL_TURRET:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("PusherName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("PusherDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("PusherEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSWallTurret");
                    TextJ2Emplacement2.color = wallColor;
                    break;
                case TRAP.FLAME:
                    TextJ2Name.text = LanguageSO.GetText("TrapName") + LanguageSO.GetText("PikesName");
                    TextJ2Description.text = LanguageSO.GetText("TrapDescription") + LanguageSO.GetText("PikesDescription");
                    TextJ2Emplacement.text = LanguageSO.GetText("TrapPlacement");
                    TextJ2Emplacement2.text = LanguageSO.GetText("PikesEmplacement");
                    TextJ2DPS.text = LanguageSO.GetText("TrapDPS") + LanguageSO.GetText("DPSFlame");
                    TextJ2Emplacement2.color = groundColor;
                    break;
                // Blank cases match player 1's; the J2 placement color also keeps its previous
                // value.
                case TRAP.MAXTRAPS:
                    TextJ2Name.text = " ";
                    TextJ2Description.text = " ";
                    TextJ2Price.text = " ";
                    TextJ2Emplacement.text = " ";
                    TextJ2DPS.text = " ";
                    TextJ2Emplacement2.text = " ";
                    break;
                case TRAP.NONE:
                    TextJ2Name.text = " ";
                    TextJ2Description.text = " ";
                    TextJ2Price.text = " ";
                    TextJ2DPS.text = " ";
                    TextJ2Emplacement.text = " ";
                    TextJ2Emplacement2.text = " ";
                    break;
                default:
                    TextJ2Name.text = " ";
                    TextJ2Description.text = " ";
                    TextJ2Price.text = " ";
                    TextJ2DPS.text = " ";
                    TextJ2Emplacement.text = " ";
                    TextJ2Emplacement2.text = " ";
                    break;
            }
            // Same price rule as player 1, with the gold looked up for typeTrap2.
            if (typeTrap2 < TRAP.MAXTRAPS)
                TextJ2Price.text = LanguageSO.GetText("TrapPrice") + TrapManager.Instance.NecessaryGold(typeTrap2);
            else
                TextJ2Price.text = " ";

        }

    }
}
