using UnityEngine;

namespace Example
{
    /// <summary>The level scenes' objects (_TUTO, _PTS, _LVL2, _LVL3).</summary>
    public static class LevelScene
    {
        public static void Build(string level)
        {
        }
    }
}
