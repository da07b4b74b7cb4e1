/*
 * Keeps one persistent manager that maps character names to prefabs and remembers which prefab
 * each of two players picked. SetPlayerPrefab stores a choice by name in a two-slot array indexed
 * by the Player value. GetPlayerPrefab returns that choice, or the Assault prefab when none was
 * set. Initialisation, run by either the Instance getter or Start, builds the map and clears both
 * choices; a later duplicate destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterManager : MonoBehaviour
{
	[SerializeField]
	private List<CharacterData> charactersList;
	private Dictionary<string, CharacterData> charactersData;

    private GameObject[] playersGameObject;


    private static CharacterManager instance = null; //singleton

    /// <summary>
    /// Instance du component
    /// </summary>
    public static CharacterManager Instance
	{
		get
		{
			if (instance == null)
			{
				// The scene's own manager when its Start has not run yet, else a new one
				instance = FindObjectOfType<CharacterManager>();
				if (instance == null)
					instance = new GameObject("CharacterManager").AddComponent<CharacterManager>();
				// Initialising here makes a manager found before its Start ready at once; its
				// Start then sees instance equal to itself and skips setup.
				instance.Initialisation();
				DontDestroyOnLoad (instance);
			}

			return instance;
		}
		private set { }
	}

	void Start ()
	{
		if (instance == null) {
			instance = this;
			instance.Initialisation ();
			DontDestroyOnLoad(this);
		}else if (instance != this)
		{
			Destroy (this.gameObject);	
		}
	}

	private void Initialisation()
	{
		charactersData = new Dictionary<string, CharacterData> ();
        // Two slots, so only Player values that cast to 0 or 1 are valid indices.
        playersGameObject = new GameObject[2];
        InitCharactersData ();
	}

    private void InitCharactersData()
    {
        // A null list leaves the map empty instead of failing.
        if (charactersList != null)
        {
            for (int i = 0; i < charactersList.Count; i++)
            {
                // If a name appears twice, the later entry replaces the earlier one.
                charactersData[charactersList[i].name] = charactersList[i];
            }
        }
    }
    /// <returns>Retourne le prefab du personnage passé en paramètre au chargement de l'instance</returns>
    public GameObject GetCharacter(string characterName)
	{
		if (charactersData.ContainsKey (characterName)) {
			return (charactersData [characterName].prefab);
		} else {
			Debug.LogError ("Vous tentez de charger un personnage qui n'existe pas !");
			return null;
		}
	}

    public void SetPlayerPrefab(string characterName, Player player)
    {
        if (charactersData.ContainsKey(characterName))
        {
            playersGameObject[(int)player] = charactersData[characterName].prefab;
        }
        else
        {
            // An unknown name leaves that player's slot unchanged.
            Debug.LogError("Vous tentez de charger un personnage qui n'existe pas !");        
        }
    }
    
    /// <returns>Retourne le prefab du joueur Player1/2 souhaité</returns>
    public GameObject GetPlayerPrefab(Player player)
    {
        if (playersGameObject[(int)player] != null)
        {
            return playersGameObject[(int)player];
        }
        else
        {
            // The fallback needs an entry named Assault in the inspector list; otherwise the
            // dictionary indexer throws.
            return charactersData["Assault"].prefab;
        } 
    }

 

    /// <summary>
    /// Structure pour stocker les données
    /// </summary>
    [System.Serializable]
	public class CharacterData
	{
		public string name;
		public GameObject prefab;
        /// <summary>
        /// Constructeur des CharacterData
        /// </summary>
		public CharacterData()
		{}

		/// <summary>
		/// Copies the name and the prefab reference; both copies point to the same prefab object.
		/// </summary>
		public CharacterData(CharacterData characterData)
		{
			this.name = characterData.name;
			this.prefab = characterData.prefab;
		}
	}
}
