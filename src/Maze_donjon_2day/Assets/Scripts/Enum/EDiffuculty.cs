/*
 * Names the two difficulty settings; the enum is visible only inside this assembly.
 */
using UnityEngine;

internal enum Diffuculty
{
    Normal,Difficult
}
