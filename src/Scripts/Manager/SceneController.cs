/*
 * Singleton that handles scene loading and the end of a level. It maps the inspector scene list to
 * 1-based indices and remembers the current scene name and index. On victory or defeat it shows
 * the matching result panel, switches music, unlocks the cursor and freezes time. OnLevelWasLoaded
 * clears both end flags on each load. SplitScreen separately lays out two cameras side by side or
 * stacked, depending on IsVertical.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneController : MonoBehaviour
{
    [SerializeField]
    string[] scenes;

    Dictionary<uint, string> sceneIndexAcces;
    private bool isVictory;
    private bool isDefeat;
    float timerEnd;
    GameObject Cam;
    bool isVertical = true;
    string currentScene;
    uint currentIndexScene;

    static SceneController instance = null;
    static public SceneController Instance
    {
        get
        {
            if (instance == null)
            {
                // The current scene name is read from the active scene, so ReloadScene works
                // before any LoadScene call.
                instance = new GameObject("SceneManager").AddComponent<SceneController>();
                instance.Initialized();
                instance.InitCurrentScene();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public bool IsVertical
    {
        get { return isVertical; }
        set { isVertical = value; }
    }
    public bool IsVictory
    {
        get { return isVictory; }
        set { isVictory = value; }
    }
    public bool IsDefeat
    {
        get { return isDefeat; }
        set { isDefeat = value; }
    }
    // Use this for initialization
    void Start()
    {
        isVertical = true;

        Multi();

        if (instance == null)
        {
            instance = this;
            instance.Initialized();
            instance.InitCurrentScene();
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(gameObject);  // on supprime le doublon
        }
    }

    public void LoadScene(string _sceneName)
    {
        SceneManager.LoadScene(_sceneName);
        // Name and index are recorded right after the load request. A name missing from scenes
        // gives index 0.
        currentScene = _sceneName;
        currentIndexScene = GetIndexFromSceneName(_sceneName);
    }

    public string GetCurrentSceneName()
    {
        return currentScene;
    }

    public uint GetCurrentSceneIndex()
    {
        return currentIndexScene;
    }

    public uint GetIndexFromSceneName(string _sceneName)
    {
        // Linear search by value. Since keys start at 1, returning 0 marks a name that was not
        // found.
        foreach (KeyValuePair<uint, string> scene in sceneIndexAcces)
        {
            if (scene.Value == _sceneName)
            {
                return scene.Key;
            }
        }

        return 0;
    }

    public string GetSceneNameFromIndex(uint _sceneIndex)
    {
        // Throws KeyNotFoundException for 0 or any index past the end of the list.
        return sceneIndexAcces[_sceneIndex];
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(currentScene);
    }

    void Initialized()
    {
        sceneIndexAcces = new Dictionary<uint, string>();
        for (int i = 0; i < scenes.Length; i++)
        {
            // The shift by one means that in a two-entry list the first name gets 1 and the second
            // gets 2, leaving 0 free as the not-found value.
            sceneIndexAcces[(uint)i + 1] = scenes[i];
        }
    }

    void InitCurrentScene()
    {
        Scene scene = SceneManager.GetActiveScene();

        currentScene = scene.name;
    }

    void Multi()
    {
    }

    void OnLevelWasLoaded(int level)
    {
        // Reset on every scene load so a new level does not start in an ended state.
        isVictory = false;
        isDefeat = false;
    }
    public void SplitScreen(GameObject Cam1, GameObject Cam2)
    {
        if (IsVertical)
        {
            // Vertical split: each camera takes half the width at full height, with a 60-degree
            // field of view.
            Cam1.GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
            Cam1.GetComponent<Camera>().fieldOfView = 60;

            Cam2.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
            Cam2.GetComponent<Camera>().fieldOfView = 60;

            // Removing the second camera's listener leaves a single AudioListener active.
            Destroy(Cam2.GetComponent<AudioListener>());
        }

        else
        {
            // Horizontal split: Cam1 is placed from mid-height upward and Cam2 fills the bottom
            // half. The field of view drops to 30 for the shorter view.
            Cam1.GetComponent<Camera>().rect = new Rect(0, 0.5f, 1, 1);
            Cam1.GetComponent<Camera>().fieldOfView = 30;

            Cam2.GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.5f);
            Cam2.GetComponent<Camera>().fieldOfView = 30;

            Destroy(Cam2.GetComponent<AudioListener>());
        }
    }

    public void Victory()
    {
        timerEnd = 2.0f;
        IsVictory = true;

		SoundManagerV2.StopCurrentPlayList();
		SoundManagerV2.PlaySound("Victoire");

        // Expects a scene object named Vic_Def with a Victory child holding Stats1J and Stats2J.
        // The stats panel is chosen by solo or two-player mode.
        GameObject Image = GameObject.Find("Vic_Def");
        GameObject canvasVictory = Image.transform.FindChild("Victory").gameObject;
        GameObject Stats;
        if (GameManager.Instance.IsSolo)
        {
            Stats = canvasVictory.transform.FindChild("Stats1J").gameObject;
        }
        else
        {

            Stats = canvasVictory.transform.FindChild("Stats2J").gameObject;
        }
        Stats.SetActive(true);
        canvasVictory.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        // A time scale of 0 freezes gameplay behind the panel, and the unlocked cursor lets the
        // player use it.
        Time.timeScale = 0;

        /* ACHIEVEMENT MANAGER */

        if (GameManager.Instance.LevelToload == 1)
            AchievementsManager.Instance.Level1Finish = true;
        else if (GameManager.Instance.LevelToload == 2)
            AchievementsManager.Instance.Level2Finish = true;
        else if (GameManager.Instance.LevelToload == 3)
            AchievementsManager.Instance.Level3Finish = true;
        // Only levels 1 to 3 set a completion flag, but the end-game achievement check runs for
        // any level.
        AchievementsManager.Instance.AchievEndGame();
    }
    public void Defeat()
    {
        timerEnd = 2.0f;
        IsDefeat = true;

		SoundManagerV2.StopCurrentPlayList();
		SoundManagerV2.PlaySound("Defaite");

        GameObject Image = GameObject.Find("Vic_Def");
        GameObject canvasLoose = Image.transform.FindChild("Loose").gameObject;
        GameObject Stats;
        if (GameManager.Instance.IsSolo)
        {
            Stats = canvasLoose.transform.FindChild("Stats1J").gameObject;
        }
        else
        {

            Stats = canvasLoose.transform.FindChild("Stats2J").gameObject;
        }
        Stats.SetActive(true);
        canvasLoose.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 0;
        AchievementsManager.Instance.AchievEndGame();
    }
}
