/*
 * Keeps one persistent manager that tracks play counters and fifteen one-time achievements, and
 * restores earlier unlocks from a JSON config file when its Start runs. Gameplay code sets
 * counters and flags through the properties, then calls AchievKills, AchievGolds or AchievEndGame.
 * Each Get… check reports true only for an achievement that is still locked and whose condition
 * now holds. For each achievement earned, the caller sets the unlocked flag, copies every flag
 * into tabBoolAchievement, calls Autosave.Save and queues a popup. Each group call ends with
 * AllAchiev, which awards the last achievement once the other fourteen are unlocked, and Update
 * shows queued popups one at a time through the ToolTip component found by tag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.IO;

/// <summary>
/// Start must run before any Achiev… call, because InitAchievmentData, called only from Start, is
/// the one place that creates achievList and achievmentsData; the Instance getter alone does not
/// create them.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    /// <summary>
    /// Size of tabBoolAchievement. Achievement indices run from 0 to 14, and the switch in Start
    /// and UpdateTabBoolAchievement must use the same index for each achievement.
    /// </summary>
    private const int nbAchievement = 15;
    [SerializeField]
    private AchievmentsData[] achievments = new AchievmentsData[0];
    [Serializable]
    private struct AchievmentsData
    {
        public string name;
        public Image image;
    }
    /// <summary>
    /// First-in, first-out queue of popups waiting to be shown: unlocks add entries at the end and
    /// Update removes them from index 0.
    /// </summary>
    private List<AchievSystem> achievList;
    /// <summary>
    /// Name-to-image map built from achievments; if a name appears twice, the image of its last
    /// occurrence wins.
    /// </summary>
    private Dictionary<string, Image> achievmentsData;
    private static AchievementsManager instance = null; //singleton

    /// <summary>
    /// Key/value strings read from the JSON file by Import, kept in file order; the achievement
    /// loop in Start depends on that order.
    /// </summary>
    private List<KeyValueStore> entries = new List<KeyValueStore>();
    [Serializable]
    private struct KeyValueStore
    {
        public string key;
        public string value;
    }

    /// <summary>
    /// Indexed copy of the unlocked flags, exposed through TabBoolAchievement. Only the loading
    /// loop in Start, InitTabBoolAchievement and UpdateTabBoolAchievement write it.
    /// </summary>
    private bool[] tabBoolAchievement = new bool[nbAchievement];

    public static AchievementsManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The scene's own manager when its Start has not run yet (it loads the saved achievements there), else a new one
                instance = FindObjectOfType<AchievementsManager>();
                // A manager created here starts with an empty achievments array, so its image map
                // will be empty unless the inspector data is supplied some other way.
                if (instance == null)
                    instance = new GameObject("AchievementsManager").AddComponent<AchievementsManager>();
                // Its Start later sees instance already equal to itself, so it still loads the
                // file instead of destroying itself.
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
        private set { }
    }

    /// <summary>
    ///  Import the data from a JSON file (synchroniously)
    /// </summary>
    /// <returns> True if the <see cref="JSONObject "> is valid and the file has been imported, false otherwise</returns>
    private bool Import(JSONObject source)
    {
        //check if we have a valid source
        if (!source.ContainsKey("locale") || source["locale"].Type != JSONValueType.String || !source.ContainsKey("keys") || source["keys"].Type != JSONValueType.Object)
        {
            // Rejects the source and adds nothing unless locale is a string and keys is an object;
            // the locale value itself is never read.
            return false;
        }

        //import each key
        foreach (KeyValuePair<string, JSONValue> pair in source["keys"].Obj)
        {
            // Values that are not JSON strings are skipped, so counters and flags only load when
            // the file stores them as text, for example "42" or "True".
            if (pair.Value.Type == JSONValueType.String)
            {
                // Appends rather than replaces, so every call adds its keys again after any
                // already present.
                this.entries.Add(new KeyValueStore { key = pair.Key, value = pair.Value.Str });
            }
        }

        return true;
    }

    void Start()
    {
        // Loads for the first manager, including one the Instance getter already found or created
        // before this Start ran; any other copy is destroyed below.
        if (instance == null || instance == this)
        {
            // If this file is absent, nothing is loaded and every flag and counter keeps its
            // default.
            string path = Application.dataPath + "/_Contents/Config/achievement.json";
            if (File.Exists(path))
            {
                string toLoad = System.IO.File.ReadAllText(path);
                JSONObject mainObject = JSONObject.Parse(toLoad);
                // The result of Import is ignored; an invalid source adds no entries, so the loop
                // below does nothing.
                Import(mainObject);
                for (int i = 0; i < entries.Count; i++)
                {
                    // An achievement key counts only at the list position equal to its number. For
                    // example, Achievement3 takes effect only as the fourth entry, so the file
                    // must list Achievement0 to Achievement14 first and in that order.
                    if (entries[i].key == "Achievement" + i)
                    {
                        // Only the exact text True unlocks. Any other value, such as true or
                        // False, takes the else branch and leaves the achievement locked.
                        if (entries[i].value == "True")
                        {
                            // Each case sets both the array slot and the matching unlocked flag;
                            // the slot numbers are the same as in UpdateTabBoolAchievement.
                            switch (i)
                            {
                                case 0:
                                    tabBoolAchievement[0] = get10kills_achievements_unlocked = true;
                                    break;
                                case 1:
                                    tabBoolAchievement[1] = get100kills_achievements_unlocked = true;
                                    break;
                                case 2:
                                    tabBoolAchievement[2] = get1000kills_achievements_unlocked = true;
                                    break;
                                case 3:
                                    tabBoolAchievement[3] = get53596kills_achievements_unlocked = true;
                                    break;
                                case 4:
                                    tabBoolAchievement[4] = get10000goldSpent_achievements_unlocked = true;
                                    break;
                                case 5:
                                    tabBoolAchievement[5] = get10000goldSaved_achievements_unlocked = true;
                                    break;
                                case 6:
                                    tabBoolAchievement[6] = get10000goldForReparation_achievements_unlocked = true;
                                    break;
                                case 7:
                                    tabBoolAchievement[7] = getVictoryWithNexusTo1Life_achievemnts_unlocked = true;
                                    break;
                                case 8:
                                    tabBoolAchievement[8] = getVictoryWithNexusToFullLife_achievements_unlocked = true;
                                    break;
                                case 9:
                                    tabBoolAchievement[9] = getVictoryInSolo_achievements_unlocked = true;
                                    break;
                                case 10:
                                    tabBoolAchievement[10] = getVictoryInMulti_achievements_unlocked = true;
                                    break;
                                case 11:
                                    tabBoolAchievement[11] = getVictoryWithoutBarricade_achievements_unlocked = true;
                                    break;
                                case 12:
                                    tabBoolAchievement[12] = getUnlockedAllAchievements_achievements_unlocked = true;
                                    break;
                                case 13:
                                    tabBoolAchievement[13] = getTurorial_unlocked = true;
                                    break;
                                case 14:
                                    tabBoolAchievement[14] = getLevels_achievement_unlocked = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Only the array slot is cleared here; the unlocked flag keeps its
                            // default of false.
                            tabBoolAchievement[i] = false;
                        }
                    }
                    // Counter and level keys match at any position, regardless of the index test
                    // used for achievement keys above.
                    if (entries[i].key == "enemysKilled")
                    {
                        enemysKilled = Convert.ToInt32(entries[i].value);
                    }
                    if (entries[i].key == "level1Finish")
                    {
                        // For each level key, values other than True or False leave the level flag
                        // unchanged.
                        if (entries[i].value == "False")
                        {
                            level1Finish = false;
                        }
                        else if (entries[i].value == "True")
                        {
                            level1Finish = true;
                        }
                    }
                    if (entries[i].key == "level2Finish")
                    {
                        if (entries[i].value == "False")
                        {
                            level2Finish = false;
                        }
                        else if (entries[i].value == "True")
                        {
                            level2Finish = true;
                        }
                    }
                    if (entries[i].key == "level3Finish")
                    {
                        if (entries[i].value == "False")
                        {
                            level3Finish = false;
                        }
                        else if (entries[i].value == "True")
                        {
                            level3Finish = true;
                        }
                    }
                    // Tested after every entry, so this is set once all three level keys have been
                    // read as True. From then on GetLevels reports false for the whole session.
                    if (level1Finish && level2Finish && level3Finish)
                    {
                        getAllLevels_unlocked = true;
                    }
                }
            }
            instance = this;
            // Builds the image map and an empty popup queue; this must happen before any Achiev…
            // method runs.
            instance.InitAchievmentData();
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Returns null after logging an error when the name was not in the inspector array.
    /// </summary>
    public Image GetAchievmentsImage(string name)
    {
        if (achievmentsData.ContainsKey(name))
        {
            return achievmentsData[name];
        }
        else
        {
            Debug.LogError("Vous tentez de charger unen image qui n'existe pas ou n'est pas référencé !");
            return null;
        }
    }

    /// <summary>
    /// Returns the live array rather than a copy, so a caller that writes into it changes the
    /// manager's state.
    /// </summary>
    public bool[] TabBoolAchievement
    {
        get { return tabBoolAchievement; }
    }

    /// <summary>
    /// Clears only the array; the unlocked flags keep their values.
    /// </summary>
    private void InitTabBoolAchievement()
    {
        for (int i = 0; i < nbAchievement; i++)
        {
            tabBoolAchievement[i] = false;
        }
    }

    /// <summary>
    /// Copies each unlocked flag into its fixed slot, the same mapping Start uses when loading,
    /// then calls Autosave.Save. Every newly unlocked achievement passes through here, so the save
    /// runs once per unlock; three unlocks in one call save three times.
    /// </summary>
    private void UpdateTabBoolAchievement()
    {
        tabBoolAchievement[0] = get10kills_achievements_unlocked;
        tabBoolAchievement[1] = get100kills_achievements_unlocked;
        tabBoolAchievement[2] = get1000kills_achievements_unlocked;
        tabBoolAchievement[3] = get53596kills_achievements_unlocked;
        tabBoolAchievement[4] = get10000goldSpent_achievements_unlocked;
        tabBoolAchievement[5] = get10000goldSaved_achievements_unlocked;
        tabBoolAchievement[6] = get10000goldForReparation_achievements_unlocked;
        tabBoolAchievement[7] = getVictoryWithNexusTo1Life_achievemnts_unlocked;
        tabBoolAchievement[8] = getVictoryWithNexusToFullLife_achievements_unlocked;
        tabBoolAchievement[9] = getVictoryInSolo_achievements_unlocked;
        tabBoolAchievement[10] = getVictoryInMulti_achievements_unlocked;
        tabBoolAchievement[11] = getVictoryWithoutBarricade_achievements_unlocked;
        tabBoolAchievement[12] = getUnlockedAllAchievements_achievements_unlocked;
        tabBoolAchievement[13] = getTurorial_unlocked;
        tabBoolAchievement[14] = getLevels_achievement_unlocked;
        Autosave.Save();
    }

    /// <summary>
    /// Clears the fifteen unlocked flags and then saves through UpdateTabBoolAchievement. Counters,
    /// level flags and getAllLevels_unlocked are left as they are.
    /// </summary>
    private void ResetAchievement()
    {
        get10kills_achievements_unlocked = false;
        get100kills_achievements_unlocked = false;
        get1000kills_achievements_unlocked = false;
        get53596kills_achievements_unlocked = false;
        get10000goldSpent_achievements_unlocked = false;
        get10000goldSaved_achievements_unlocked = false;
        get10000goldForReparation_achievements_unlocked = false;
        getVictoryWithNexusTo1Life_achievemnts_unlocked = false;
        getVictoryWithNexusToFullLife_achievements_unlocked = false;
        getVictoryInSolo_achievements_unlocked = false;
        getVictoryInMulti_achievements_unlocked = false;
        getVictoryWithoutBarricade_achievements_unlocked = false;
        getUnlockedAllAchievements_achievements_unlocked = false;
        getTurorial_unlocked = false;
        getLevels_achievement_unlocked = false;
        UpdateTabBoolAchievement();
    }

    private void InitAchievmentData()
    {
        // Both collections are recreated on each call, so anything already queued in achievList is
        // discarded.
        achievmentsData = new Dictionary<string, Image>();
        achievList = new List<AchievSystem>();
        for (int i = 0; i < achievments.Length; i++)
        {
            achievmentsData[achievments[i].name] = achievments[i].image;
        }
    }
    /// <summary>
    /// Set by the first unlock, so Update opens that first popup at once without asking the tooltip
    /// whether it has finished.
    /// </summary>
    private bool isFirstCall = false;
    /// <summary>
    /// Becomes true once the first popup is shown and is never reset, so every later popup waits
    /// for ToolTip.IsFinished.
    /// </summary>
    private bool isFirstCalled = false;
    /// <summary>
    /// Tooltip found through the ToolTip tag at each unlock; Update does nothing until an unlock
    /// has set it.
    /// </summary>
    private RectTransform rect;
    private void Update()
    {
        if (rect != null)
        {
            // Example: two achievements unlocked in one call queue A and then B. The next frame
            // opens A through this branch, and B waits in the branch below until the tooltip
            // reports finished.
            if (isFirstCall && achievList.Count > 0 && !isFirstCalled)
            {
                // A queued entry without an image uses the text-only StartOpen overload.
                if (achievList[0].image != null)
                {
                    rect.GetComponent<ToolTip>().StartOpen(achievList[0].txt, achievList[0].image);
                }
                else
                {
                    rect.GetComponent<ToolTip>().StartOpen(achievList[0].txt);
                }
                achievList.RemoveAt(0);
                isFirstCalled = true;
            }
            else if (achievList.Count > 0 && rect.GetComponent<ToolTip>().IsFinished())
            {
                // At most one entry opens per frame, and only after the previous tooltip has
                // finished.
                if (achievList[0].image != null)
                {
                    rect.GetComponent<ToolTip>().StartOpen(achievList[0].txt, achievList[0].image);
                }
                else
                {
                    rect.GetComponent<ToolTip>().StartOpen(achievList[0].txt);
                }
                achievList.RemoveAt(0);
            }
        }
    }

    private int enemysKilled = 0;//variable to know the number of ennemies killed, you must update it in a manager for creating new variable

    public int EnemysKilled
    {
        get
        {
            return enemysKilled;
        }

        set
        {
            enemysKilled = value;
        }
    }

    private bool get10kills_achievements_unlocked = false;
    /// <summary>
    /// Reports true only while this achievement is locked and enemysKilled has reached 10. It never
    /// sets the flag itself; AchievKills does that after a true result.
    /// </summary>
    public bool Get10Kills()
    {
        if (!get10kills_achievements_unlocked)
        {
            if (enemysKilled >= 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool get100kills_achievements_unlocked = false;
    /// <summary>
    /// Same rule with a threshold of 100; the higher tiers below use 1000 and 53596.
    /// </summary>
    public bool Get100Kills()
    {
        if (!get100kills_achievements_unlocked)
        {
            if (enemysKilled >= 100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool get1000kills_achievements_unlocked = false;
    public bool Get1000Kills()
    {
        if (!get1000kills_achievements_unlocked)
        {
            if (enemysKilled >= 1000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool get53596kills_achievements_unlocked = false;
    public bool Get53596Kills()
    {
        if (!get53596kills_achievements_unlocked)
        {
            if (enemysKilled >= 53596)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The else-if chain awards at most one kill tier per call, testing the lowest first. A tier
    /// that is already unlocked reports false, which lets the next tier be tested. Example: with no
    /// tier unlocked and enemysKilled at 150, the first call unlocks the 10-kill tier and the
    /// second call unlocks the 100-kill tier.
    /// </summary>
    public void AchievKills()
    {
        if (Get10Kills())
        {
            // Needs an object tagged ToolTip with a RectTransform in the current scene each time
            // an achievement unlocks.
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            // Popup text is the localized Achievement prefix followed by the localized text for
            // this tier.
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get10Kills"), achievmentsData["Achiev10Kills"]));
            get10kills_achievements_unlocked = true;
            // The flag is set before UpdateTabBoolAchievement, so the copied array and the save
            // already include this unlock.
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        else if (Get100Kills())
        {

            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            if (achievList == null)
            {
                // Diagnostic logs only; execution continues to the Add below either way.
                Debug.Log("Attention");
            }
            if (achievmentsData["Achiev100Kills"] == null)
            {
                Debug.Log("Attention 2");
            }
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get100Kills"), achievmentsData["Achiev100Kills"]));
            get100kills_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        else if (Get1000Kills())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get1000Kills"), achievmentsData["Achiev1000Kills"]));
            get1000kills_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        else if (Get53596Kills())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get53596Kills"), achievmentsData["Achiev53596Kills"]));
            get53596kills_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        // Called after every group, so the final achievement is queued right after the last of the
        // others.
        AllAchiev();
    }

    /// <summary>
    /// Running totals written by other code through the properties below; the gold checks compare
    /// them with 10000.
    /// </summary>
    private int goldSpent = 0;
    private int goldForReparation = 0;

    public int GoldSpent
    {
        get
        {
            return goldSpent;
        }

        set
        {
            goldSpent = value;
        }
    }

    public int GoldForReparation
    {
        get
        {
            return goldForReparation;
        }

        set
        {
            goldForReparation = value;
        }
    }

    private bool get10000goldSpent_achievements_unlocked = false;
    public bool Get10000GoldSpent()
    {
        if (!get10000goldSpent_achievements_unlocked)
        {
            if (goldSpent >= 10000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool get10000goldSaved_achievements_unlocked = false;
    public bool Get10000GoldSaved()
    {
        if (!get10000goldSaved_achievements_unlocked)
        {
            // Uses the current gold of the first entry in GameManager.Instance.GoldPlayers, not a
            // total built up over time.
            if (GameManager.Instance.GoldPlayers[0] >= 10000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool get10000goldForReparation_achievements_unlocked = false;
    public bool Get10000GoldForReparation()
    {
        if (!get10000goldForReparation_achievements_unlocked)
        {
            if (goldForReparation >= 10000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// These are independent ifs, unlike in AchievKills, so all three gold achievements can be
    /// queued in a single call.
    /// </summary>
    public void AchievGolds()
    {
        if (Get10000GoldSpent())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();

            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get10000GoldSpent"), achievmentsData["AchievDepenser"]));
            get10000goldSpent_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        if (Get10000GoldSaved())
        {

            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get10000GoldSaved"), achievmentsData["AchievEco"]));
            get10000goldSaved_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        if (Get10000GoldForReparation())
        {

            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("Get10000GoldForReparation"), achievmentsData["AchievReparer"]));
            get10000goldForReparation_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        AllAchiev();
    }

    /// <summary>
    /// Set by end-of-game code; AchievEndGame compares it with 1 and with the Nexus maximum.
    /// </summary>
    private int lifeNexusWhenVictory;

    public int LifeNexusWhenVictory
    {
        get
        {
            return lifeNexusWhenVictory;
        }

        set
        {
            lifeNexusWhenVictory = value;
        }
    }

    private bool victoyInSolo;
    public bool VictoyInSolo
    {
        get
        {
            return victoyInSolo;
        }

        set
        {
            victoyInSolo = value;
        }
    }

    private bool victoryInMulti;

    public bool VictoryInMulti
    {
        get
        {
            return victoryInMulti;
        }

        set
        {
            victoryInMulti = value;
        }
    }

    /// <summary>
    /// Used only in a test for zero, combined with victory, in GetVictoryWithoutBarricade.
    /// </summary>
    private int compteurBarricade;

    public int CompteurBarricade
    {
        get
        {
            return compteurBarricade;
        }

        set
        {
            compteurBarricade = value;
        }
    }

    private bool victory;
    public bool Victory
    {
        get
        {
            return victory;
        }

        set
        {
            victory = value;
        }
    }

    private bool tutorial;

    public bool Tutorial
    {
        get
        {
            return tutorial;
        }

        set
        {
            tutorial = value;
        }
    }

    private bool level1Finish;
    public bool Level1Finish
    {
        get
        {
            return level1Finish;
        }

        set
        {
            level1Finish = value;
        }
    }

    private bool level2Finish;
    public bool Level2Finish
    {
        get
        {
            return level2Finish;
        }

        set
        {
            level2Finish = value;
        }
    }

    private bool level3Finish;
    public bool Level3Finish
    {
        get
        {
            return level3Finish;
        }

        set
        {
            level3Finish = value;
        }
    }

    private bool getVictoryWithNexusTo1Life_achievemnts_unlocked = false;

    /// <summary>
    /// Tests only the stored Nexus life; the victory flag is not consulted.
    /// </summary>
    public bool GetVictoryWithNexusTo1Life()
    {
        if (!getVictoryWithNexusTo1Life_achievemnts_unlocked)
        {
            if (lifeNexusWhenVictory == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getVictoryWithNexusToFullLife_achievements_unlocked = false;

    public bool GetVictoryWithNexusToFullLife()
    {
        if (!getVictoryWithNexusToFullLife_achievements_unlocked)
        {
            // Needs a Nexus object in the current scene, because the maximum life is read from it
            // when this check runs.
            if (lifeNexusWhenVictory == FindObjectOfType<Nexus>().LifeNexusMax)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getVictoryInSolo_achievements_unlocked = false;
    public bool GetVictoryInSolo()
    {
        if (!getVictoryInSolo_achievements_unlocked)
        {
            if (victoyInSolo)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getVictoryInMulti_achievements_unlocked = false;
    public bool GetVictoryInMulti()
    {
        if (!getVictoryInMulti_achievements_unlocked)
        {
            if (victoryInMulti)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getVictoryWithoutBarricade_achievements_unlocked = false;
    public bool GetVictoryWithoutBarricade()
    {
        if (!getVictoryWithoutBarricade_achievements_unlocked)
        {
            if (compteurBarricade == 0 && victory)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getTurorial_unlocked = false;
    public bool GetTutorial()
    {
        if (!getTurorial_unlocked)
        {
            if (tutorial)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool getLevels_achievement_unlocked = false;
    public bool GetLevels()
    {
        // getAllLevels_unlocked, set in Start when the loaded file already has all three levels
        // finished, blocks this check for the rest of the session.
        if (!getAllLevels_unlocked && !getLevels_achievement_unlocked)
        {
            if (level1Finish && level2Finish && level3Finish)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each else-if pair skips its second check only when the first achievement is newly earned in
    /// this call. Example: if the solo victory was unlocked in an earlier game, GetVictoryInSolo
    /// returns false and a multiplayer win can still be earned. On a fresh save with both victory
    /// flags set, only the solo achievement is awarded this time.
    /// </summary>
    public void AchievEndGame()
    {
        if (GetVictoryWithNexusTo1Life())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetVictoryWithNexusTo1Life"), achievmentsData["Achiev1HP"]));
            getVictoryWithNexusTo1Life_achievemnts_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        else if (GetVictoryWithNexusToFullLife())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetVictoryWithNexusToFullLife"), achievmentsData["AchievFullHP"]));
            getVictoryWithNexusToFullLife_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        if (GetVictoryInSolo())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetVictoryInSolo"), achievmentsData["AchievSolo"]));
            getVictoryInSolo_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        else if (GetVictoryInMulti())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetVictoryInMulti"), achievmentsData["AchievMulti"]));
            getVictoryInMulti_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        if (GetVictoryWithoutBarricade())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetVictoryWithoutBarricade"), achievmentsData["AchievWall"]));
            getVictoryWithoutBarricade_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        // Tutorial and all-levels checks run on every call, whether or not the game was won.
        if (GetTutorial())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetUnlockedTuto"), achievmentsData["AchievTuto"]));
            getTurorial_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        if (GetLevels())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetUnlockedFinish3Level"), achievmentsData["AchievAllLevels"]));
            getLevels_achievement_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
        AllAchiev();
    }

    private bool getUnlockedAllAchievements_achievements_unlocked = false;
    private bool getAllLevels_unlocked = false;

    /// <summary>
    /// Requires the other fourteen unlocked flags but not its own. Once its own flag is set, this
    /// check returns false, so its popup is queued only once.
    /// </summary>
    public bool GetUnlockedAllAchievements()
    {
        if (!getUnlockedAllAchievements_achievements_unlocked)
        {
            if (get10kills_achievements_unlocked
                && get100kills_achievements_unlocked
                && get1000kills_achievements_unlocked
                && get53596kills_achievements_unlocked
                && get10000goldSaved_achievements_unlocked
                && get10000goldSpent_achievements_unlocked
                && get10000goldForReparation_achievements_unlocked
                && getVictoryInSolo_achievements_unlocked
                && getVictoryInMulti_achievements_unlocked
                && getVictoryWithNexusTo1Life_achievemnts_unlocked
                && getVictoryWithNexusToFullLife_achievements_unlocked
                && getVictoryWithoutBarricade_achievements_unlocked
                && getTurorial_unlocked
                && getLevels_achievement_unlocked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Follows the same unlock steps as the other groups, using the AchievPlatine image.
    /// </summary>
    public void AllAchiev()
    {
        if (GetUnlockedAllAchievements())
        {
            rect = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<RectTransform>();
            achievList.Add(new AchievSystem(LanguageSO.GetText("Achievement") + LanguageSO.GetText("GetUnlockedAllAchievements"), achievmentsData["AchievPlatine"]));
            getUnlockedAllAchievements_achievements_unlocked = true;
            UpdateTabBoolAchievement();
            if (!isFirstCall)
            {
                isFirstCall = true;
            }
        }
    }

    /// <summary>
    /// One queued popup: the full localized text and an image, which may be null, shown by Update.
    /// </summary>
    public class AchievSystem
    {
        public Image image;
        public string txt;
        public AchievSystem()
        {
        }

        public AchievSystem(string txt, Image image)
        {
            this.image = image;
            this.txt = txt;
        }

    }
}
