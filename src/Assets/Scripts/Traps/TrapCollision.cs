/*
 * Tracks how many tagged colliders currently overlap this trigger, so other code can read
 * CompteurCollisionInTrigger. Trap and Obstacle tags always count, and the serialized spot picks
 * which surface tags also count. OnTriggerEnter and OnTriggerExit raise and lower the counter, and
 * Update prunes colliders that became null while still inside.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapCollision : MonoBehaviour
{
	[SerializeField]
	private SPOT_TRAP		spot;
	
	/// <summary>
	/// Each increment is paired with an Add and each decrement with a Remove or RemoveAt, so the
	/// counter follows the size of listCollider.
	/// </summary>
	private int				compteurCollisionInTrigger;
	/// <summary>
	/// Holds the counted colliders so that destroyed ones, which Unity compares equal to null, can
	/// be found and uncounted in Update.
	/// </summary>
	private List<Collider>	listCollider = new List<Collider>();
	
	public int CompteurCollisionInTrigger
	{
		get
		{
			return compteurCollisionInTrigger;
		}
	}
	
	public void Update ()
	{
		GestionListColliders();
	}

	/// <summary>
	/// Removes entries that compare equal to null and lowers the counter for each one. Without
	/// this, a counted object destroyed inside the trigger would stay counted.
	/// </summary>
	private void GestionListColliders()
	{
		for (int i = 0; i < listCollider.Count; i++)
		{
			if (listCollider[i] == null)
			{
				listCollider.RemoveAt(i);
				compteurCollisionInTrigger--;
			}
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag("Trap") || other.CompareTag("Obstacle"))
		{
			compteurCollisionInTrigger++;
			listCollider.Add(other);
		}

		// Each spot counts the surfaces other than its own kind. For example, with spot WALL,
		// entering a Ground collider and then a Trap collider leaves the counter at 2.
		switch(spot)
		{
		case SPOT_TRAP.GROUND:
			if (other.CompareTag("WallD") || other.CompareTag("WallG") || other.CompareTag("WallF") || other.CompareTag("WallB")
			    || other.CompareTag("Ceiling") || other.CompareTag("Wall_NoConstructible") || other.CompareTag("Ceiling_NoConstructible"))
			{
				compteurCollisionInTrigger++;
				listCollider.Add(other);
			}
			break;

		case SPOT_TRAP.WALL:
			if (other.CompareTag("Ground") || other.CompareTag("Ceiling") 
			    || other.CompareTag("Ground_NoConstructible") || other.CompareTag("Ceiling_NoConstructible"))
			{
				compteurCollisionInTrigger++;
				listCollider.Add(other);
			}
			break;

		case SPOT_TRAP.CEILING:
			if (other.CompareTag("Ground") || other.CompareTag("WallD") || other.CompareTag("WallG") || other.CompareTag("WallF") 
			    || other.CompareTag("WallB") || other.CompareTag("Ground_NoConstructible") || other.CompareTag("Wall_NoConstructible"))
			{
				compteurCollisionInTrigger++;
				listCollider.Add(other);
			}
			break;
		}
	}

	/// <summary>
	/// Mirrors OnTriggerEnter's tag tests exactly, so every collider counted on entry is uncounted
	/// on exit.
	/// </summary>
	public void OnTriggerExit (Collider other)
	{
		if (other.CompareTag("Trap") || other.CompareTag("Obstacle"))
		{
			compteurCollisionInTrigger--;
			listCollider.Remove(other);
		}
		
		switch(spot)
		{
		case SPOT_TRAP.GROUND:
			if (other.CompareTag("WallD") || other.CompareTag("WallG") || other.CompareTag("WallF") || other.CompareTag("WallB")
			    || other.CompareTag("Ceiling") || other.CompareTag("Wall_NoConstructible") || other.CompareTag("Ceiling_NoConstructible"))
			{
				compteurCollisionInTrigger--;
				listCollider.Remove(other);
			}
			break;
			
		case SPOT_TRAP.WALL:
			if (other.CompareTag("Ground") || other.CompareTag("Ceiling") 
			    || other.CompareTag("Ground_NoConstructible") || other.CompareTag("Ceiling_NoConstructible"))
			{
				compteurCollisionInTrigger--;
				listCollider.Remove(other);
			}
			break;
			
		case SPOT_TRAP.CEILING:
			if (other.CompareTag("Ground") || other.CompareTag("WallD") || other.CompareTag("WallG") || other.CompareTag("WallF") 
			    || other.CompareTag("WallB") || other.CompareTag("Ground_NoConstructible") || other.CompareTag("Wall_NoConstructible"))
			{
				compteurCollisionInTrigger--;
				listCollider.Remove(other);
			}
			break;
		}
	}
}
