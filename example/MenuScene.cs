using UnityEngine;

namespace Example
{
    /// <summary>The _Menu scene's objects.</summary>
    public static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
