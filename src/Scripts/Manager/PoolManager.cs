/*
 * Keeps named pools of inactive GameObjects behind a lazily created singleton, with each list
 * paired with a holder object. Objects enter through AddObjectInPool, which creates the pool on
 * first use, zeroes Rigidbody velocity, tags the object with PoolData and deactivates it.
 * GetObjectFromPool hands back the oldest entry, reactivated. Initialisation must run before
 * either of these, since it creates the dictionaries; both the Instance getter and Start call it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour 
{
	static PoolManager instance = null;
	public static PoolManager Instance { get { 

			if ( instance == null )
			{
				// Accessing Instance before any scene manager's Start builds and initialises a
				// fresh one, so the getter never returns null.
				instance = new GameObject("PoolManager").AddComponent<PoolManager>();
				instance.Initialisation();
				DontDestroyOnLoad(instance);
			}
			return instance; 
		} 
		private set {} 
	}

	//------------------------------------------------------------------------------------------------------------------
	Dictionary<string,GameObject> poolsParent;
	Dictionary<string,List<GameObject>> poolsData;
	GameObject parentPool;
	//------------------------------------------------------------------------------------------------------------------

	// Use this for initialization
	void Start () 
	{

		//----------- Singleton --------- //
		if ( instance == null )
		{
			// A scene-placed manager becomes the instance only if none exists yet. Otherwise it is
			// destroyed, so one set of pools survives scene loads.
			instance = this;
			instance.Initialisation();
			DontDestroyOnLoad(this);
		}
		else if (instance != this)
		{
			Destroy(gameObject);  // on supprime le doublon
		}
		// ------ FIN SINGLETON ------ //
	}

	public void AddObjectInPool(string poolName, GameObject _gameObject)
	{
		if ( _gameObject != null )
		{
			if ( !poolsData.ContainsKey(poolName) ) // Création d'une pool si elle n'existe pas
			{
				GameObject tempPool = new GameObject();
				tempPool.name = poolName + "Pool";
				tempPool.transform.SetParent(parentPool.transform);
				poolsParent.Add(poolName,tempPool);
				poolsData.Add(poolName,new List<GameObject>());
			}

			if ( _gameObject.transform.parent != poolsParent[poolName] )
			{
				_gameObject.transform.SetParent(poolsParent[poolName].transform);
			}

			if ( _gameObject.GetComponent<Rigidbody>() != null )
			{
				_gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}

			// An object pooled without PoolData gets one here, so it can later call GoBackToPool
			// with the right pool name.
			if ( _gameObject.GetComponent<PoolData>() == null ) // derniere securite
			{
				PoolData tempData = _gameObject.AddComponent<PoolData>();
				tempData.ObjectPoolName = poolName;
			}

			_gameObject.SetActive(false);
			poolsData[poolName].Add(_gameObject);
		}
		else
		{
			Debug.LogWarning("Vous essayez d'enregistrer un objet null !");
		}
	}

	public GameObject GetObjectFromPool(string poolName)
	{
		if ( poolsData.ContainsKey(poolName) ) // si la clé exite
		{
			if ( poolsData[poolName].Count > 0 )
			{
				// Taking index 0 while AddObjectInPool appends at the end makes reuse first in,
				// first out.
				GameObject tempGameObject = poolsData[poolName][0]; // on récupère l'objet
				poolsData[poolName].RemoveAt(0); // on supprime l'objet de la liste

				tempGameObject.SetActive(true);
				return tempGameObject;
			}

			else
				Debug.LogWarning("La liste d'object de votre pool est vide !");
				return null;
		}
		else
			Debug.LogWarning("Attention vous essayez de charger depuis une pool inexistante !");
		return null;
	}

	public void CreatePool(string poolName)
	{
		if ( !poolsData.ContainsKey(poolName) )
		{
			poolsData.Add(poolName,new List<GameObject>());
			
			// On créé la pool parent d'objet
			GameObject tempPool = new GameObject();
			tempPool.name = poolName + "Pool";
			
			poolsParent.Add(poolName,tempPool);
		}
		else
		{
			Debug.LogWarning("La pool est déjà existante ! (" + poolName + ")");
		}
	}

	public void Initialisation()
	{
		// Guarded by parentPool, so a second call keeps the existing pools instead of replacing
		// the dictionaries.
		if ( parentPool == null ) // initialise le parent des pools
		{
			poolsData = new Dictionary<string, List<GameObject>>();
			poolsParent = new Dictionary<string, GameObject>();
			parentPool = new GameObject();
			parentPool.name = "Pools";
		}
	}
}
