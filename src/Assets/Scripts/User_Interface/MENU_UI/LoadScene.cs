/*
 * Starts a solo game from the menu once player one has filled all four trap slots; otherwise it
 * plays an error sound and shows message. The message hides again after 2.5 seconds, or as soon as
 * the parent SelectButtons cursor leaves the branch and button position recorded at the failed
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {

	[SerializeField]
	Text message;
	
	SelectButtons selectButton;

	int x,y;
	float timer;

	bool messageActived;

	void Start () {
		selectButton = GetComponentInParent<SelectButtons>();
		x=selectButton.BrancheIndex;
		y=selectButton.ButtonIndex;
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		
		if (timer > 2.5f && messageActived == true)
        {
			message.gameObject.SetActive(false);
			messageActived=false;
		}
		if (selectButton.BrancheIndex !=x || selectButton.ButtonIndex != y)
        {
            if (messageActived == true)
            {
				message.gameObject.SetActive(false);
				messageActived=false;
			}
		}
	}

	public void LoadPlayScene()
	{
		
        if (CheckTrapComplet() == true)
        {
			Autosave.Save();
			GameManager.Instance.IsSolo=true;
            // A LevelToload other than 1, 2 or 3 loads nothing, though the save and the IsSolo
            // change have already happened.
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
        else
        {
			x=selectButton.BrancheIndex;
			y=selectButton.ButtonIndex;
			SoundManagerV2.PlaySound("ErrorMenu");
			timer=0;
			message.gameObject.SetActive(true);
			messageActived=true;
			
		}
	}

	/// <summary>
	/// True only when none of the four slots in row 0 is TRAP.NONE.
	/// </summary>
	bool CheckTrapComplet()
	{
        for (int i = 0; i < 4; i++)
        {
            if (GameManager.Instance.TrapsPlayers[0, i] == TRAP.NONE)
            {
				return false;
			}
        }
		return true;
	}
}
