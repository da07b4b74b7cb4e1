/*
 * Two-player launcher: each player toggles a ready flag, shown by image1 or image2, and the level
 * loads as soon as both flags are set. A player cannot become ready while any of their four slots
 * in GameManager.TrapsPlayers is TRAP.NONE; trying shows their message, which hides after 2.5
 * seconds or when their SelectButtons cursor moves. CheckTab runs every frame before the launch
 * test, so a slot cleared after readying drops that player's flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene2 : MonoBehaviour {

	[SerializeField]
	public bool ready1Active;
	[SerializeField]
	public bool ready2Active;
	[SerializeField]
	private Image image1;
	[SerializeField]
	private Image image2;
	[SerializeField]
	Text message1;
	[SerializeField]
	Text message2;

	float timer1;
	float timer2;
	
	SelectButtons selectButtonJ1;
	int x1,y1;
	int x2,y2;
	SelectButtons selectButtonJ2;
	
	bool message1Actived;
	bool message2Actived;

	void Start () {
        //Find J1
        foreach (SelectButtons button in this.GetComponentsInParent<SelectButtons>())
        {
            // The cursor checks in Update use both references, so one SelectButtons per player is
            // needed above this object.
            if(button.playerControl == Player.Player1)
            {
				selectButtonJ1 =button;
				x1 = selectButtonJ1.BrancheIndex;
                y1 = selectButtonJ1.ButtonIndex;
			}
            if (button.playerControl == Player.Player2)
            {
				selectButtonJ2 =button;
				x2 =selectButtonJ2.BrancheIndex;
                y2 = selectButtonJ2.ButtonIndex;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//timer
		timer1+=Time.deltaTime;
		timer2+=Time.deltaTime;
		
		CheckTab();
		
        // This runs on every frame both flags stay true, so Autosave.Save and the IsSolo write
        // repeat until the scene changes. A LevelToload outside 1 to 3 loads nothing.
        if (ready1Active == true && ready2Active == true)
        {
			Autosave.Save();
			GameManager.Instance.IsSolo=false;
            if (GameManager.Instance.LevelToload == 1)
            {
				SceneManager.LoadScene("_PTS");
				SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Gameplay);
            }
            else if(GameManager.Instance.LevelToload == 2)
            {
				SceneManager.LoadScene("_LVL2");
				SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Gameplay);
            }
            else if (GameManager.Instance.LevelToload == 3)
            {
				SceneManager.LoadScene("_LVL3");
				SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Gameplay);
			}
		}

		//Just for make J2 message display Bugfix
		
        if (timer1 > 2.5f && message1Actived == true)
        {
			message1.gameObject.SetActive(false);
			message1Actived=false;
		}
        if (selectButtonJ1.BrancheIndex != x1 || selectButtonJ1.ButtonIndex != y1)
        {
            if (message1Actived == true)
            {
				message1.gameObject.SetActive(false);
				message1Actived=false;
			}
		}
		if (timer2 > 2.5f && message2Actived == true)
        {
			message2.gameObject.SetActive(false);
			message2Actived=false;
		}
        if (selectButtonJ2.BrancheIndex != x2 || selectButtonJ2.ButtonIndex != y2)
        {
            if (message2Actived == true)
            {
				message2.gameObject.SetActive(false);
				message2Actived=false;
			}
		}
		
	}

	/// <summary>
	/// Toggling off is always allowed; toggling on needs a full row 0. When the row still has an
	/// empty slot, the message is shown and the cursor position saved, even if this click has just
	/// cleared the flag.
	/// </summary>
	public void ClickReady1()
	{
        if (ready1Active == true)
        {
			ready1Active = false;
			image1.gameObject.SetActive(false);
		}
        else if(NoneInTabJ1() == false)
        {
			ready1Active = true;
			image1.gameObject.SetActive(true);
		}
		if (NoneInTabJ1() == true)
        {
			x1=selectButtonJ1.BrancheIndex;
            y1=selectButtonJ1.ButtonIndex;
			message1.gameObject.SetActive(true);
			message1Actived = true;
			timer1=0;
		}
	}

	/// <summary>
	/// Same rules as ClickReady1, applied to row 1, image2 and message2.
	/// </summary>
	public void ClickReady2()
	{
        if (ready2Active == true)
        {
			ready2Active = false;
			image2.gameObject.SetActive(false);
		}
        else if(NoneInTabJ2() == false)
        {
			ready2Active = true;
			image2.gameObject.SetActive(true);
		}
		if (NoneInTabJ2() == true)
        {
			x2=selectButtonJ2.BrancheIndex;
			y2=selectButtonJ2.ButtonIndex;
			message2.gameObject.SetActive(true);
			message2Actived = true;
			timer2=0;
		}
	}

	public void CheckTab()
	{
        if (NoneInTabJ1() == true && ready1Active == true)
        {
			ready1Active = false;
			image1.gameObject.SetActive(false);
		}
        if (NoneInTabJ2() == true && ready2Active == true)
        {
			ready2Active = false;
			image2.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// True as soon as any of the four row-0 slots is TRAP.NONE, so player one's trap set is
	/// incomplete.
	/// </summary>
	bool NoneInTabJ1()
	{
        for (int i=0;i<4;i++)
        {
            if (GameManager.Instance.TrapsPlayers[0,i] == TRAP.NONE)
            {
				return true;
			}
		}
		return false;
	}

	bool NoneInTabJ2()
	{
        for (int i=0;i<4;i++)
        {
            if (GameManager.Instance.TrapsPlayers[1,i] == TRAP.NONE)
            {
				return true;
			}
		}
		return false;
	}
}
