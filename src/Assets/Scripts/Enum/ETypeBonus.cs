/*
 * Lists the bonus kinds; MaxTypeBonus, placed last, equals the number of entries before it.
 */
using UnityEngine;

public enum TypeBonus
{
	None, Heal, FullHeal, Damage, SpeedForce, DoubleScore, MaxTypeBonus
}
