/*
 * Hides the overlay go at start when this achievement's flag in AchievementsManager is true, and
 * shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivementLocker : MonoBehaviour
{
    private const int nbAchivement = 15;

    /// <summary>
    /// The inspector slider is limited to 0..14 by nbAchivement.
    /// </summary>
    [Range(0, nbAchivement - 1)]
    public int indexAchievement;

    void Start()
    {
        LockUnlock(AchievementsManager.Instance.TabBoolAchievement[indexAchievement]);
    }

    void Update()
    {
        go.GetComponent<Image>().color = new Color(0, 0, 0, 200 / 255f);
    }

    void LockUnlock(bool _hf)
    {
        if (_hf) go.SetActive(false);
        else go.SetActive(true);
    }

    [SerializeField]
    GameObject go;
}
