/*
 * Writes the settings and achievement progress as two JSON files into the _Contents/Config folder
 * under Application.dataPath, replacing both on every call to Save. Config gathers text values
 * under "keys" and numbers under "float", and Achievement writes one flag per entry of
 * TabBoolAchievement followed by the counters. Both read live values from the GameManager,
 * SceneController and AchievementsManager singletons, so those must exist when Save runs.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.IO;

/// <summary>
/// Sauvegarde config.json (relu par LoadConfig) et achievement.json (relu par AchievementsManager).
/// </summary>
public static class Autosave
{
    public static void Save()
    {
        // The folder is not created here, and File.WriteAllText throws if it is missing.
        string path = Application.dataPath + "/_Contents/Config/";
        File.WriteAllText(path + "config.json", Config().ToString());
        File.WriteAllText(path + "achievement.json", Achievement().ToString());
    }

    private static JSONObject Config()
    {
        JSONObject keys = new JSONObject();
        // Booleans are stored as their ToString text, "True" or "False", not as JSON booleans.
        keys.Add("isVerticale", SceneController.Instance.IsVertical.ToString());
        keys.Add("firstTime", GameManager.Instance.FirstTime.ToString());
        keys.Add("language", LanguageSO.LanguageName);

        JSONObject floats = new JSONObject();
        // Index 0 is the first player and index 1 the second.
        floats.Add("sensiJ1", GameManager.Instance.SensivityPlayers[0]);
        floats.Add("sensiJ2", GameManager.Instance.SensivityPlayers[1]);
        floats.Add("musicVolume", GameManager.Instance.MusicVolume);
        floats.Add("fxVolume", GameManager.Instance.FxVolume);
        floats.Add("voiceVolume", GameManager.Instance.VoiceVolume);
        // The general volume is read from AudioListener.volume rather than from GameManager.
        floats.Add("generalVolume", AudioListener.volume);

        JSONObject json = new JSONObject();
        json.Add("locale", "config");
        json.Add("keys", keys);
        json.Add("float", floats);
        return json;
    }

    // Les clés Achievement0..14 d'abord et dans l'ordre : AchievementsManager les relit par leur rang
    private static JSONObject Achievement()
    {
        AchievementsManager achievements = AchievementsManager.Instance;
        JSONObject keys = new JSONObject();
        for (int i = 0; i < achievements.TabBoolAchievement.Length; i++)
        {
            keys.Add("Achievement" + i, achievements.TabBoolAchievement[i].ToString());
        }
        // The counters are written as text, like the flags.
        keys.Add("enemysKilled", achievements.EnemysKilled.ToString());
        keys.Add("level1Finish", achievements.Level1Finish.ToString());
        keys.Add("level2Finish", achievements.Level2Finish.ToString());
        keys.Add("level3Finish", achievements.Level3Finish.ToString());

        JSONObject json = new JSONObject();
        json.Add("locale", "achievement");
        json.Add("keys", keys);
        return json;
    }
}
