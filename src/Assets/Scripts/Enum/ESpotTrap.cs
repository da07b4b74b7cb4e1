/*
 * Names the surfaces a trap can be placed on: ground, wall or ceiling.
 */
using UnityEngine;

public enum SPOT_TRAP
{
    GROUND, WALL, CEILING
}
