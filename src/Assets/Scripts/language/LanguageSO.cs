/*
 * Holds one language's key-to-text entries as an asset, and keeps one static active database that
 * all callers share. LoadDatabase loads the asset named by the language code from Resources and
 * fires UpdateEvent. GetText reads from the active database and loads the English asset on first
 * use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[CreateAssetMenu(fileName ="Language.asset", menuName ="Language Database")]
public class LanguageSO : ScriptableObject
{
    [SerializeField]
    private static string languageName;
    [SerializeField]
    private List<KeyValueStore> entries;

    [System.Serializable]
    private struct KeyValueStore
    {
        public string key;
        public string value;
    }

    private static UnityEvent updateEvent = new UnityEvent();
    public static UnityEvent UpdateEvent { get { return updateEvent; } }

    private static LanguageSO activeDatabase = null;
    private static LanguageSO Database
    {
        get
        {
            // The first lookup with nothing loaded loads "EN". If that asset is missing too,
            // Resources.Load yields null and this returns null.
            if (activeDatabase == null)
            {
                LoadDatabase("EN");
            }
            return activeDatabase;
        }
    }

    public static string LanguageName
    {
        get
        {
            return languageName;
        }

        set
        {
            languageName = value;

        }
    }

    public static void LoadDatabase(string language)
    {
        languageName = language;
        activeDatabase = Resources.Load<LanguageSO>(language);
        updateEvent.Invoke();

    }

    public static string GetText(string key)
    {
        LanguageSO db = Database;

        if (db != null)
        {
            // This is a linear scan in which the first matching key wins. A missing key or a
            // missing database yields an empty string.
            foreach (KeyValueStore entry in db.entries)
            {
                if (entry.key == key)
                {
                    return entry.value;
                }
            }
        }
        return string.Empty;
    }
}
