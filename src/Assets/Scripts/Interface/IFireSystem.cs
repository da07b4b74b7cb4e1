/*
 * Exposes two fire actions, each with a second variant, plus shift press and release.
 */
using UnityEngine;

public interface IFireSystem
{
	void Fire1();
	void Fire1_2();
	void Fire2();
	void Fire2_2();
	void ShiftActionDown();
	void ShiftActionUp();
}
