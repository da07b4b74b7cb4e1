using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>The game's scenes, in build order (the indexes the scripts test).</summary>
    public static class Scenes
    {
        /// <summary>The game's data folder, as the editor's Assets folder holds it (its config folder included).</summary>
        public static void SetDataPath(string path)
        {
            Application.dataPath = path;
            Directory.CreateDirectory(Path.Combine(path, "_Contents", "Config"));
        }

        public static void Register()
        {
            Engine.AddScene("_Menu", MenuScene.Build);
            Engine.AddScene("_Empty", () => { });
            Engine.AddScene("_TUTO", () => LevelScene.Build("_TUTO"));
            Engine.AddScene("_PTS", () => LevelScene.Build("_PTS"));
            Engine.AddScene("_LVL2", () => LevelScene.Build("_LVL2"));
            Engine.AddScene("_LVL3", () => LevelScene.Build("_LVL3"));
        }
    }
}
