/*
 * Drives the four-slot trap bar of each player: icons, prices and a highlight on the selected
 * slot. Start copies the per-player inspector arrays into [player, slot] grids and fills them from
 * the players' trap loadouts. Each frame Update compares GameManager's selected slot with the
 * cached trapSelected. If they differ while in placement mode, it runs a 0.3 s scale animation
 * that grows the new slot and shrinks the old one. Activate/DeactivateFeedbackSelectedTrap are
 * public entry points that start the grow or shrink from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITraps : MonoBehaviour {

    private enum ScalingDirection
    {
        Up,
        Down,
        Even
    };

    private bool UItrapsNeedsUpdate;

    [SerializeField]
    [Header("The ImageTrap of each Trap UIGameObject of Player 1")]
    private Image[] imageTrapsPlayer1 = new Image[4];
    [Header("The ImageSelected of each Trap UIGameObject of Player 1")]
    [SerializeField]
    private Image[] imageSelectedPlayer1 = new Image[4];
    [Header("The TextPrice of each Trap UIGameObject of Player 1")]
    [SerializeField]
    private Text[] textPricePlayer1 = new Text[4];
    [SerializeField]
    [Header("The Gameobject of each trap of Player 1")]
    private GameObject[] goTrapsPlayer1 = new GameObject[4];

    [SerializeField]
    [Header("The ImageTrap of each Trap UIGameObject of Player 2")]
    private Image[] imageTrapsPlayer2 = new Image[4];
    [Header("The ImageSelected of each Trap UIGameObject of Player 2")]
    [SerializeField]
    private Image[] imageSelectedPlayer2 = new Image[4];
    [Header("The TextPrice of each Trap UIGameObject of Player 2")]
    [SerializeField]
    private Text[] textPricePlayer2 = new Text[4];
    [SerializeField]
    [Header("The Gameobject of each trap of Player 2")]
    private GameObject[] goTrapsPlayer2 = new GameObject[4];

    /// <summary>
    /// Grids indexed [player, slot]; row 1 is only filled in coop.
    /// </summary>
    private Image[,] imageTrapsPlayer = new Image[2, 4];
    private Image[,] imageSelectedPlayer = new Image[2, 4];
    private Text[,] textPricePlayer = new Text[2, 4];
    private GameObject[,] goTrapsPlayer = new GameObject[2, 4];


    private GameObject[] players = new GameObject[2];

    /// <summary>
    /// Seconds elapsed in each slot's current grow or shrink; compared against maxTimerScale.
    /// </summary>
    private float[,] timerScale = new float[2, 4];
    private float maxTimerScale = 0.3f;

    /// <summary>
    /// Even means the slot is not animating; Up lerps toward maxScale and Down lerps toward
    /// minScale.
    /// </summary>
    private ScalingDirection[,] scalingDirectionTraps = new ScalingDirection[2, 4] { { ScalingDirection.Even, ScalingDirection.Even, ScalingDirection.Even, ScalingDirection.Even }, { ScalingDirection.Even, ScalingDirection.Even, ScalingDirection.Even, ScalingDirection.Even } };

    private Vector3 minScale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Grows only in x and y; z stays 1 so the UI depth is unchanged.
    /// </summary>
    private Vector3 maxScale = new Vector3(1.3f, 1.3f, 1.0f);

    /// <summary>
    /// Slot index last animated for each player; a mismatch with GameManager.NbSelectedTrap
    /// triggers the switch animation.
    /// </summary>
    private int[] trapSelected = new int[2];

    /// <summary>
    /// Set by Update and consumed once by UpdateFeedbackSelectedTrap to swap which slot grows.
    /// </summary>
    private bool[] triggerSwitchSelectedTrap = new bool[2];
    private bool[] UIfeedbackSelectedTrapsNeedsUpdate = new bool[2];

    public bool UITrapsNeedsUpdate
    {
        get
        {
            return UItrapsNeedsUpdate;
        }

        set
        {
            UItrapsNeedsUpdate = value;
        }
    }
    public bool[] UIFeedbackSelectedTrapsNeedsUpdate
    {
        get
        {
            return UIfeedbackSelectedTrapsNeedsUpdate;
        }

        set
        {
            UIfeedbackSelectedTrapsNeedsUpdate = value;
        }
    }
    public Text[,] TextPricePlayer
    {
        get
        {
            return textPricePlayer;
        }

        set
        {
            textPricePlayer = value;
        }
    }

    // Use this for initialization
    void Start () {

        for (int j = 0; j < (GameManager.Instance.IsSolo ? 1 : 2); ++j)
        {
            for (int i = 0; i < 4; i++)
            {
                imageTrapsPlayer[j, i] = j == 0 ? imageTrapsPlayer1[i] : imageTrapsPlayer2[i];
                imageSelectedPlayer[j, i] = j == 0 ? imageSelectedPlayer1[i] : imageSelectedPlayer2[i];
                TextPricePlayer[j, i] = j == 0 ? textPricePlayer1[i] : textPricePlayer2[i];
                goTrapsPlayer[j, i] = j == 0 ? goTrapsPlayer1[i] : goTrapsPlayer2[i];

                // Empty slots keep whatever sprite and price text the inspector gave them.
                if (GameManager.Instance.TrapsPlayers[j, i] != TRAP.NONE)
                {
                    // The TRAP value is used directly as an index into the sprite list, so its
                    // order must match the enum order.
                    imageTrapsPlayer[j, i].sprite = SpriteManager.Instance.SpriteTrapsUI[(int)GameManager.Instance.TrapsPlayers[j, i]];

                    TextPricePlayer[j, i].text = TrapManager.Instance.NecessaryGold(GameManager.Instance.TrapsPlayers[j, i]).ToString();
                }
                // Highlights start hidden; UpdateUITraps shows the one for the selected slot each
                // frame.
                imageSelectedPlayer[j, i].gameObject.SetActive(false);
            }
        }

        players[0] = GameObject.Find("Player1");

        if (!GameManager.Instance.IsSolo)
        {
            players[1] = GameObject.Find("Player2");
        }
    }
	
	// Update is called once per frame
	void Update () {

        for (int j = 0; j < (GameManager.Instance.IsSolo ? 1 : 2); ++j)
        {
            // A changed selection is only picked up while in placement mode; outside it, the
            // cached slot stays stale until placement mode resumes.
            if (players[j].GetComponent<PlayerController>().GetModePlacementTrap)
            {
                if (GameManager.Instance.NbSelectedTrap[j] != trapSelected[j])
                {
                    triggerSwitchSelectedTrap[j] = true;
                    UIfeedbackSelectedTrapsNeedsUpdate[j] = true;
                }
            }

            if (UIfeedbackSelectedTrapsNeedsUpdate[j])
            {
                UpdateFeedbackSelectedTrap(j);
            }
            UpdateUITraps(j);
        }
	}

    private void UpdateUITraps(int _index)
    {
        for (int i = 0; i < 4; ++i)
        {
            imageSelectedPlayer[_index, i].gameObject.SetActive(false);
        }

        // All four highlights are cleared first, then only the selected slot's highlight is shown,
        // and only while placing traps.
        imageSelectedPlayer[_index, GameManager.Instance.NbSelectedTrap[_index]].gameObject.SetActive(players[_index].GetComponent<PlayerController>().GetModePlacementTrap);
    }

    public void ActivateFeedbackSelectedTrap(int _index)
    {
        // Starts growing the cached slot from its current timer value, which is not reset here.
        scalingDirectionTraps[_index, trapSelected[_index]] = ScalingDirection.Up;
        UIfeedbackSelectedTrapsNeedsUpdate[_index] = true;
        
        imageSelectedPlayer[_index, GameManager.Instance.NbSelectedTrap[_index]].gameObject.SetActive(true);
    }
    public void DeactivateFeedbackSelectedTrap(int _index)
    {
        for (int i = 0; i < 4; ++i)
        {
            // Each iteration hides the same selected slot's highlight; the loop index only drives
            // the scale check below.
            imageSelectedPlayer[_index, GameManager.Instance.NbSelectedTrap[_index]].gameObject.SetActive(false);
            // Slots still enlarged past 1.01 are sent back down; slots at normal size are left
            // alone.
            if (goTrapsPlayer[_index, i].transform.localScale.x >= 1.01f)
            {
                scalingDirectionTraps[_index, i] = ScalingDirection.Down;
            }
        }
        UIfeedbackSelectedTrapsNeedsUpdate[_index] = true;
    }
    private void UpdateFeedbackSelectedTrap(int _index)
    {
        // Switch: the old slot shrinks and the new one grows, both from timer 0, and the cache is
        // updated to the new selection.
        if (triggerSwitchSelectedTrap[_index])
        {
            scalingDirectionTraps[_index, trapSelected[_index]] = ScalingDirection.Down;
            timerScale[_index, trapSelected[_index]] = 0;
            trapSelected[_index] = GameManager.Instance.NbSelectedTrap[_index];
            scalingDirectionTraps[_index, trapSelected[_index]] = ScalingDirection.Up;
            timerScale[_index, trapSelected[_index]] = 0;
            triggerSwitchSelectedTrap[_index] = false;
        }

        for (int i = 0; i < 4; ++i)
        {
            // The animation ends after 0.3 s: the slot stops at the scale set on its last lerp
            // frame and goes back to Even.
            if (timerScale[_index, i] >= maxTimerScale)
            {
                timerScale[_index, i] = 0;
                if (scalingDirectionTraps[_index, i] == ScalingDirection.Up)
                {
                    // Only a finished grow clears the per-player update flag, which stops Update
                    // from calling this method again.
                    UIfeedbackSelectedTrapsNeedsUpdate[_index] = false;
                }
                scalingDirectionTraps[_index, i] = ScalingDirection.Even;
            }
            else
            {
                if (scalingDirectionTraps[_index, i] == ScalingDirection.Down)
                {
                    // Example: timer 0.15 of 0.3 gives t = 0.5, so the scale is halfway between
                    // 1.3 and 1.0, which is 1.15.
                    goTrapsPlayer[_index, i].transform.localScale = Vector3.Lerp(maxScale, minScale, timerScale[_index, i] / maxTimerScale);
                    timerScale[_index, i] += Time.deltaTime;
                }
                else if (scalingDirectionTraps[_index, i] == ScalingDirection.Up)
                {
                    goTrapsPlayer[_index, i].transform.localScale = Vector3.Lerp(minScale, maxScale, timerScale[_index, i] / maxTimerScale);
                    timerScale[_index, i] += Time.deltaTime;
                }
            }

        }
    }
}
