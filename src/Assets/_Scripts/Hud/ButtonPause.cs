/*
 * Handles the pause menu's buttons: resume the game, restart the current scene, or return to the
 * main menu. Each one clears the pause flag and sets Time.timeScale back to 1. Restart and Back
 * also reset the achievement counters and the victory and defeat flags, and switch the music list
 * before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPause : MonoBehaviour {

    private GameObject pause;
        
	// Use this for initialization
	void Start () 
    {
        // The menu root is found once by its "Menu" tag so that Resume can destroy it.
        pause = GameObject.FindGameObjectWithTag("Menu");
	}
	
    public void Resume()
    {
        Time.timeScale = 1;
        GameManager.Instance.InPause = false;
        Destroy(pause);
        // Locks the cursor again for gameplay once the menu is gone.
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void Restart()
    {
        GameManager.Instance.InPause = false;

        // The singletons are reset by hand before the reload, so the new run starts from wave 0
        // with a timer of 60.
        WaveManager.Instance.WaveInProgress = false;
        WaveManager.Instance.CurrentWave = 0;
        WaveManager.Instance.Timer = 60;
        SoundManagerV2.ClearOtherSoundList();
        SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Gameplay);

        SceneController.Instance.IsDefeat = false;
        SceneController.Instance.IsVictory = false;

        // Without this, a scene reloaded from pause would start frozen.
        Time.timeScale = 1;
        AchievementsManager.Instance.CompteurBarricade = 0;
        AchievementsManager.Instance.GoldSpent = 0;
        AchievementsManager.Instance.GoldForReparation = 0;
        AchievementsManager.Instance.Victory = false;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Back()
    {
        GameManager.Instance.InPause = false;
        SoundManagerV2.ClearOtherSoundList();
        SoundManagerV2.PlaySoundList(SoundManagerV2.SoundList.Title);
        Time.timeScale = 1;
        AchievementsManager.Instance.CompteurBarricade = 0;
        AchievementsManager.Instance.GoldSpent = 0;
        AchievementsManager.Instance.GoldForReparation = 0;
        AchievementsManager.Instance.Victory = false;
        SceneController.Instance.IsDefeat = false;
        SceneController.Instance.IsVictory = false;
        SceneManager.LoadScene("_Menu");
    }

}
