/*
 * Fills the achievement detail panel for whichever button SelectButtons reports as current. Start
 * builds an ordered list of achievement keys. Their positions must match each button's
 * AchivementLocker index and the order of AchievementsManager's TabBoolAchievement. Each frame,
 * that index selects the localized name, description and status text. While locked, the first four
 * achievements show kill progress and the others show a lock label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageAchievementMenu : MonoBehaviour
{
    [SerializeField]
    private Text TextName;
    [SerializeField]
    private Text TextDescription;
    [SerializeField]
    private Text TextStatus;

    /// <summary>
    /// Index order here is the contract with AchivementLocker.indexAchievement. Each key is looked
    /// up as-is for the name, and with "Descr" appended for the description.
    /// </summary>
    private List<string> AchievementName = new List<string>();
    private SelectButtons selectButtons;
    // Use this for initialization
    void Start()
    {
        selectButtons = GetComponent<SelectButtons>();

        AchievementName.Add("Get10Kills");

        AchievementName.Add("Get100Kills");

        AchievementName.Add("Get1000Kills");

        AchievementName.Add("Get53596Kills");

        AchievementName.Add("Get10000GoldSpent");

        AchievementName.Add("Get10000GoldSaved");
        AchievementName.Add("Get10000GoldForReparation");


        AchievementName.Add("GetVictoryWithNexusTo1Life");

        AchievementName.Add("GetVictoryWithNexusToFullLife");

        AchievementName.Add("GetVictoryInSolo");
        AchievementName.Add("GetVictoryInMulti");

        AchievementName.Add("GetVictoryWithoutBarricade");

        AchievementName.Add("GetUnlockedAllAchievements");
        AchievementName.Add("GetUnlockedTuto");
        AchievementName.Add("GetUnlockedFinish3Level");
    }

    // Update is called once per frame
    void Update()
    {
        // The panel is filled only when the selected button carries an AchivementLocker whose
        // index lies within the unlock array. Otherwise all three fields are blanked.
        if (!(selectButtons.GetButtonGameObject().GetComponent<AchivementLocker>() == null)
            && !(selectButtons.GetButtonGameObject().GetComponent<AchivementLocker>().indexAchievement >= AchievementsManager.Instance.TabBoolAchievement.Length))
        {
            int index = selectButtons.GetButtonGameObject().GetComponent<AchivementLocker>().indexAchievement;
            TextName.text = LanguageSO.GetText("Title") + LanguageSO.GetText(AchievementName[index]);
            TextDescription.text = LanguageSO.GetText("TrapDescription") + "\n" + LanguageSO.GetText(AchievementName[index] + "Descr");
            // An unlocked achievement shows the unlock label whatever its progress.
            if (AchievementsManager.Instance.TabBoolAchievement[index] == true)
            {
                TextStatus.text = LanguageSO.GetText("AchievementUnlock");
            }
            else
            {
                // Indices 0 to 3 are the kill-count achievements, so they show EnemysKilled
                // against their target. For example, 42 kills on index 1 reads as the status text
                // followed by 42/100.
                if (index <= 3)
                {
                    switch (index)
                    {
                        case 0:
                            TextStatus.text = LanguageSO.GetText("AchievementStatus") + AchievementsManager.Instance.EnemysKilled + "/10";
                            break;
                        case 1:
                            TextStatus.text = LanguageSO.GetText("AchievementStatus") + AchievementsManager.Instance.EnemysKilled + "/100";
                            break;
                        case 2:
                            TextStatus.text = LanguageSO.GetText("AchievementStatus") + AchievementsManager.Instance.EnemysKilled + "/1000";
                            break;
                        case 3:
                            TextStatus.text = LanguageSO.GetText("AchievementStatus") + AchievementsManager.Instance.EnemysKilled + "/53596";
                            break;
                        default:
                            break;

                    }
                }
                else
                    TextStatus.text = LanguageSO.GetText("AchievementLock");
            }
        }
        else
        {
            TextName.text = " ";
            TextDescription.text = " ";
            TextStatus.text = " ";
        }
    }
}
