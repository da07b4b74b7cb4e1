/*
 * Names the selectable player colours; PasChoisi is the seventh and last entry.
 */
using UnityEngine;

public enum ColorPlayer
{
    Jaune, Bleu, Vert, Girly, Iron, Mister, PasChoisi
}
