/*
 * Runs the same stepping carousel for resolution choices under a parent SelectResolution. Each
 * item steps sideways by decalage, wraps at the ends, hides outside a central window and enlarges
 * at posScale. Input is always read for Player1, and there is no open-panel gate and no colouring.
 * Items under one SelectResolution share its FinishRoll, TurnL and TurnR flags: starting a step
 * clears FinishRoll, and an item landing on the centre sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RouletteResolution : MonoBehaviour
{

    /// <summary>
    /// Wrap limits: after a step, an item past valueMax jumps to valueLeft and one past valueMin
    /// jumps to valueRight. With the defaults, 600 becomes -480, a period of nine 120-unit steps.
    /// </summary>
    [SerializeField] private float valueMax = 485f;
    [SerializeField] private float valueMin = -485f;
    /// <summary>
    /// Items outside this x window have their image and text disabled.
    /// </summary>
    [SerializeField] private float valueCacherR = 235f;
    [SerializeField] private float valueCacherL = -235f;
    [SerializeField] private float valueRight = 480f;
    [SerializeField] private float valueLeft = -480f;
    [SerializeField] private float decalage = 120f;
    [SerializeField] private float speedRotation = 300f;
    /// <summary>
    /// Normal scale, centre scale and the centre x, matched within 0.1.
    /// </summary>
    [SerializeField] private float valueScale;
    [SerializeField] private float valueBigScale;
    [SerializeField] private float posScale;

    /// <summary>
    /// Button flags are held until a step starts; the movement flags block new input while a step
    /// runs.
    /// </summary>
    private bool buttonLeft = false;
    private bool buttonRight = false;
    private bool isMovementRight = false;
    private bool isMovementLeft = false;
    private Image image;
    private Text text;
    private SelectResolution selectResolution;
    private float newPosX;

    void Start()
    {
        selectResolution = GetComponentInParent<SelectResolution>();
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    void Update()
    {
        // Cacher and Rescale run every frame, even outside roulette mode.
        if (selectResolution.ModeRoulette)
        {
            Decalage();
        }
        Cacher();
        Rescale();
    }

    private void Decalage()
    {
        // Right inputs start a step toward negative x and left inputs a step toward positive x. A
        // new step starts only when none is running, and a pending button press is cleared when it
        // starts one.
        if (Input.GetAxis("Mouse ScrollWheel") > 0
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, Player.Player1) > 0.8f
                || Input.GetKeyDown(KeyCode.D)
                || Input.GetKeyDown(KeyCode.RightArrow)
                || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, Player.Player1) > 0.8f
                || buttonRight == true)
        {
            if (isMovementRight == false && isMovementLeft == false)
            {
                newPosX = this.transform.localPosition.x - decalage;
                isMovementLeft = true;
                buttonRight = false;
                selectResolution.FinishRoll = false;
                selectResolution.TurnL = true;
            }
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0
            || InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, Player.Player1) < -0.8f
            || Input.GetKeyDown(KeyCode.LeftArrow)
            || Input.GetKeyDown(KeyCode.Q)
            || InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, Player.Player1) < -0.8f
            || buttonLeft == true)
        {
            if (isMovementRight == false && isMovementLeft == false)
            {
                isMovementRight = true;
                buttonLeft = false;
                newPosX = this.transform.localPosition.x + decalage;
                selectResolution.FinishRoll = false;
                selectResolution.TurnR = true;
            }
        }

        // In the scene named "_Menu" the step uses scaled time; elsewhere it uses unscaled time,
        // so the carousel still moves when Time.timeScale is 0. Once x passes newPosX it is
        // snapped onto it, and Reposition checks for a wrap.
        if (isMovementRight == true)
        {
            if (this.transform.localPosition.x > newPosX)
            {
                this.transform.localPosition = new Vector3(newPosX, this.transform.localPosition.y, this.transform.localPosition.z);
                Reposition();
                isMovementRight = false;
            }
            else if (SceneManager.GetActiveScene().name == "_Menu")
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + speedRotation * Time.deltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + speedRotation * Time.unscaledDeltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
        // Mirror of the branch above, toward negative x.
        if (isMovementLeft == true)
        {
            if (this.transform.localPosition.x < newPosX)
            {
                this.transform.localPosition = new Vector3(newPosX, this.transform.localPosition.y, this.transform.localPosition.z);
                Reposition();
                isMovementLeft = false;
            }
            else if (SceneManager.GetActiveScene().name == "_Menu")
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x - speedRotation * Time.deltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x - speedRotation * Time.unscaledDeltaTime,
                this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Runs only when a step ends, so an item may travel past the limits during a move and wraps
    /// afterwards.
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
    /// At exactly a bound both tests pass and the second wins, leaving the item visible.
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
    /// Resting within 0.1 of posScale gives the big scale and sets FinishRoll, which re-enables the
    /// button handlers.
    /// </summary>
    private void Rescale()
    {
        if (this.transform.localPosition.x < posScale + 0.1f)
        {
            if (this.transform.localPosition.x > posScale - 0.1f)
            {
                this.transform.localScale = new Vector3(valueBigScale, valueBigScale, valueBigScale);
                selectResolution.FinishRoll = true;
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
    /// Presses register only after the roll has settled in roulette mode, and are held until
    /// Decalage consumes them; ButtonLeft moves the item toward positive x.
    /// </summary>
    public void ButtonLeft()
    {
        if (buttonLeft == false && selectResolution.FinishRoll && selectResolution.ModeRoulette)
        {
            buttonLeft = true;
        }
    }

    public void ButtonRight()
    {
        if (buttonRight == false && selectResolution.FinishRoll && selectResolution.ModeRoulette)
        {
            buttonRight = true;
        }
    }
}
