/*
 * Collects keyboard, mouse and joystick input once per frame into per-player tables that gameplay
 * code queries by player and InputFocus slot. Each Update clears every table, then walks the
 * serialized inputs list and reads each entry by KeyCode, button name or axis name, as its
 * InputType says, into the cell for its player and focus. About once per unscaled second the
 * joysticks are recounted, which can switch the shared cut mode that moves player 0's controller
 * bindings into another row. The Get* queries only read these tables and return false or 0 while
 * EnableInput is off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton component: one registered instance is kept across scene loads, and any other copy
/// destroys itself in Start.
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Set by the Instance getter or by the first Start to run; Start compares against it to find
    /// duplicates.
    /// </summary>
    private static InputManager instance = null;

    [SerializeField]
    public List<InputsData> inputs = new List<InputsData>();

    /// <summary>
    /// When true and the game is not solo, ButtonName and Axis entries of player 0 are split:
    /// controller-named ones go to row 0 + playerAccumulator and the rest stay in row 0. Entries of
    /// other players are not read at all in this mode.
    /// </summary>
    private bool isCutInput;
    /// <summary>
    /// Gates only the Get* queries; the tables keep refreshing while it is off, so turning it back
    /// on returns current values at once.
    /// </summary>
    private bool enabledInput = true;

    //long array support multiple player
    private bool[,] InputManagerKey;
    /// <summary>
    /// All eight tables are created in Initialized with size [(int)Player.MaxPlayer,
    /// (int)InputFocus.MaxInput] and indexed [player, focus]. Update clears them before refilling,
    /// so a true in a Down or Up table lasts exactly the frame in which Unity reported the press or
    /// release.
    /// </summary>
    private bool[,] InputManagerKeyDown;
    private bool[,] InputManagerKeyUp;

    /// <summary>
    /// Filled from ButtonName entries through Input.GetButton*, which take a name defined in the
    /// project's Input settings rather than a KeyCode.
    /// </summary>
    private bool[,] InputManagerButton;
    private bool[,] InputManagerButtonDown;
    private bool[,] InputManagerButtonUp;

    /// <summary>
    /// The raw table holds GetAxisRaw values and the other holds GetAxis values, which Unity
    /// smooths according to each axis's settings. Both stay 0 unless an entry reads a non-zero
    /// value this frame.
    /// </summary>
    private float[,] InputManagerAxisRaw;
    private float[,] InputManagerAxis;

    /// <summary>
    /// Unscaled seconds since the last joystick recount; see DetectController.
    /// </summary>
    private float updateTimerController = 0.0f;
    /// <summary>
    /// Set in Initialized to the full length of Input.GetJoystickNames(), empty entries included;
    /// CheckController later replaces it with the count of non-empty names only. It limits both
    /// CutControllerPlayer methods and the names CompareNameWithControllerAxis accepts.
    /// </summary>
    private int nbController = 0;

    /// <summary>
    /// Row offset added to player 0's controller-named entries while cut mode is on: with the
    /// starting value 1 they land in row 1, with 0 they stay in row 0. CheckController sets it from
    /// whether the first joystick name is empty.
    /// </summary>
    private int playerAccumulator = 1;

    public bool EnableInput
    {
        get { return enabledInput; }
        set { enabledInput = value; }
    }

    /// <summary>
    /// Lazily creates a host GameObject when none is registered and runs Initialized itself, since
    /// the queries would otherwise index null arrays. A created instance has an empty inputs list,
    /// so it reports nothing until bindings are added. If a scene-placed InputManager has not
    /// reached Start yet, this creates a second one and the scene copy then destroys itself in its
    /// Start.
    /// </summary>
    public static InputManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new GameObject("InputManager").AddComponent<InputManager>();
                instance.Initialized();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }

        private set
        {
            
        }
    }

    /// <summary>
    /// Registers this component when nothing is registered yet. A component made by the Instance
    /// getter is already registered and falls through both branches. Any other copy is destroyed,
    /// which Unity defers to the end of the frame.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            instance.Initialized();
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
            Destroy(gameObject);
    }

    #region Class + Enumerations
    /// <summary>
    /// One binding: inputType selects which Check method reads it, keycode is used only by KeyCode
    /// entries and inputName only by ButtonName and Axis entries, and player with inputFocus picks
    /// the table cell it writes.
    /// </summary>
    [System.Serializable]
    public class InputsData
    {
        public InputType inputType;
        public InputPressType inputPressType;
        public KeyCode keycode;
        public string inputName;
        public InputFocus inputFocus;
        public Player player;

        public InputsData()
        {

        }
        public InputsData(InputType _inputType, InputPressType _inputPressType, KeyCode _keycode, string _inputName, InputFocus _inputFocus, Player _player)
        {
            inputType = _inputType;
            inputPressType = _inputPressType;
            keycode = _keycode;
            inputName = _inputName;
            inputFocus = _inputFocus;
            player = _player;
        }

        /// <summary>
        /// Copies all six fields into a new binding.
        /// </summary>
        public InputsData(InputsData _inputData)
        {
            inputType = _inputData.inputType;
            inputPressType = _inputData.inputPressType;
            keycode = _inputData.keycode;
            inputName = _inputData.inputName;
            inputFocus = _inputData.inputFocus;
            player = _inputData.player;
        }
    }
    /// <summary>
    /// Each value is a column index into the tables. MaxInput is the count that sizes them, not a
    /// usable action, so a new action must take the next value and MaxInput must grow with it.
    /// Unity serializes enum fields as their integer value, so renumbering existing members changes
    /// what stored bindings point to.
    /// </summary>
    public enum InputFocus
    {
        PlayerFront = 0,
        PlayerBack = 1,
        PlayerLeft = 2,
        PlayerRight = 3,
        PlayerHorizontal = 4,
        PlayerVertical = 5,
        TurnVertical = 6,
        TurnHorizontal = 7,
        PauseMenu = 8,
        Fire1 = 9,
        Fire2 = 10,
        Jump = 11,
        ModePlacementTrap = 12,
        PlacementTrap = 13,
        Trap1 = 14,
        Trap2 = 15,
        Trap3 = 16,
        Trap4 = 17,
        Trap1_3 = 18,
        Trap4_2 = 19,
        Sprint = 20,
        CheatMoney = 21,
        CheatPower = 22,
        SellTrap = 23,
        FixedTrap = 24,
        BackInMenu = 25,
        SkipWave = 26,
        TurnRightTrap = 27,
        TurnLeftTrap = 28,
        CancelModePlacementTrap = 29,
        ValidateInTuto = 30,
        MaxInput = 31
    }
    /// <summary>
    /// Selects the Check method that reads an entry; the other two skip it.
    /// </summary>
    public enum InputType
    {
        KeyCode = 0,
        Axis = 1,
        ButtonName = 2
    }
    /// <summary>
    /// Frame reads held state and Down the press frame. Up has no case of its own: the release
    /// checks run for every KeyCode and ButtonName entry whatever its press type, so an Up entry
    /// only ever sets the Up table. Axis entries ignore this field.
    /// </summary>
    public enum InputPressType
    {
        Frame = 0,
        Down = 1,
        Up = 2
    }
    #endregion

    /// <summary>
    /// Both overloads of each query read the same cell. The int overloads let callers loop over
    /// focus indices; outside 0 to MaxInput - 1, or with a player outside the rows, they throw
    /// IndexOutOfRangeException while input is enabled.
    /// </summary>
    public bool GetKeyInput(InputFocus _input, Player _player)
    {
        if(enabledInput)
            return InputManagerKey[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetKeyInput(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerKey[((int)_player), _indexInput];
        return false;
    }
    /// <summary>
    /// True only in the frame the bound key went down, and only for entries whose press type is
    /// Down.
    /// </summary>
    public bool GetKeyInputDown(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerKeyDown[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetKeyInputDown(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerKeyDown[((int)_player), _indexInput];
        return false;
    }
    /// <summary>
    /// Set for any KeyCode entry whose key was released this frame, regardless of that entry's
    /// press type.
    /// </summary>
    public bool GetKeyInputUp(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerKeyUp[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetKeyInputUp(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerKeyUp[((int)_player), _indexInput];
        return false;
    }
    /// <summary>
    /// In cut mode player 0's controller buttons are stored in row 0 + playerAccumulator, so with
    /// the offset at 1 they are read here with the Player whose value is 1.
    /// </summary>
    public bool GetButtonInput(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerButton[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetButtonInput(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerButton[((int)_player), _indexInput];
        return false;
    }
    public bool GetButtonInputDown(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerButtonDown[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetButtonInputDown(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerButtonDown[((int)_player), _indexInput];
        return false;
    }
    public bool GetButtonInputUp(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerButtonUp[((int)_player), ((int)_input)];
        return false;
    }
    public bool GetButtonInputUp(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerButtonUp[((int)_player), _indexInput];
        return false;
    }
    /// <summary>
    /// Returns 0 both while input is disabled and when no entry read a non-zero value this frame;
    /// callers cannot tell the two apart.
    /// </summary>
    public float GetAxisRawInput(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerAxisRaw[((int)_player), ((int)_input)];
        return 0.0f;
    }
    public float GetAxisRawInput(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerAxisRaw[((int)_player), _indexInput];
        return 0.0f;
    }
    public float GetAxisInput(InputFocus _input, Player _player)
    {
        if (enabledInput)
            return InputManagerAxis[((int)_player), ((int)_input)];
        return 0.0f;
    }
    public float GetAxisInput(int _indexInput, Player _player)
    {
        if (enabledInput)
            return InputManagerAxis[((int)_player), _indexInput];
        return 0.0f;
    }
    /// <summary>
    /// Polls Unity's joystick key names for buttons 0 to 19 of the given joystick, held, pressed or
    /// released, then seven axes named j + index + suffix. For index 2 that is joystick 2 button 0
    /// through joystick 2 button 19, then j2Horizontal and the rest. Each axis name must exist in
    /// the Input settings, because Input.GetAxis throws ArgumentException for an unknown name.
    /// </summary>
    public bool IsControllerUsed(int indexController)
    {
        for (int i = 0; i < 20; ++i)
        {
            if (Input.GetKeyDown("joystick " + indexController + " button " + i))
                return true;

            if (Input.GetKeyUp("joystick " + indexController + " button " + i))
                return true;

            if (Input.GetKey("joystick " + indexController + " button " + i))
                return true;
        }

        if (Input.GetAxis("j" + indexController + "Horizontal") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Vertical") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "HorizontalArrow") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "VerticalArrow") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "X Rot") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Y Rot") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Fire1") != 0.0f)
            return true;


        return false;
    }

    /// <summary>
    /// Same test as the indexed overload, but its loop bound limits it to joystick 1.
    /// </summary>
    public bool IsControllerUsed()
    {
        for (int i = 1; i < 2; ++i)
        {
            for (int j = 0; j < 20; ++j)
            {
                if (Input.GetKeyDown("joystick " + i + " button " + j))
                    return true;

                if (Input.GetKeyUp("joystick " + i + " button " + j))
                    return true;

                if (Input.GetKey("joystick " + i + " button " + j))
                    return true;
            }

            if (Input.GetAxis("j" + i + "Horizontal") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Vertical") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "HorizontalArrow") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "VerticalArrow") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "X Rot") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Y Rot") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Fire1") != 0.0f)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The button half of IsControllerUsed(int): any of buttons 0 to 19 held, pressed or released.
    /// </summary>
    public bool IsControllerButtonUsed(int indexController)
    {
        for (int i = 0; i < 20; ++i)
        {
            if (Input.GetKeyDown("joystick " + indexController + " button " + i))
                return true;

            if (Input.GetKeyUp("joystick " + indexController + " button " + i))
                return true;

            if (Input.GetKey("joystick " + indexController + " button " + i))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Checks joysticks 1 to 3; CheckButton uses it to decide whether controller-named bindings are
    /// read in cut mode.
    /// </summary>
    public bool IsControllerButtonUsed()
    {
        for (int i = 1; i < 4; ++i)
        {
            for (int j = 0; j < 20; ++j)
            {
                if (Input.GetKeyDown("joystick " + i + " button " + j))
                    return true;

                if (Input.GetKeyUp("joystick " + i + " button " + j))
                    return true;

                if (Input.GetKey("joystick " + i + " button " + j))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The axis half of IsControllerUsed(int); a smoothed axis can stay non-zero for some frames
    /// after the stick is released.
    /// </summary>
    public bool IsControllerAxisUsed(int indexController) 
    {
        if (Input.GetAxis("j" + indexController + "Horizontal") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Vertical") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "HorizontalArrow") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "VerticalArrow") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "X Rot") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Y Rot") != 0.0f)
            return true;

        if (Input.GetAxis("j" + indexController + "Fire1") != 0.0f)
            return true;

        return false;
    }

    /// <summary>
    /// Checks joysticks 1 and 2; CheckAxis uses it as the gate for controller axis bindings in cut
    /// mode.
    /// </summary>
    public bool IsControllerAxisUsed()
    {
        for (int i = 1; i < 3; ++i)
        {
            if (Input.GetAxis("j" + i + "Horizontal") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Vertical") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "HorizontalArrow") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "VerticalArrow") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "X Rot") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Y Rot") != 0.0f)
                return true;

            if (Input.GetAxis("j" + i + "Fire1") != 0.0f)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Recounts joysticks from Input.GetJoystickNames, where a slot can hold an empty name. When
    /// GameManager.Instance.IsSolo is false, two or more non-empty names turn cut mode off and
    /// fewer turn it on; then, with cut mode on, playerAccumulator becomes 0 if slot 0's name is
    /// empty, else 1. Example: slot 0 empty and slot 1 named gives nbTmp 1, so cut mode turns on
    /// with offset 0. In solo play only nbController changes.
    /// </summary>
    private void CheckController()
    {
        string[] names = Input.GetJoystickNames();
        // True only when slot 0 holds an empty name; it does not count anything.
        bool oneControllerConnected = false;
        int nbTmp = 0;

        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == string.Empty)
            {
                if(i == 0)
                    oneControllerConnected = true;
            }
            else
            {
                nbTmp += 1;
            }
        }

        if(isCutInput && nbTmp >= 2 && !GameManager.Instance.IsSolo)
        {
            isCutInput = false;
        }
        else if(!isCutInput && nbTmp < 2 && !GameManager.Instance.IsSolo)
        {
            isCutInput = true;
        }

        if (isCutInput && !GameManager.Instance.IsSolo)
            playerAccumulator = oneControllerConnected ? 0 : 1;

        nbController = nbTmp;
    }

    /// <summary>
    /// Like IsKeyBoardUsed, but a held key counts only when joystick 1 shows no activity, because
    /// Input.anyKey is also true for held joystick buttons.
    /// </summary>
    public bool IsKeyBoardUsedAgainstController()
    {
        if (Input.GetAxis("kHorizontal") != 0.0f)
            return true;

        if (Input.GetAxis("kVertical") != 0.0f)
            return true;

        if (Input.GetAxis("kFire1") != 0.0f)
            return true;

        if (Input.GetAxis("kFire2") != 0.0f)
            return true;

        if (Input.GetAxis("kFire3") != 0.0f)
            return true;

        if (Input.GetAxis("kJump") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse X") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse Y") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse ScrollWheel") != 0.0f)
            return true;

        if (Input.anyKey && !IsControllerUsed()) 
            return true;

        return false;
    }

    /// <summary>
    /// Checks the k-prefixed and mouse axes, then falls back to Input.anyKey, which is also true
    /// for held mouse and joystick buttons.
    /// </summary>
    public bool IsKeyBoardUsed()
    {
        if (Input.GetAxis("kHorizontal") != 0.0f)
            return true;

        if (Input.GetAxis("kVertical") != 0.0f)
            return true;

        if (Input.GetAxis("kFire1") != 0.0f)
            return true;

        if (Input.GetAxis("kFire2") != 0.0f)
            return true;

        if (Input.GetAxis("kFire3") != 0.0f)
            return true;

        if (Input.GetAxis("kJump") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse X") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse Y") != 0.0f)
            return true;

        if (Input.GetAxis("Mouse ScrollWheel") != 0.0f)
            return true;

        if (Input.anyKey)
            return true;

        return false;
    }

    /// <summary>
    /// Toggles cut mode: turning it on is refused when two or more controllers were counted, and
    /// turning it off always succeeds. Outside solo play CheckController can override the result at
    /// its next recount.
    /// </summary>
    public void CutControllerPlayer()
    {
        if (!isCutInput)
        {
            if (nbController < 2)
            {
                isCutInput = true;
            }
            else
                isCutInput = false;
        }
        else
        {
            isCutInput = false;
        }
    }

    /// <summary>
    /// The request is overridden to false when nbController is 2 or more, so this can enable cut
    /// mode only with fewer than two controllers.
    /// </summary>
    public void CutControllerPlayer(bool enabled)
    {
        if (nbController >= 2)
            enabled = false;

        isCutInput = enabled;
    }

    public bool GetCutInput()
    {
        return isCutInput;
    }

    /// <summary>
    /// Must run once before Update or any query reads the tables; the Instance getter and Start
    /// both call it when they register an instance.
    /// </summary>
    private void Initialized()
    {
        InputManagerKey         = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerKeyDown     = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerKeyUp       = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerButton      = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerButtonDown  = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerButtonUp    = new bool[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerAxisRaw     = new float[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];
        InputManagerAxis        = new float[(int)Player.MaxPlayer, (int)InputFocus.MaxInput];

        nbController = Input.GetJoystickNames().Length;

        for (int i = 0; i < (int)Player.MaxPlayer; ++i)
            for (int j = 0; j < (int)InputFocus.MaxInput; ++j)
            {
                InitManagerKey(i, j);
                InitManagerButton(i, j);
                InitManagerAxis(i, j);
            }
    }
    private void InitManagerKey(int i, int j)
    {
        InputManagerKey[i, j]       = false;
        InputManagerKeyDown[i, j]   = false;
        InputManagerKeyUp[i, j]     = false;
    }
    private void InitManagerAxis(int i, int j)
    {
        InputManagerAxisRaw[i, j]   = 0.0f;
        InputManagerAxis[i, j]      = 0.0f;
    }
    private void InitManagerButton(int i, int j)
    {
        InputManagerButton[i, j]        = false;
        InputManagerButtonDown[i, j]    = false;
        InputManagerButtonUp[i, j]      = false;
    }
    /// <summary>
    /// Frame and Down states are read only while Input.anyKey is true. The release check sits
    /// outside that guard because on the release frame the key is no longer held, so anyKey can be
    /// false then.
    /// </summary>
    private void CheckKeyCode(int i)
    {
        if (inputs[i].inputType == InputType.KeyCode)
        {
            if (Input.anyKey)
            {
                switch (inputs[i].inputPressType)
                {
                    case InputPressType.Frame:
                    {
                        if (Input.GetKey(inputs[i].keycode))
                            InputManagerKey[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                        break;
                    }
                    case InputPressType.Down:
                    {
                        if (Input.GetKeyDown(inputs[i].keycode))
                            InputManagerKeyDown[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                        break;
                    }
                }
            }

            if (Input.GetKeyUp(inputs[i].keycode))
                InputManagerKeyUp[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
        }
    }
    /// <summary>
    /// Outside cut mode every ButtonName entry writes to its own player's row. In cut mode only
    /// player 0 passes the player + 1 &lt; 2 test: an entry whose name starts with j is read only
    /// while a button of joysticks 1 to 3 is active and lands in row 0 + playerAccumulator, and any
    /// other entry is read into row 0 by the second branch. A j entry with no joystick button
    /// active reaches neither branch and stays false.
    /// </summary>
    private void CheckButton(int i)
    {
        //player with keyboard
        if (inputs[i].inputType == InputType.ButtonName && !isCutInput)
        {
            if (Input.anyKey)
            {
                switch (inputs[i].inputPressType)
                {
                    case InputPressType.Frame:
                    {
                        if (Input.GetButton(inputs[i].inputName))
                            InputManagerButton[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                        break;
                    }
                    case InputPressType.Down:
                    {
                        if (Input.GetButtonDown(inputs[i].inputName))
                            InputManagerButtonDown[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                        break;
                    }
                    default:
                        break;
                }                    
            }

            if (Input.GetButtonUp(inputs[i].inputName))
                InputManagerButtonUp[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
        }
        //player with controller
        else if (inputs[i].inputType == InputType.ButtonName && isCutInput && ((int)inputs[i].player + 1 < 2))
        {
            if (IsControllerButtonUsed() && CompareNameWithControllerButton(inputs[i].inputName))
            {
                if (Input.anyKey)
                {
                    switch (inputs[i].inputPressType)
                    {
                        case InputPressType.Frame:
                        {
                            if (Input.GetButton(inputs[i].inputName))
                                InputManagerButton[((int)inputs[i].player + playerAccumulator), ((int)inputs[i].inputFocus)] = true;
                            break;
                        }
                        case InputPressType.Down:
                        {
                            if (Input.GetButtonDown(inputs[i].inputName))
                                InputManagerButtonDown[((int)inputs[i].player + playerAccumulator), ((int)inputs[i].inputFocus)] = true;
                            break;
                        }
                        default:
                            break;
                    }
                }

                if (Input.GetButtonUp(inputs[i].inputName))
                    InputManagerButtonUp[((int)inputs[i].player + playerAccumulator), ((int)inputs[i].inputFocus)] = true;
            }
            else if((int)inputs[i].player == 0 && !CompareNameWithControllerButton(inputs[i].inputName))
            {
                if (Input.anyKey)
                {
                    switch (inputs[i].inputPressType)
                    {
                        case InputPressType.Frame:
                        {
                            if (Input.GetButton(inputs[i].inputName))
                                InputManagerButton[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                            break;
                        }
                        case InputPressType.Down:
                        {
                            if (Input.GetButtonDown(inputs[i].inputName))
                                InputManagerButtonDown[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
                            break;
                        }
                        default:
                            break;
                    }
                }

                if (Input.GetButtonUp(inputs[i].inputName))
                    InputManagerButtonUp[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = true;
            }
        }
    }
    /// <summary>
    /// Only non-zero readings are stored, so the last non-zero entry for a cell wins. In cut mode,
    /// for player 0: while an axis of joysticks 1 or 2 moves, every entry that is not a keyboard or
    /// mouse axis goes to row 0 + playerAccumulator. Otherwise entries that are not axes of
    /// joysticks 1 to nbController go to row 0, which includes keyboard axes read while a stick
    /// moves.
    /// </summary>
    private void CheckAxis(int i)
    {
        //player with keyboard
        if (inputs[i].inputType == InputType.Axis && !isCutInput)
        {
            if (Input.GetAxisRaw(inputs[i].inputName) != 0.0f)
                InputManagerAxisRaw[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = Input.GetAxisRaw(inputs[i].inputName);

            if (Input.GetAxis(inputs[i].inputName) != 0.0f)
                InputManagerAxis[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = Input.GetAxis(inputs[i].inputName);
        }
        //player with controller
        else if (inputs[i].inputType == InputType.Axis && isCutInput && ((int)inputs[i].player + 1 < 2))
        {
            if (IsControllerAxisUsed() && !CompareNameWithKeyAxis(inputs[i].inputName))
            {
                if (Input.GetAxisRaw(inputs[i].inputName) != 0.0f)
                    InputManagerAxisRaw[((int)inputs[i].player + playerAccumulator), ((int)inputs[i].inputFocus)] = Input.GetAxisRaw(inputs[i].inputName);

                if (Input.GetAxis(inputs[i].inputName) != 0.0f)
                    InputManagerAxis[((int)inputs[i].player + playerAccumulator), ((int)inputs[i].inputFocus)] = Input.GetAxis(inputs[i].inputName);
            }
            else if ((int)inputs[i].player == 0 && !CompareNameWithControllerAxis(inputs[i].inputName))
            {
                if (Input.GetAxisRaw(inputs[i].inputName) != 0.0f)
                    InputManagerAxisRaw[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = Input.GetAxisRaw(inputs[i].inputName);

                if (Input.GetAxis(inputs[i].inputName) != 0.0f)
                    InputManagerAxis[((int)inputs[i].player), ((int)inputs[i].inputFocus)] = Input.GetAxis(inputs[i].inputName);
            }
        }
    }
    /// <summary>
    /// The keyboard and mouse axis names, the same ones IsKeyBoardUsed polls.
    /// </summary>
    private bool CompareNameWithKeyAxis(string name)
    {
        if ("kHorizontal" == name) return true;
        if ("kVertical" == name) return true;
        if ("kFire1" == name) return true;
        if ("kFire2" == name) return true;
        if ("kFire3" == name) return true;
        if ("kJump" == name) return true;
        if ("Mouse X" == name) return true;
        if ("Mouse Y" == name) return true;
        if ("Mouse ScrollWheel" == name) return true;
        return false;
    }
    /// <summary>
    /// Builds names for joysticks 1 to nbController; with nbController 2 it accepts j1Horizontal
    /// through j2Fire1. With nbController 0 nothing matches, so every player-0 axis entry can reach
    /// row 0 in CheckAxis.
    /// </summary>
    private bool CompareNameWithControllerAxis(string name)
    {
        for(int i = 1; i <= nbController; ++i)
        {
            if ("j" + i + "Horizontal" == name) return true;
            if ("j" + i + "Vertical" == name) return true;
            if ("j" + i + "HorizontalArrow" == name) return true;
            if ("j" + i + "VerticalArrow" == name) return true;
            if ("j" + i + "X Rot" == name) return true;
            if ("j" + i + "Y Rot" == name) return true;
            if ("j" + i + "Fire1" == name) return true;
        }
        return false;
    }
    /// <summary>
    /// Treats any name starting with j as a controller binding; reading name[0] throws
    /// IndexOutOfRangeException on an empty name.
    /// </summary>
    private bool CompareNameWithControllerButton(string name)
    {
        if (name[0] == 'j') return true;
        return false;
    }
    /// <summary>
    /// Also requires the second character to be the digit for indexController, so only indices 0 to
    /// 9 can match; index 2 compares name[1] with 2. The name needs at least two characters.
    /// </summary>
    private bool CompareNameWithControllerButton(string name, int indexController)
    {
        if (name[0] == 'j' && name[1] == (char)('0' + indexController)) return true;
        return false;
    }

    /// <summary>
    /// Uses unscaled time so the recount keeps running while Time.timeScale is 0. The timer is
    /// reset to 0 instead of subtracting one second, so recounts come slightly more than a second
    /// apart.
    /// </summary>
    private void DetectController()
    {
        updateTimerController += Time.unscaledDeltaTime;
        if(updateTimerController > 1.0f)
        {
            CheckController();
            updateTimerController = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (instance != this) return; // doublon détruit en fin de frame : pas de tableaux
        //Detect new controller add
        DetectController();

        // Clearing every cell first gives the Down and Up tables their one-frame lifetime and lets
        // axes fall back to 0 when no entry reads a value.
        for (int i = 0; i < (int)Player.MaxPlayer; ++i)
            for (int j = 0; j < (int)InputFocus.MaxInput; ++j)
            {
                InitManagerKey(i, j);
                InitManagerButton(i, j);
                InitManagerAxis(i, j);
            }

        //Retrieving input 
        for (int i = 0; i < inputs.Count; ++i)
        {
            // Each entry passes through all three checks, but only the one matching its inputType
            // writes anything.
            CheckKeyCode(i);
            CheckButton(i);
            CheckAxis(i);
        }
    }
}
