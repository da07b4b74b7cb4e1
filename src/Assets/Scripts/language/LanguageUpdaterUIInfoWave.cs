/*
 * Each frame, refreshes the wave panel: its localized label, the wave number, and the
 * remaining-enemy count for each active player, placed after its localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageUpdaterUIInfoWave : MonoBehaviour
{
    [SerializeField]
    private Text nbWaveText;
    [SerializeField]
    private Text[] nbEnnemis;
    [SerializeField]
    private Text nbWaveIndex;
    void Update()
    {
        nbWaveText.text = LanguageSO.GetText("UI_NbWave");
        // Adds one, so a CurrentWave of 0 displays as 1.
        nbWaveIndex.text = (WaveManager.Instance.CurrentWave +1).ToString();
        int nbPlayers = GameManager.Instance.IsSolo ? 1 : 2;
        for (int i = 0; i < nbPlayers; i++)
            nbEnnemis[i].text = LanguageSO.GetText("UI_RemainingEnnemis") + WaveManager.Instance.NbEnnemyRemaining;
    }
}
