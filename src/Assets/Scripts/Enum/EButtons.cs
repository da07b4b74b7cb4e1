/*
 * Lists the game's action buttons; MaxButtons, placed last, equals the count of entries before it.
 */
using UnityEngine;

public enum Buttons
{
    Sell, Repair, NextWave, MaxButtons
}
