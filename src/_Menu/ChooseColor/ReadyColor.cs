/*
 * Tracks a ready flag for each of two players on the colour-choice page and shows an indicator
 * image while a player is ready. Once both are ready, it sends the menu to "SelectTrapMulti".
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyColor : MonoBehaviour {

    private MenuControllerV2 menu;

    private bool ready1;
    private bool ready2;

    [SerializeField]
    private Image image1;
    [SerializeField]
    private Image image2;

	// Use this for initialization
	void Start ()
    {
        image1.enabled = false;
        image2.enabled = false;

        ready1 = false;
        ready2 = false;

        menu = GetComponentInParent<MenuControllerV2>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame, so SetNextPage is called again on each frame that both flags stay
        // true.
        if(ready1 && ready2)
        {
            menu.SetNextPage("SelectTrapMulti");
        }
	}

    /// <summary>
    /// Toggles player one's ready state. Becoming ready needs a chosen colour (not PasChoisi) that
    /// differs from player two's, while un-readying needs no check.
    /// </summary>
    public void ChangeReady1True()
    {
        if (ready1 == false)
        {
            if ((GameManager.Instance.PlayerColorJ1 != GameManager.Instance.PlayerColorJ2 &&
                GameManager.Instance.PlayerColorJ1 != ColorPlayer.PasChoisi) == true)
            {
                ready1 = true;
                image1.enabled = true;
            }
        }
        else if(ready1 == true)
        {
            ready1 = false;
            image1.enabled = false;
        }
    }

    /// <summary>
    /// Same toggle for player two, which checks its own colour against PasChoisi.
    /// </summary>
    public void ChangeReady2True()
    {
        if(ready2 == false)
        {
            if ((GameManager.Instance.PlayerColorJ1 != GameManager.Instance.PlayerColorJ2 &&
                GameManager.Instance.PlayerColorJ2 != ColorPlayer.PasChoisi) == true)
            {
                ready2 = true;
                image2.enabled = true;
            }
        }
        else if(ready2 == true)
        {
            ready2 = false;
            image2.enabled = false;
        }
    }

    /// <summary>
    /// These only clear a flag and its image, and never set them.
    /// </summary>
    public void ChangeReady1False()
    {
        if (ready1)
        {
            ready1 = false;
            image1.enabled = false;
        }
    }

    public void ChangeReady2False()
    {
        if (ready2)
        {
            ready2 = false;
            image2.enabled = false;
        }
    }
}
