/*
 * Reveals a list of menu buttons. Start makes every Image on each button and every Text beneath it
 * fully transparent. Update then either restores full alpha each frame (FadeInstant) or hands the
 * reveal to each button's ButtonFaderV2 so the buttons fade in one after another. With a positive
 * timerFadeAt, the staggered fade waits that many seconds first. buttonstxt and buttonsImage are
 * scratch arrays reused for whichever button is being processed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixButtonBrancher : MonoBehaviour {

	public enum FadeSettings
	{
		Fade,
		FadeInstant
	}

	//SETTINGS
	 [SerializeField]
	 public GameObject[] buttons;
	 [SerializeField]
	 private FadeSettings fadeSetting;
	//FADE
	   [SerializeField]
	   private float fadeSmooth=0.03f;
	//TIMER
	   [SerializeField]
	   private float timerFadeAt;


	private bool IsTimerFade ;
	private bool AllButtonLaunch;

	private Text[] buttonstxt;
	private Image[] buttonsImage;

	void Start ()
	{
		//Bugfix on nested child init page
		for (int i = 0; i < buttons.Length; i++)
        {
			// Each button is moved under this object and switched on, so it is active before its
			// colors are changed below.
			buttons[i].transform.SetParent(this.transform);
			buttons[i].SetActive(true);
		}
		//Disable Text 
		for (int i = 0; i < buttons.Length; i++)
        {
			// Only Image components on the button itself are fetched, while Text is collected from
			// its children too; alpha goes to 0 and RGB is kept.
			buttonsImage = buttons[i].GetComponents<Image>();
			buttonstxt = buttons[i].GetComponentsInChildren<Text>();
	        if (buttonstxt != null && buttonstxt.Length > 0)
	        {
	            foreach (Text txt in buttonstxt)
	            {
	                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, 0f);
	            }
	        }
	        if (buttonsImage != null && buttonsImage.Length > 0 )
	        {
	            foreach (Image img in buttonsImage)
	            {
	                img.color = new Vector4(img.color.r, img.color.g, img.color.b, 0f);
	            }
	        }


		}
		
        // A zero or negative delay leaves IsTimerFade false, so UpdateFade starts fading on the
        // first frame.
        if (timerFadeAt > 0)
        {
			IsTimerFade=true;
		}
		

	}
	void Update () {
		switch (fadeSetting)
        {
			case FadeSettings.Fade:
			UpdateFade();
			break;
			case FadeSettings.FadeInstant:
			UpdateFadeInstant();
			break;
		}
	}

	void UpdateFade()
	{
        if (IsTimerFade)
        {
			// Once the countdown passes zero it is pinned at 0, and since IsTimerFade stays true,
			// Fade runs on every later frame.
			timerFadeAt -=Time.deltaTime;

            if (timerFadeAt < 0)
            {
				timerFadeAt=0;
				Fade();
			}
		}
        else if(!CheckButtonFading())
        {
			Fade();
		}

        // AllButtonLaunch flips to true once every button reports IsFaded, and nothing here resets
        // it.
        if (CheckButtonFading() && AllButtonLaunch==false)
        {
			AllButtonLaunch=true;
		}
	}

	void UpdateFadeInstant()
	{
		FadeInstant();
	}

	void FadeInstant()
	{
        for (int i=0; i < buttons.Length; i++)
        {
	        buttonsImage = buttons[i].GetComponents<Image>();
	        buttonstxt = buttons[i].GetComponentsInChildren<Text>();
	        if (buttonstxt != null && buttonstxt.Length > 0)
	        {
	            foreach (Text txt in buttonstxt)
	            {
	                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, 1f);
	            }
	        }
	        if (buttonsImage != null && buttonsImage.Length > 0 )
	        {
	            foreach (Image img in buttonsImage)
	            {
	                img.color = new Vector4(img.color.r, img.color.g, img.color.b, 1f);
	            }
	        }
        }
    }

	/// <summary>
	/// Runs once per frame while fading. Button 0 always advances, and each later button advances
	/// only once the one before it reports IsFaded; with three buttons, the second starts only
	/// after the first has finished.
	/// </summary>
	void Fade()
	{
		for (int i=0;i<buttons.Length;i++)
        {
			ButtonFaderV2 previousButtonFade;
            if (i > 0){
				previousButtonFade= buttons[i-1].GetComponent<ButtonFaderV2>();
			}
            else
            {
				previousButtonFade=null;
            }

			ButtonFaderV2 buttonFade=null;
            if (buttons[i].GetComponent<ButtonFaderV2>())
            {
				buttonFade= buttons[i].GetComponent<ButtonFaderV2>();
			}
            else
            {
				Debug.LogError("Essaye d'acceder à un Scripts ButtonFader inexistant !");
			}

			//Make a conditionnal script where the buttons are fading one by one (better graphic)
            
            if (previousButtonFade)
            {
                if (previousButtonFade.IsFaded())
                {
                    buttonFade.Fade(fadeSmooth);
                }
            }
            else
            {
                buttonFade.Fade(fadeSmooth);
            }
            
		}
	}

	bool CheckButtonFading()
	{
		for (int i=0;i<buttons.Length;i++)
        {
			// Every button must carry a ButtonFaderV2 for this check.
			if (!buttons[i].GetComponent<ButtonFaderV2>().IsFaded())
            {
				return false;
            }
		}
		return true;
	}

}
