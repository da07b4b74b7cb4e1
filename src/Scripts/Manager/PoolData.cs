/*
 * Lets a pooled object return itself to its named pool through PoolManager, either at once or
 * after a delay that Update counts down frame by frame.
 */
using UnityEngine;

public class PoolData : MonoBehaviour 
{
	string objectPoolName = string.Empty;
	float updateTimer;
	float timer;

	public string ObjectPoolName
	{
		get { return objectPoolName; }
		set { objectPoolName = value; }
	}

	//----- Mon setup -----
	public void GoBackToPool()
	{
		if ( objectPoolName != string.Empty ) 
			PoolManager.Instance.AddObjectInPool(objectPoolName,this.gameObject);

		else
		{
			Debug.Log("objectPoolName : Empty");
			Debug.LogWarning("Impossible d'envoyer l'objet à sa pool !");
		}
	}
	//---------------------
	public void GoBackToPool(float timer)
	{
		if ( objectPoolName != string.Empty ) 
		{
			// This only arms the countdown. A timer of zero or less never triggers a return.
			this.timer = timer;
			updateTimer = 0.0f;
		}

		else
		{
			Debug.Log("objectPoolName : Empty");
			Debug.LogWarning("Impossible d'envoyer l'objet à sa pool !");
		}
	}

	void Update()
	{
		if (timer > 0.0f) 
		{
			updateTimer += Time.deltaTime;

			if (updateTimer >= timer) 
			{
				// Cleared before returning, so the object is pooled once rather than on every
				// later frame.
				timer = 0.0f;
				PoolManager.Instance.AddObjectInPool(objectPoolName,this.gameObject);
			}
		}
	}
}
