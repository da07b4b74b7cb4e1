/*
 * Identifies the two players; MaxPlayer, placed last, equals the player count of two.
 */
using UnityEngine;

public enum Player
{
	Player1, Player2, MaxPlayer
}
