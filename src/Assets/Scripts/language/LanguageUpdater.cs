/*
 * Each frame, sets this object's Text, or a Button's child Text, to the localized string for the
 * configured key.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class LanguageUpdater : MonoBehaviour
{
    [SerializeField]
    private string key;
    void Update()
    {
        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().text = LanguageSO.GetText(key);
        }
        else if (GetComponent<Button>() != null && GetComponentInChildren<Text>() != null)
        {
            GetComponentInChildren<Text>().text = LanguageSO.GetText(key);
        }
    }
}
