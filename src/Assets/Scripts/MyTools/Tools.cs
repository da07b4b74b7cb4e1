/*
 * Shared helpers: a flags enum for choosing top, center and bottom points, structs grouping three
 * box points or four clip-plane corners, and an in-place list shuffle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MyTools
{
    [Flags]
    public enum HitBarPoints
    {
        /// <summary>
        /// Values are powers of two so they can be combined, e.g. Top | Bottom = 5.
        /// </summary>
        None = 0,
        Top = 1,
        Center = 2,
        Bottom = 4
    }

    public struct BoxPoint
    {
        public Vector3 top;
        public Vector3 center;
        public Vector3 bottom;
    }

    public struct ClipPlanePoints
    {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
        public Vector3 LowerLeft;
        public Vector3 LowerRight;
    }

    public static class Tool
    {
        // Shuffles the list in place (Fisher-Yates)
        public static void Shuffle<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // The integer Range excludes its max, so i + 1 lets j equal i; lists of zero or
                // one item skip the loop.
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
