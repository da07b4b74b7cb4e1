/*
 * Fills four end-of-game stat labels with localized text from LanguageSO, rewriting them every
 * frame so they follow whatever the lookup currently returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStats : MonoBehaviour {

    [SerializeField]
    private Text statsEnemies;
    [SerializeField]
    private Text statsTraps;
    [SerializeField]
    private Text statsDeaths;
    [SerializeField]
    private Text statsGold;

	
	// Update is called once per frame
	void Update ()
    {
        statsEnemies.text = LanguageSO.GetText("End_StatsEnemies");
        statsTraps.text = LanguageSO.GetText("End_StatsTraps");
        statsDeaths.text = LanguageSO.GetText("End_StatsDeaths");
        statsGold.text = LanguageSO.GetText("End_StatsGold");

        

	}
}
