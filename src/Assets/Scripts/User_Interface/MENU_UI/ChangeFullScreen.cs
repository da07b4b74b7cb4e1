/*
 * Toggles Screen.fullScreen from a UI button and mirrors the mode in the validate object. Start
 * syncs the object once, so it matches the mode the game opened in.
 */
using UnityEngine;


public class ChangeFullScreen : MonoBehaviour {

    [SerializeField]
    GameObject validate;
    
    void Start()
    {
        if (Screen.fullScreen == true)
        {
            validate.SetActive(true);
        }
        else
        {
            validate.SetActive(false);
        }
    }

    public void Change()
    {
        if (Screen.fullScreen == true)
        {
            Screen.fullScreen = false;
            validate.SetActive(false);
        }
        else if (Screen.fullScreen == false)
        {
            Screen.fullScreen = true;
            validate.SetActive(true);
        }
    }
}
