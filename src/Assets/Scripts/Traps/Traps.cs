/*
 * Declares Traps, a plain class that has no members.
 */
using UnityEngine;

public class Traps {
}
