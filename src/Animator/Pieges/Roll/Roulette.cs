/*
 * Moves one item of a trap-selection carousel sideways in fixed steps, wraps it around at the
 * ends, hides it outside a central window, enlarges it at the centre and tints it green when its
 * trap is already chosen. Update runs only while the parent ButtonActive is open, and input is
 * read only while the parent SelectTrap is in roulette mode. All items under one SelectTrap write
 * its FinishRoll, TurnL and TurnR flags. Starting a step clears FinishRoll, and an item landing on
 * the centre sets it again, which re-enables the on-screen button handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
    /// <summary>
    /// Trap this item stands for; Coloring looks for it in the owning player's row of
    /// GameManager.Instance.TrapsPlayers.
    /// </summary>
    [SerializeField] TRAP nameTrap;
    /// <summary>
    /// Wrap limits in local x: after a step, an item past valueMax jumps to valueLeft and one past
    /// valueMin jumps to valueRight. With the defaults, a step from 480 to 600 lands on -480, so
    /// the strip repeats every 1080 units, which is nine steps of decalage.
    /// </summary>
    [SerializeField] private float valueMax = 485f;
    [SerializeField] private float valueMin = -485f;
    /// <summary>
    /// Outside the window from valueCacherL to valueCacherR the item's image and text are hidden;
    /// with the defaults an item at 120 is visible and one at 240 is not.
    /// </summary>
    [SerializeField] private float valueCacherR = 235f;
    [SerializeField] private float valueCacherL = -235f;
    [SerializeField] private float valueRight = 480f;
    [SerializeField] private float valueLeft = -480f;
    /// <summary>
    /// Length of one step and the speed in units per second; with the defaults one step of 120 at
    /// 300 takes about 0.4 s.
    /// </summary>
    [SerializeField] private float decalage = 120f;
    [SerializeField] private float speedRotation = 300f;
    /// <summary>
    /// Normal scale, centre scale, and the x at which the centre scale applies, matched within 0.1
    /// either side.
    /// </summary>
    [SerializeField] private float valueScale;
    [SerializeField] private float valueBigScale;
    [SerializeField] private float posScale;

    /// <summary>
    /// Set by the on-screen buttons and cleared when Decalage starts the step they ask for.
    /// </summary>
    private bool buttonLeft = false;
    private bool buttonRight = false;
    private Player player;
    /// <summary>
    /// At most one of these is true at a time; while either is set, new input is ignored until the
    /// step ends.
    /// </summary>
    private bool isMovementRight = false;
    private bool isMovementLeft = false;
    private Image image;
    private Text text;
    private SelectTrap selectTrap;
    /// <summary>
    /// Target x of the step in progress.
    /// </summary>
    private float newPosX;

    void Start()
    {
        // The owning player decides which inputs Decalage reads and which row of TrapsPlayers
        // Coloring checks.
        player = GetComponentInParent<EnumRoulette>().player;
        selectTrap = GetComponentInParent<SelectTrap>();
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    void Update()
    {
        // Cacher, Rescale and Coloring run even when roulette mode is off, so visibility, size and
        // colour stay current.
        if (GetComponentInParent<ButtonActive>().isOpen == true)
        {
            if (selectTrap.ModeRoulette)
            {
                Decalage();
            }

            Cacher();
            Rescale();
            Coloring();
        }
    }

    private void Decalage()
    {
        if (player == Player.Player1)
        {
            // Any of these right inputs moves the item toward negative x by decalage. GetKeyDown
            // fires once per press, but the axes stay past 0.8 for as long as they are held, so a
            // held stick starts a new step as soon as the previous one ends.
            if (Input.GetAxis("Mouse ScrollWheel") > 0
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, player) > 0.8f
                || Input.GetKeyDown(KeyCode.D)
                || Input.GetKeyDown(KeyCode.RightArrow)
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, player) > 0.8f
                || buttonRight == true)
            {
                // A step starts only when none is running; input that arrives during a step is
                // dropped.
                if (isMovementRight == false && isMovementLeft == false)
                {
                    newPosX = this.transform.localPosition.x - decalage;
                    isMovementLeft = true;
                    buttonRight = false;

                    selectTrap.FinishRoll = false;
                    selectTrap.TurnL = true;
                }
            }
            // Left inputs mirror the branch above and move the item toward positive x.
            if (Input.GetAxis("Mouse ScrollWheel") < 0
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, player) < -0.8f
                || Input.GetKeyDown(KeyCode.LeftArrow)
                || Input.GetKeyDown(KeyCode.Q)
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, player) < -0.8f
                || buttonLeft == true)
            {
                if (isMovementRight == false && isMovementLeft == false)
                {
                    isMovementRight = true;
                    newPosX = this.transform.localPosition.x + decalage;
                    buttonLeft = false;

                    selectTrap.FinishRoll = false;
                    selectTrap.TurnR = true;
                }
            }
        }
        else if (player == Player.Player2)
        {
            // Player2 reads only its controller axes; the mouse wheel, keyboard and button flags
            // are not checked in this branch.
            if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, player) > 0.8f
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, player) > 0.8f)
            {
                if (isMovementRight == false && isMovementLeft == false)
                {
                    newPosX = this.transform.localPosition.x - decalage;
                    isMovementLeft = true;

                    selectTrap.FinishRoll = false;
                    selectTrap.TurnL = true;
                }
            }
            if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, player) < -0.8f
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, player) < -0.8f)
            {
                if (isMovementRight == false && isMovementLeft == false)
                {
                    isMovementRight = true;
                    newPosX = this.transform.localPosition.x + decalage;

                    selectTrap.FinishRoll = false;
                    selectTrap.TurnR = true;
                }
            }
        }

        // Each frame the item advances by speedRotation * Time.deltaTime. On the first frame it
        // has passed newPosX it is snapped onto it, so it always rests exactly on the target
        // before Reposition checks for a wrap.
        if (isMovementRight == true)
        {
            if (this.transform.localPosition.x > newPosX)
            {
                this.transform.localPosition = new Vector3(newPosX, this.transform.localPosition.y, this.transform.localPosition.z);
                Reposition();
                isMovementRight = false;
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + speedRotation * Time.deltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
        // Same as the branch above, toward negative x.
        if (isMovementLeft == true)
        {
            if (this.transform.localPosition.x < newPosX)
            {
                this.transform.localPosition = new Vector3(newPosX, this.transform.localPosition.y, this.transform.localPosition.z);
                Reposition();
                isMovementLeft = false;
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x - speedRotation * Time.deltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Called only when a step ends, so an item can travel past the limits during a move and wraps
    /// only once it has settled.
    /// </summary>
    private void Reposition()
    {
        if (this.transform.localPosition.x > valueMax)
        {
            this.transform.localPosition = new Vector3(valueLeft, this.transform.localPosition.y, this.transform.localPosition.z);
            isMovementRight = false;
        }
        if (this.transform.localPosition.x < valueMin)
        {
            this.transform.localPosition = new Vector3(valueRight, this.transform.localPosition.y, this.transform.localPosition.z);
            isMovementLeft = false;
        }
    }

    /// <summary>
    /// The two tests overlap at the bounds: at exactly valueCacherR both pass and the second wins,
    /// so the item stays visible.
    /// </summary>
    private void Cacher()
    {
        if (this.transform.localPosition.x >= valueCacherR || this.transform.localPosition.x <= valueCacherL)
        {
            image.enabled = false;
            text.enabled = false;
        }
        if (this.transform.localPosition.x <= valueCacherR & this.transform.localPosition.x >= valueCacherL)
        {
            image.enabled = true;
            text.enabled = true;
        }
    }

    /// <summary>
    /// An item resting within 0.1 of posScale gets the big scale and sets FinishRoll back to true,
    /// which lets ButtonLeft and ButtonRight register the next press.
    /// </summary>
    private void Rescale()
    {
        if (this.transform.localPosition.x < posScale + 0.1f)
        {
            if (this.transform.localPosition.x > posScale - 0.1f)
            {
                this.transform.localScale = new Vector3(valueBigScale, valueBigScale, valueBigScale);
                selectTrap.FinishRoll = true;
            }
            else
            {
                this.transform.localScale = new Vector3(valueScale, valueScale, valueScale);
            }
        }
        else
        {
            this.transform.localScale = new Vector3(valueScale, valueScale, valueScale);
        }
    }

    /// <summary>
    /// A press registers only once the roll has settled and roulette mode is on, and only one press
    /// is held until Decalage consumes it. ButtonLeft moves the item toward positive x, matching
    /// the left keys.
    /// </summary>
    public void ButtonLeft()
    {
        if (buttonLeft == false && selectTrap.FinishRoll && selectTrap.ModeRoulette)
        {
            buttonLeft = true;
        }
    }

    public void ButtonRight()
    {
        if (buttonRight == false && selectTrap.FinishRoll && selectTrap.ModeRoulette)
        {
            buttonRight = true;
        }
    }

    /// <summary>
    /// The item turns green if its nameTrap fills any of the player's four slots (row 0 for
    /// Player1, row 1 for Player2), otherwise white. It is recomputed every frame, so it follows
    /// changes to the selection.
    /// </summary>
    private void Coloring()
    {
        if (player == Player.Player1)
        {
            bool ok = false;
            for (int i = 0; i < 4; i++)
            {
                if (GameManager.Instance.TrapsPlayers[0, i] == nameTrap)
                {
                    ok = true;
                }
            }

            if (ok == true)
            {
                this.GetComponent<Image>().color = Color.green;
            }
            else
            {
                this.GetComponent<Image>().color = Color.white;
            }
        }

        if (player == Player.Player2)
        {
            bool ok = false;
            for (int i = 0; i < 4; i++)
            {
                if (GameManager.Instance.TrapsPlayers[1, i] == nameTrap)
                {
                    ok = true;
                }
            }

            if (ok == true)
            {
                this.GetComponent<Image>().color = Color.green;
            }
            else
            {
                this.GetComponent<Image>().color = Color.white;
            }
        }
    }
}
