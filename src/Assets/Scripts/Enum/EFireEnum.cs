/*
 * Names the effects a shot can apply to its target, from damage to healing.
 */
using UnityEngine;

public enum FireImpactType
{
	None, 
	InstantDamage,  
	DamageOverTime,
	Freeze,  
	Stun, 
	Heal,
	HealOverTime
}
