/*
 * Keeps one persistent manager that maps bonus names to stats configured in the inspector. Either
 * the Instance getter or Start builds the name map, and a second manager whose Start runs after
 * one is set destroys its own GameObject. GetBonusStatsData is the lookup the rest of the game
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusManager : MonoBehaviour
{
#pragma warning disable 0649//used for disable warning inspecteur
    [SerializeField]
    private List<BonusStats> bonusStatsList = new List<BonusStats>();
#pragma warning restore 0649

    private Dictionary<string, BonusStats> bonusStatsData;

    private static BonusManager instance = null; //singleton
    /// <summary>
    /// Instance du component
    /// </summary>
    public static BonusManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The scene's own manager when its Start has not run yet, else a new one
                instance = FindObjectOfType<BonusManager>();
                if (instance == null)
                    instance = new GameObject("BonusManager").AddComponent<BonusManager>();
                // The getter initialises the manager itself, so one found before its Start runs
                // can be used at once. That Start then sees instance already equal to itself and
                // does nothing.
                instance.Initialisation();
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
        private set { }
    }

    void Start()
    {
        if (instance == null)
        {
            instance = this;
            instance.Initialisation();
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void Initialisation()
    {
        bonusStatsData = new Dictionary<string, BonusStats>();
        InitBonusData();
    }

    private void InitBonusData()
    {
        for (int i = 0; i < bonusStatsList.Count; i++)
        {
            // Uses indexer assignment, so if a name appears twice, the later list entry wins.
            bonusStatsData[bonusStatsList[i].name] = bonusStatsList[i];
        }
    }
    /// <summary>
    /// Retourne les info necessaire a la creation du bonus
    /// </summary>
    public BonusStats GetBonusStatsData(string name)
    {
        if (bonusStatsData.ContainsKey(name))
        {
            return bonusStatsData[name];
        }
        else
        {
            Debug.LogError("Vous essayez de générer un bonus qui n'est pas enregistrer a ce nom ou qui n'existe pas !");
            // An unknown name returns null after logging, so callers must handle a missing bonus.
            return null;
        }
    }

    [System.Serializable]
    public class BonusStats
    {
        public string name;
        public float impact;
        public float duration;
        public TypeBonus typeBonus;
    }
}
