/*
 * Navigation area bit masks: each area is one bit, and Everything (-1) sets all bits.
 */
using UnityEngine;

public enum NavMeshArea
{
    Nothing = 0,
    Everything = -1,
    Walkable = 1,
    NotWalkable = 2,
    Jump = 4

}
