/*
 * Lists the NPC kinds; the enum is visible only inside this assembly.
 */
using UnityEngine;

internal enum TYPE
{
    Basic, Flying, Tank, Quick, BasicAttackObstacle
}
