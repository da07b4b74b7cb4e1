/*
 * Loads the named language database, which notifies update listeners, then triggers an autosave.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageChanger : MonoBehaviour
{
    public void ChangeLanguage(string language)
    {
        LanguageSO.LoadDatabase(language);
        Autosave.Save();
    }
}
