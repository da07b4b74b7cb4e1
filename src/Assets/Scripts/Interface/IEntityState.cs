/*
 * Lets other code read an entity's speed and apply timed slows or stuns.
 */
using UnityEngine;

public interface IEntiyState {

	float Speed{ get; }
	void SetSlow(float value, float duration);
	void SetStun(float duration);
	
}
