/*
 * Drives one player's keyboard, controller and mouse navigation over UI elements grouped into
 * branches, each a list of buttons. Start spawns a highlight frame from selectionRef and fits it
 * over the current element. Each Update counts down an unscaled delay, and only once it has run
 * out reads direction input, mouse hover and numeric typing, refitting the frame whenever the
 * branch or button index changed. Confirm input is read every frame regardless of the delay and
 * invokes the current element's Button onClick. CheckTypeButton caches whether the current element
 * is a Slider, a Text or neither, which decides whether left and right change branch or adjust the
 * slider, and whether typing is captured.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectButtons : MonoBehaviour
{
    [System.Serializable]
    public class ButtonsRef
    {
        /// <summary>
        /// Elements of one branch in the order vertical input steps through them.
        /// </summary>
        public GameObject[] buttons;
    }

    #region SerializedFields
    [SerializeField]
    private float inputDelay = 0.2f;

    [SerializeField]
    private float sliderValueUpdate = 0.05f;

    [SerializeField]
    private List<ButtonsRef> buttonsBranch;

    [SerializeField]
    private bool isMouseInteraction = true;

    [SerializeField]
    public Player playerControl;

    [SerializeField]
    private GameObject selectionRef;

    [SerializeField]
    private float sliderdelay;
    #endregion

    #region Fields
    [HideInInspector]
    public GameObject selection;

    /// <summary>
    /// Element last recorded by CheckTypeButton; hovering plays the selection sound only when the
    /// hovered element sits at a different position from it.
    /// </summary>
    private GameObject lastButton;

    /// <summary>
    /// Remaining lockout in seconds; navigation, hover and typing run only once it is at or below
    /// zero.
    /// </summary>
    private float delay;

    /// <summary>
    /// Working copy of the current slider's value, loaded by CheckTypeButton and written back to
    /// the Slider after every step.
    /// </summary>
    private float sliderValue;

    /// <summary>
    /// Indices the frame was last fitted to, compared each unlocked frame with brancheIndex and
    /// buttonIndex to detect a move.
    /// </summary>
    private int currentBranchIndex;

    private int currentButtonIndex;

    private bool isOnMouse;

    /// <summary>
    /// typeof(Slider), typeof(Text) or typeof(GameObject) for the current element; it stays null
    /// until CheckTypeButton first runs after a move or hover, so until then the starting element
    /// is treated as a plain button.
    /// </summary>
    private System.Type typeButton;

    /// <summary>
    /// The frame's original sprite, restored whenever the current element has no ChangeSelected.
    /// </summary>
    private Sprite basicSprite;

    /// <summary>
    /// Text being typed into the current Text element, loaded from that element when it becomes
    /// current.
    /// </summary>
    private string inTextSelection = string.Empty;

    #endregion

    #region Properties

    /// <summary>
    /// Index into buttonsBranch, with buttonIndex indexing that branch's buttons. The public
    /// setters apply values without bounds checks; CheckButtonIndex runs only during navigation.
    /// </summary>
    private int brancheIndex;

    private int buttonIndex;

    public int BrancheIndex { get => brancheIndex; set => brancheIndex = value; }

    public int ButtonIndex { get => buttonIndex; set => buttonIndex = value; }

    public List<ButtonsRef> ButtonsBranch { get => buttonsBranch; set => buttonsBranch = value; }

    #endregion

    /// <summary>
    /// The sprite is captured before ResizeSelectionImage, because that call may swap in a
    /// ChangeSelected sprite.
    /// </summary>
    void Start()
    {
        selection = Instantiate(selectionRef, this.gameObject.transform) as GameObject;
        basicSprite = selection.GetComponent<Image>().sprite;
        ResizeSelectionImage();
        if (playerControl == Player.Player2)
        {
            InputManager.Instance.CutControllerPlayer(true);
        }
    }

    void Update()
    {
        // The countdown runs before the check, so the frame on which it reaches zero already reads
        // input.
        CountDelay();

        if (delay <= 0)
        {
            UpdateButton();

            // This also catches indices written from outside through BrancheIndex and ButtonIndex,
            // such as by SelectTrap, but only on a frame where the delay has expired.
            if (currentBranchIndex != brancheIndex ||
                currentButtonIndex != buttonIndex)
            {
                ResizeSelectionImage();
                currentBranchIndex = brancheIndex;
                currentButtonIndex = buttonIndex;
            }
        }

        // Confirm is outside the delay check, so pressing right after a move still activates the
        // newly selected element.
        GetInput();
    }

    /// <summary>
    /// Returns the TRAP from a ChooseTrap on the current element, else from a ChooseTrap2, and
    /// TRAP.NONE when it has neither.
    /// </summary>
    public TRAP GetTrapButton()
    {
        if (buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChooseTrap>())
        {
            return buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChooseTrap>().getTrap();
        }

        if (buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChooseTrap2>())
        {
            return buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChooseTrap2>().getTrap();
        }

        return TRAP.NONE;
    }

    public GameObject GetButtonGameObject()
    {
        return buttonsBranch[brancheIndex].buttons[buttonIndex];
    }

    /// <summary>
    /// Sizes the frame to 1.1 times the element's width and 1.25 times its height, or 1.1 both ways
    /// when ChangeSelected supplies the sprite; a 200x40 button gets a 220x50 frame, or 220x44 with
    /// ChangeSelected. Anchors and pivot are copied so the sizeDelta applies the same way as on the
    /// element, then the frame is placed at the element's world position.
    /// </summary>
    private void ResizeSelectionImage()
    {
        float resizeX = 1.1f;

        float resizeY = 1.25f;

        if (buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChangeSelected>()!=null)
        {
            selection.GetComponent<Image>().sprite = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<ChangeSelected>().Selecteur;

            resizeY = 1.1f;
        }
        else
        {
            selection.GetComponent<Image>().sprite = basicSprite;
        }

        // Scale is reset so the frame's size comes from sizeDelta alone.
        selection.transform.localScale = Vector3.one;

        selection.GetComponent<RectTransform>().sizeDelta
            = new Vector2(buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<RectTransform>().sizeDelta.x * resizeX, buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<RectTransform>().sizeDelta.y * resizeY);

        selection.GetComponent<RectTransform>().anchorMin = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<RectTransform>().anchorMin;

        selection.GetComponent<RectTransform>().anchorMax = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<RectTransform>().anchorMax;

        selection.GetComponent<RectTransform>().pivot = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<RectTransform>().pivot;

        selection.transform.position = buttonsBranch[brancheIndex].buttons[buttonIndex].transform.position;
    }

    #region Input
    /// <summary>
    /// On a slider, left and right change its value, so horizontal input cannot leave the branch
    /// from there; any other element moves between branches.
    /// </summary>
    private void HorizontalAxis()
    {
        if (typeButton == typeof(Slider))
        {
            HorizontalAxisSlider();
        }
        else
        {
            HorizontalAxisButton();
        }
    }

    /// <summary>
    /// Right is D, the right arrow (Player1 only), a Trap4_2 axis of exactly 1 or PlayerHorizontal
    /// at 0.5 or more, and left mirrors this with Q; right wins when both hold. The branch index
    /// wraps, so with 3 branches right from 2 gives 0 and left from 0 gives 2. CheckButtonIndex
    /// then clamps buttonIndex to the new branch, so index 4 entering a 3-button branch becomes 2.
    /// </summary>
    private void HorizontalAxisButton()
    {
        if (playerControl == Player.Player1)
        {
            //Clavier
            if (Input.GetKey(KeyCode.D) ||
                Input.GetKey(KeyCode.RightArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) >= 0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (brancheIndex + 1 >= buttonsBranch.Count)
                {
                    brancheIndex = 0;
                    CheckButtonIndex();
                }
                else
                {
                    brancheIndex += 1;
                    CheckButtonIndex();
                }
                // The lockout is set before CheckTypeButton reloads type, slider value or text for
                // the new element.
                delay = inputDelay;
                CheckTypeButton();
            }
            else if (Input.GetKey(KeyCode.Q) ||
                Input.GetKey(KeyCode.LeftArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) <= -0.5f)

            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (brancheIndex - 1 < 0)
                {
                    brancheIndex = buttonsBranch.Count - 1;
                    CheckButtonIndex();
                }
                else
                {
                    brancheIndex -= 1;
                    CheckButtonIndex();
                }
                delay = inputDelay;
                CheckTypeButton();
            }
        }
        else if (playerControl == Player.Player2)
        {
            //Controller
            if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) >= 0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (brancheIndex + 1 >= buttonsBranch.Count)
                {
                    brancheIndex = 0;
                    CheckButtonIndex();
                }
                else
                {
                    brancheIndex += 1;
                    CheckButtonIndex();
                }
                delay = inputDelay;
                CheckTypeButton();
            }
            else if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) <= -0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (brancheIndex - 1 < 0)
                {
                    brancheIndex = buttonsBranch.Count - 1;
                    CheckButtonIndex();
                }
                else
                {
                    brancheIndex -= 1;
                    CheckButtonIndex();
                }
                delay = inputDelay;
                CheckTypeButton();
            }
        }
    }

    /// <summary>
    /// Uses the same inputs as branch navigation. Each step sets the delay to sliderdelay, moves
    /// sliderValue by sliderValueUpdate and clamps it to 0..1, for example 0.97 + 0.05 becomes 1,
    /// then writes it to the Slider.
    /// </summary>
    private void HorizontalAxisSlider()
    {
        if (playerControl == Player.Player1)
        {
            //Clavier
            if (Input.GetKey(KeyCode.D) ||
                Input.GetKey(KeyCode.RightArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) >= 0.5f)
            {
                delay = sliderdelay;
                SoundManagerV2.PlaySound("SelectionButton");
                sliderValue += sliderValueUpdate;
                if (sliderValue > 1)
                {
                    sliderValue = 1;
                }

                buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>().value = sliderValue;
            }
            else if (Input.GetKey(KeyCode.Q) ||
                Input.GetKey(KeyCode.LeftArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) <= -0.5f)
            {
                delay = sliderdelay;
                SoundManagerV2.PlaySound("SelectionButton");
                sliderValue -= sliderValueUpdate;
                if (sliderValue < 0)
                {
                    sliderValue = 0;
                }

                buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>().value = sliderValue;
            }
        }
        else if (playerControl == Player.Player2)
        {
            //Controller
            if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) >= 0.5f)
            {
                delay = sliderdelay;
                SoundManagerV2.PlaySound("SelectionButton");
                sliderValue += sliderValueUpdate;
                if (sliderValue > 1)
                {
                    sliderValue = 1;
                }

                buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>().value = sliderValue;
            }
            else if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap4_2, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerHorizontal, playerControl) <= -0.5f)
            {
                delay = sliderdelay;
                SoundManagerV2.PlaySound("SelectionButton");
                sliderValue -= sliderValueUpdate;
                if (sliderValue < 0)
                {
                    sliderValue = 0;
                }

                buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>().value = sliderValue;
            }
        }
    }

    /// <summary>
    /// Vertical input has only the button form; sliders get no special vertical handling.
    /// </summary>
    private void VerticalAxis()
    {
        VerticalAxisButton();
    }

    /// <summary>
    /// Up is Z, the up arrow, a Trap1_3 axis of exactly 1 or PlayerVertical at 0.5 or more, and
    /// down mirrors this with S. Up from index 0 moves to the previous branch (wrapping) and stays
    /// at index 0, its first button. Down from the last button moves to the next branch and keeps
    /// the same index unless CheckButtonIndex clamps it: leaving index 3 for a 2-button branch
    /// gives 1, and for a 6-button branch stays 3.
    /// </summary>
    private void VerticalAxisButton()
    {
        if (playerControl == Player.Player1)
        {
            //Clavier
            if (Input.GetKey(KeyCode.Z) ||
                Input.GetKey(KeyCode.UpArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap1_3, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerVertical, playerControl) >= 0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (buttonIndex - 1 < 0)
                {
                    if (brancheIndex - 1 < 0)
                    {
                        brancheIndex = buttonsBranch.Count - 1;
                    }
                    else
                    {
                        brancheIndex -= 1;
                    }

                    CheckButtonIndex();
                }
                else
                {
                    buttonIndex -= 1;
                }

                delay = inputDelay;
                CheckTypeButton();
            }
            else if (Input.GetKey(KeyCode.S) ||
                Input.GetKey(KeyCode.DownArrow) ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap1_3, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerVertical, playerControl) <= -0.5f)
            {

                SoundManagerV2.PlaySound("SelectionButton");
                if (buttonIndex + 1 >= buttonsBranch[brancheIndex].buttons.Length)
                {

                    if (brancheIndex + 1 >= buttonsBranch.Count)
                    {
                        brancheIndex = 0;
                    }
                    else
                    {
                        brancheIndex += 1;
                    }

                    CheckButtonIndex();
                }
                else
                {
                    buttonIndex += 1;
                }

                delay = inputDelay;
                CheckTypeButton();
            }
        }
        else if (playerControl == Player.Player2)
        {
            //Controller
            if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap1_3, playerControl) == 1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerVertical, playerControl) >= 0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (buttonIndex - 1 < 0)
                {
                    if (brancheIndex - 1 < 0)
                    {
                        brancheIndex = buttonsBranch.Count - 1;
                    }
                    else
                    {
                        brancheIndex -= 1;
                    }

                    CheckButtonIndex();
                }
                else
                {
                    buttonIndex -= 1;
                }

                delay = inputDelay;
                CheckTypeButton();
            }
            else if (InputManager.Instance.GetAxisInput(InputManager.InputFocus.Trap1_3, playerControl) == -1 ||
                InputManager.Instance.GetAxisInput(InputManager.InputFocus.PlayerVertical, playerControl) <= -0.5f)
            {
                SoundManagerV2.PlaySound("SelectionButton");
                if (buttonIndex + 1 >= buttonsBranch[brancheIndex].buttons.Length)
                {

                    if (brancheIndex + 1 >= buttonsBranch.Count)
                    {
                        brancheIndex = 0;
                    }
                    else
                    {
                        brancheIndex += 1;
                    }

                    CheckButtonIndex();
                }
                else
                {
                    buttonIndex += 1;
                }

                delay = inputDelay;
                CheckTypeButton();
            }
        }
    }

    /// <summary>
    /// Mouse movement shows the cursor. A key press or any nonzero raw axis hides it, except on a
    /// left or right click, since Input.anyKeyDown also counts mouse buttons. While the cursor is
    /// visible, each element's Image corners form a rectangle tested against Input.mousePosition. A
    /// hit selects that element without setting the delay. The loops do not stop at a hit, so when
    /// rectangles overlap the later element wins.
    /// </summary>
    private void UpdateMouseInteraction()
    {
        //actualiser le curseur
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            Cursor.visible = true;
        }
        //cacher le curseur si input meta
        else if (Input.anyKeyDown
            || InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Trap1_3, playerControl) != 0 ||
                InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.Trap4_2, playerControl) != 0 ||
                  InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.TurnVertical, playerControl) != 0 ||
                      InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.TurnHorizontal, playerControl) != 0 ||
                          InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.PlayerVertical, playerControl) != 0 ||
                          InputManager.Instance.GetAxisRawInput(InputManager.InputFocus.PlayerHorizontal, playerControl) != 0)
        {
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1))
            {
                Cursor.visible = false;
            }
        }
        
        //interaction de la souris
        if (Cursor.visible)
        {
            // isOnMouse is cleared on each pass, so a click confirms only while the pointer is
            // over some element.
            isOnMouse = false;
            if (isMouseInteraction)
            {
                for (int i = 0; i < buttonsBranch.Count; i++)
                {
                    for (int j = 0; j < buttonsBranch[i].buttons.Length; j++)
                    {
                        Vector3[] arrayPoint = new Vector3[4];
                        buttonsBranch[i].buttons[j].GetComponent<Image>().rectTransform.GetWorldCorners(arrayPoint);
                        if (new Rect(arrayPoint[0], arrayPoint[2] - arrayPoint[0]).Contains(Input.mousePosition))
                        {
                            if (lastButton != null && lastButton.transform.position != buttonsBranch[i].buttons[j].transform.position)
                            {
                                SoundManagerV2.PlaySound("SelectionButton");
                            }

                            brancheIndex = i;

                            buttonIndex = j;

                            CheckTypeButton();

                            isOnMouse = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the first character of this frame's Input.inputString is taken, and only if it is a
    /// digit or '.'; otherwise Backspace removes the last character. Typing 5 after "1." gives
    /// "1.5". The whole buffer is written back each call, and since this runs only once the delay
    /// has expired, keys typed during the lockout after a move are lost.
    /// </summary>
    private void UpdateTextContent()
    {
        var newIn = string.Empty;

        if (Input.inputString.Length > 0 && (Input.inputString[0] >= '0' && Input.inputString[0] <= '9' || Input.inputString[0] == '.'))
        {
            newIn += Input.inputString[0];
        }
        else if (Input.GetKeyDown(KeyCode.Backspace) && inTextSelection.Length > 0)
        {
            inTextSelection = inTextSelection.Remove(inTextSelection.Length - 1);
        }

        if (newIn != string.Empty)
        {
            inTextSelection += newIn;
        }

        buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Text>().text = inTextSelection;
    }

    /// <summary>
    /// Mouse handling runs after the keyboard axes, so a hover in the same frame overrides a
    /// keyboard move. Horizontal and vertical can both step in one frame on diagonal input.
    /// </summary>
    private void UpdateButton()
    {
        HorizontalAxis();

        VerticalAxis();

        UpdateMouseInteraction();

        if (typeButton == typeof(Text))
        {
            UpdateTextContent();
        }
    }

    /// <summary>
    /// Player1 confirms with Return, Space, the InputManager Jump button or a left click while over
    /// an element; Player2 confirms with Jump only. Only elements with a Button react. In the
    /// "_Menu" scene the press sound is skipped while the parent KnowInTransi reports inTransi, but
    /// onClick still fires, and that scene needs a KnowInTransi among the parents.
    /// </summary>
    private void GetInput()
    {
        if (playerControl == Player.Player1)
        {
            if (Input.GetKeyDown(KeyCode.Return) ||
                (Input.GetMouseButtonDown(0) && isOnMouse) ||
                InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, playerControl) ||
                Input.GetKeyDown(KeyCode.Space))
            {
                if (buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Button>())
                {
                    if (SceneManager.GetActiveScene().name == "_Menu")
                    {
                        if (!GetComponentInParent<KnowInTransi>().inTransi)
                        {
                            SoundManagerV2.PlaySound("PressButton");
                        }
                    }
                    else
                    {
                        SoundManagerV2.PlaySound("PressButton");
                    }
                    buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Button>().onClick.Invoke();
                }
            }
        }
        else if(playerControl == Player.Player2)
        {
            if (InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.Jump, playerControl))
            {
                if (buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Button>())
                {
                    if (SceneManager.GetActiveScene().name == "_Menu")
                    {
                        if (!GetComponentInParent<KnowInTransi>().inTransi)
                        {
                            SoundManagerV2.PlaySound("PressButton");
                        }
                    }
                    else
                    {
                        SoundManagerV2.PlaySound("PressButton");
                    }
                    buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Button>().onClick.Invoke();
                }
            }
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Unscaled time keeps the countdown running when Time.timeScale is 0.
    /// </summary>
    private void CountDelay()
    {
        if (delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Clamps only the upper bound to the branch's last button; negative indices are left
    /// unchanged.
    /// </summary>
    private void CheckButtonIndex()
    {
        if (buttonIndex >= buttonsBranch[brancheIndex].buttons.Length)
        {
            buttonIndex = buttonsBranch[brancheIndex].buttons.Length - 1;
        }
    }

    /// <summary>
    /// Slider is tested before Text, so an element with both counts as a Slider. The cached value
    /// or text is loaded so adjusting or typing continues from the element's current content.
    /// </summary>
    private void CheckTypeButton()
    {
        typeButton = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>() != null ? typeof(Slider)
            : buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Text>() != null ? typeof(Text) : typeof(GameObject);

        lastButton = buttonsBranch[brancheIndex].buttons[buttonIndex];

        if (typeButton == typeof(Slider))
        {
            sliderValue = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Slider>().value;
        }
        else if (typeButton == typeof(Text))
        {
            inTextSelection = buttonsBranch[brancheIndex].buttons[buttonIndex].GetComponent<Text>().text;
        }
    }
    #endregion

}
