/*
 * Five phases, from going to the nexus to attacking obstacles.
 */
using UnityEngine;

internal enum PHASE
{
    GoToNexus, AttackPlayer, ReachPathToNexus, ReachObstacle, AttackObstacle
}
