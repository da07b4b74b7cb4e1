/*
 * Names the game's levels; MaxLevel, placed last, equals the number of levels before it.
 */
using UnityEngine;

public enum Level
{
	_PTS, _LVL2, _LVL3, MaxLevel
}
