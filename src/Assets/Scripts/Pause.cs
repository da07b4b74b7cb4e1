/*
 * Opens and closes the pause menu from input polled every frame. Start loads the menu prefab from
 * Resources; EnterPause instantiates it to pause and destroys the copy to resume. Pausing unlocks
 * the cursor and sets Time.timeScale to 0, and resuming reverses both. The player who pressed is
 * stored in GameManager, and nothing toggles on the "_Menu" scene or after a victory or defeat.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    /// <summary>
    /// Prefab loaded from Resources; it must exist under the name "MenuPause".
    /// </summary>
    private GameObject menuPause;
    /// <summary>
    /// The live menu instance; its presence is what marks the game as paused here.
    /// </summary>
    private GameObject pause;

    //----------------------------------------------------
    // NAME : Start()
    // DESCRIPTION : func Unity Start
    // PARAMETERS : none
    //----------------------------------------------------
    void Start()
    {
        menuPause = Resources.Load("MenuPause") as GameObject;
    }

    //----------------------------------------------------
    // NAME : EnterPause()
    // DESCRIPTION : Called to enter pause
    // PARAMETERS : none
    //----------------------------------------------------

    private void EnterPause()
    {
        // && binds tighter than ||, so the InPause test applies only to Player1's key: the key can
        // only open the menu, while a gamepad button from either player toggles it both ways.
        if (SceneManager.GetActiveScene().name != "_Menu"
              && (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.PauseMenu, Player.Player1) && !GameManager.Instance.InPause
                   || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.PauseMenu, Player.Player1)
                    || InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.PauseMenu, Player.Player2)))
        {
            // Player1 is checked first, so if both players press in the same frame Player1 is
            // recorded.
            if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.PauseMenu, Player.Player1) ||
                InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.PauseMenu, Player.Player1))
            {
                GameManager.Instance.PlayerPause = Player.Player1;
            }
            else if (InputManager.Instance.GetKeyInputDown(InputManager.InputFocus.PauseMenu, Player.Player2) ||
                InputManager.Instance.GetButtonInputDown(InputManager.InputFocus.PauseMenu, Player.Player2))
            {
                GameManager.Instance.PlayerPause = Player.Player2;
            }

            // Presses during a victory or defeat are ignored, though PlayerPause has already been
            // updated above.
            if (!SceneController.Instance.IsDefeat && !SceneController.Instance.IsVictory)
            {
                // A destroyed Unity object compares equal to null, so a menu removed elsewhere
                // reopens on the next press.
                if (pause != null)
                {
                    GameManager.Instance.InPause = false;

                    Cursor.lockState = CursorLockMode.Locked;
                    Destroy(pause);
                    Time.timeScale = 1;
                }
                else if (pause == null)
                {
                    Cursor.lockState = CursorLockMode.None;
                    pause = (GameObject)Instantiate(menuPause, new Vector3(0, 0, 0), Quaternion.identity);
                    GameManager.Instance.InPause = true;
                    // With timeScale at 0, Update still runs, so this input check keeps working
                    // while paused.
                    Time.timeScale = 0;
                }
            }
        }
    }

    //----------------------------------------------------
    // NAME : Update()
    // DESCRIPTION : unity func. Update every frame
    // PARAMETERS : none
    //----------------------------------------------------
    void Update()
    {
        EnterPause();
    }
}
