/*
 * Lets one player assign a trap to one of four slots through a roulette mode laid over a
 * SelectButtons menu. The player comes from the EnumRoulette on this object, and the parent
 * SelectButtons with the same playerControl becomes the menu. ButtonTrap1 to ButtonTrap4 choose a
 * slot and enter roulette, which disables that menu and locks every other button. Setting TurnL or
 * TurnR while FinishRoll holds cycles through tabTrap. Confirming writes the trap into
 * GameManager.TrapsPlayers unless the player already holds it, then returns to the menu and
 * advances it, while Back returns without assigning.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectTrap : MonoBehaviour
{
    #region tabTrap
    /// <summary>
    /// Slot 0 to 3 chosen by ButtonTrap1 to ButtonTrap4, used as the column in TrapsPlayers.
    /// </summary>
    private int indexTab;

    private int indexTabTrap;

    /// <summary>
    /// Seven traps cycled by the roulette; setting TabTrap replaces the list that ChangeTrapL and
    /// ChangeTrapR wrap around.
    /// </summary>
    private TRAP[] tabTrap = new TRAP[7] { TRAP.BARRICADE, TRAP.FLAME, TRAP.WALL_TURRET, TRAP.TURRET, TRAP.ACID, TRAP.WALLDAMAGE,TRAP.ELECTRICK};
    #endregion

    #region fields
    [SerializeField]
    private GameObject selected;

    [SerializeField]
    private GameObject selecteur;

    [SerializeField]
    private RawImage alpha;

    /// <summary>
    /// Set by ButtonTrue as an extra confirm for Player1. If set before FinishRoll and the timer
    /// allow it, it stays pending and confirms once both hold.
    /// </summary>
    private bool buttonClicked;

    /// <summary>
    /// Until the found SelectButtons is enabled, Update does nothing else.
    /// </summary>
    private bool SBLoad;

    /// <summary>
    /// Counts every SelectButtons among the parents, this object included; one or more decides how
    /// ChangeModeSelect(true) advances the menu.
    /// </summary>
    private int nbJ;

    /// <summary>
    /// While false, the roulette cannot turn, confirm or go back, and selected is hidden.
    /// </summary>
    private bool finishRoll = true;

    private Player player;

    private SelectButtons selectButton;

    private bool turnR;

    private bool turnL;

    private bool modeRoulette;

    /// <summary>
    /// Grows by 0.1 per second of scaled time since ChangeModeRoulette reset it. Confirm needs
    /// 0.05, so half a second must pass after entering roulette, and it never gets there while
    /// Time.timeScale is 0.
    /// </summary>
    private float timer;

    #endregion

    #region properties
    public bool TurnR { get => turnR; set => turnR = value; }

    public bool TurnL { get => turnL; set => turnL = value; }

    public bool FinishRoll { get => finishRoll; set => finishRoll = value; }

    public bool ModeRoulette { get => modeRoulette; set => modeRoulette = value; }

    public TRAP[] TabTrap { get => tabTrap; set => tabTrap = value; }

    public int IndexTabTrap { get => indexTabTrap; set => indexTabTrap = value; }
    #endregion

    public void ButtonTrue()
    {
        buttonClicked = true;
    }

    void Start()
    {
        modeRoulette = false;

        SBLoad = false;

        // If the player is neither value, selectButton stays null. When several parents match, the
        // last one found is used.
        if (GetComponent<EnumRoulette>().player == Player.Player1)
        {
            player = Player.Player1;

            foreach(SelectButtons sb in GetComponentsInParent<SelectButtons>())
            {
                nbJ+=1;
                if(sb.playerControl==Player.Player1)
                selectButton = sb;
            }

           
        }

        if (GetComponent<EnumRoulette>().player == Player.Player2)
        {
            player = Player.Player2;

            foreach (SelectButtons sb in GetComponentsInParent<SelectButtons>())
            {
                nbJ += 1;
                if (sb.playerControl == Player.Player2)
                    selectButton = sb;
            }
        }


    }

    void Update()
    {
        if (!SBLoad)
        {
            if (selectButton.enabled) SBLoad = true;
        }

        else
        {
            if (selectButton != null)
            {
                // Each frame the roulette frame copies the menu frame's position at 1.1 times its
                // size, so it follows any refit done by SelectButtons.
                selecteur.GetComponent<RectTransform>().sizeDelta
                = new Vector2(selectButton.selection.GetComponent<RectTransform>().sizeDelta.x * 1.1f, selectButton.selection.GetComponent<RectTransform>().sizeDelta.y * 1.1f);

                selecteur.transform.position = new Vector3( selectButton.selection.transform.position.x, selectButton.selection.transform.position.y, selectButton.selection.transform.position.z);
            }
           
            // Back is checked before confirm, and the timer advances before it, within the same
            // frame.
            Back();
            timer += 0.1f * Time.deltaTime;
            ValideTrap();

            if (FinishRoll)
            {
                if (ModeRoulette && selected != null)
                {
                    selected.SetActive(true);
                }

                if (TurnL)
                {
                    ChangeTrapL();

                    TurnL = false;
                }

                if (TurnR)
                {
                    ChangeTrapR();

                    TurnR = false;
                }
            }
            else if (selected != null)
            {
                selected.SetActive(false);
            }
        }

        
    }

    /// <summary>
    /// Slot index 0; the other three ButtonTrap methods differ only by slot.
    /// </summary>
    public void ButtonTrap1()
    {
        indexTab = 0;

        ChangeModeRoulette();
    }

    public void ButtonTrap2()
    {
        indexTab = 1;

        ChangeModeRoulette();
    }

    public void ButtonTrap3()
    {
        indexTab = 2;

        ChangeModeRoulette();
    }

    public void ButtonTrap4()
    {
        indexTab = 3;

        ChangeModeRoulette();
    }

    /// <summary>
    /// Steps forward with wraparound, so 6 goes to 0; ChangeTrapR steps backward, so 0 goes to 6.
    /// </summary>
    public void ChangeTrapL()
    {
        SoundManagerV2.PlaySound("SelectionButton");
        if (indexTabTrap < tabTrap.Length - 1) indexTabTrap++;
        else if (indexTabTrap == tabTrap.Length - 1) indexTabTrap =0;
    }

    public void ChangeTrapR()
    {
        SoundManagerV2.PlaySound("SelectionButton");
        if (indexTabTrap > 0) indexTabTrap--;
        else if (indexTabTrap == 0) indexTabTrap = tabTrap.Length-1;
    }

    /// <summary>
    /// Makes every menu element interactable again, which needs a Button on each. It re-enables the
    /// menu, alpha and frame and hides the roulette visuals. With _b true it advances BrancheIndex:
    /// with one SelectButtons parent it goes from 0..3 to one higher and stays at 4; otherwise it
    /// goes from below 3 to one higher, and from 3 or more to branch 2, button 1.
    /// </summary>
    public void ChangeModeSelect(bool _b)
    {
        ModeRoulette = false;

        for (int i = 0; i < selectButton.ButtonsBranch.Count; i++)
        {
            for (int j = 0; j < selectButton.ButtonsBranch[i].buttons.Length; j++)
            {
                selectButton.ButtonsBranch[i].buttons[j].GetComponent<Button>().interactable = true;
            }
        }

        selectButton.enabled = true;

        alpha.enabled = true;

        selectButton.selection.SetActive(true);


        if (selected != null)
        {
            selected.SetActive(false);
            selecteur.SetActive(false);
        }

        if (_b)
        {
            if (nbJ == 1)
            {
                if (selectButton.BrancheIndex < 4) selectButton.BrancheIndex += 1;
            }

            else
            {
                if (selectButton.BrancheIndex < 3) selectButton.BrancheIndex += 1;

                else
                {
                    selectButton.BrancheIndex = 2;
                    selectButton.ButtonIndex = 1;
                }
            }
        }
    }

    /// <summary>
    /// Locks every element except the current one and disables the SelectButtons, which stops its
    /// Update, so menu input cannot move the selection during roulette. Resetting the timer
    /// restarts the half-second confirm wait.
    /// </summary>
    public void ChangeModeRoulette()
    {
        ModeRoulette = true;

        for (int i = 0; i < selectButton.ButtonsBranch.Count; i++)
        {
            for (int j = 0; j < selectButton.ButtonsBranch[i].buttons.Length; j++)
            {
                if (selectButton.BrancheIndex != i || selectButton.ButtonIndex != j)
                    selectButton.ButtonsBranch[i].buttons[j].GetComponent<Button>().interactable = false;
            }
        }

        selectButton.enabled = false;

        selectButton.selection.SetActive(false);

        alpha.enabled = false;

        if (selected != null)
        {
            selecteur.transform.position = new Vector3(selectButton.selection.transform.position.x, selectButton.selection.transform.position.y, selectButton.selection.transform.position.z);

            selected.SetActive(true);

            selecteur.SetActive(true);
        }

        timer = 0;
    }

    /// <summary>
    /// The duplicate check scans all four of the player's slots, including the one being replaced,
    /// so choosing the trap already in this slot is refused. Player1 confirms with buttonClicked,
    /// Jump, Return or Space, and Player2 with Jump only.
    /// </summary>
    private void ValideTrap()
    {
        if (player == Player.Player1)
        {
            if (ModeRoulette)
            {
                if (buttonClicked || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, player) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
                {
                    if (FinishRoll && timer>=0.05f)
                    {
                        bool b = false;

                        for (int i = 0; i < 4; i++)
                        {
                            if (GameManager.Instance.TrapsPlayers[(int)player, i] == tabTrap[indexTabTrap])
                                b = true;
                        }

                        if (!b)
                        {
                            SoundManagerV2.PlaySound("PressButton");
                            GameManager.Instance.TrapsPlayers[(int)player, indexTab] = tabTrap[indexTabTrap];
                            ChangeModeSelect(true);
                            buttonClicked = false;
                        }
                        else buttonClicked = false;
                    }
                }
            }
        }
        else if (player == Player.Player2)
        {
            if (ModeRoulette)
            {
                if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, player))
                {
                    if (FinishRoll && timer >= 0.05f)
                    {
                        bool b = false;

                        for (int i = 0; i < 4; i++)
                        {
                            if (GameManager.Instance.TrapsPlayers[(int)player, i] == tabTrap[indexTabTrap])
                                b = true;
                        }

                        if (!b)
                        {
                            SoundManagerV2.PlaySound("PressButton");
                            GameManager.Instance.TrapsPlayers[(int)player, indexTab] = tabTrap[indexTabTrap];
                            ChangeModeSelect(true);
                        }
                        else buttonClicked = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// BackInMenu leaves with the back sound. For Player1, holding Escape leaves without it, and
    /// the check uses GetKey rather than GetKeyDown.
    /// </summary>
    private void Back()
    {
        if (ModeRoulette && InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.BackInMenu, player)
            && finishRoll)
        {
            ChangeModeSelect(false);
            SoundManagerV2.PlaySound("BackButton");
        }
        if (player == Player.Player1 && ModeRoulette && Input.GetKey(KeyCode.Escape) && finishRoll)
        {
            ChangeModeSelect(false);
        }
    }
}
