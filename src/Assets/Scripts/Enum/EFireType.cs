/*
 * Names the ways a shot can be delivered, including projectiles and raycasts.
 */
using UnityEngine;


public enum FireType
{
	None, 
	Projectile,
	OpactProjectile, 
	DistanceRange,  
	RaycastHit,
}
