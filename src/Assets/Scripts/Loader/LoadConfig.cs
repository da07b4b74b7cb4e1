/*
 * Loads player settings from a JSON file under the game's data folder and pushes them into
 * SceneController, GameManager, LanguageSO and the audio listener. It then has SoundManagerV2
 * apply the stored volumes. When the file is absent, it writes a default file and runs Start again
 * to read it. Import flattens the file into key/value entries, taking strings from the keys object
 * and numbers from the float object.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.IO;

public class LoadConfig : MonoBehaviour
{

    /// <summary>
    /// Entries set in the Inspector stay in the list and are processed before the imported ones,
    /// which Import appends.
    /// </summary>
    [SerializeField]
    private List<KeyValueStore> entries = new List<KeyValueStore>();

	// Use this for initialization
	void Start ()
    {
        string path = Application.dataPath + "/_Contents/Config/config.json";

        if (File.Exists(path))
        {
            string strjson = File.ReadAllText(path);
            JSONObject json = JSONObject.Parse(strjson);

            // If Import rejects the file, it adds nothing, and the loop below sees only entries
            // already in the list.
            Import(json);


            for (int i = 0; i < entries.Count; i++)
            {
                // Keys are matched exactly. A boolean setting is true only for the exact string
                // True, and anything else reads as false. String settings read value and number
                // settings read valueF.
                if (entries[i].key == "isVerticale")
                {
                    if (entries[i].value == "True")
                    {
                        SceneController.Instance.IsVertical = true;
                    }
                    else
                    {
                        SceneController.Instance.IsVertical = false;
                    }
                }

                if (entries[i].key == "language")
                {
                    LanguageSO.LoadDatabase(entries[i].value);
                }

                if (entries[i].key == "firstTime")
                {
                    if (entries[i].value.ToString() == "True")
                    {
                        GameManager.Instance.FirstTime = true;
                    }
                    else
                    {
                        GameManager.Instance.FirstTime = false;
                    }
                }

                // sensiJ1 and sensiJ2 fill slots 0 and 1 of GameManager.SensivityPlayers, which
                // PlayerMovement reads by casting its player value to int.
                if (entries[i].key == "sensiJ1")
                {
                    GameManager.Instance.SensivityPlayers[0] = entries[i].valueF;
                }
                if (entries[i].key == "sensiJ2")
                {
                    GameManager.Instance.SensivityPlayers[1] = entries[i].valueF;
                }
                if (entries[i].key == "musicVolume")
                {
                    GameManager.Instance.MusicVolume = entries[i].valueF;
                }
                if (entries[i].key == "fxVolume")
                {
                    GameManager.Instance.FxVolume = entries[i].valueF;
                }
                if (entries[i].key == "voiceVolume")
                {
                    GameManager.Instance.VoiceVolume = entries[i].valueF;
                }
                if (entries[i].key == "generalVolume")
                {
                    AudioListener.volume = entries[i].valueF;
                }
            }
        }
        else
        {
            // The default file has the shape Import expects: string settings under keys and
            // numbers under float. It sets a sensitivity of 160 for both players, music, effects
            // and voice volumes at 0.25, and the general volume at 0.5.
            string defaultJson = "{\"locale\" : \"config\", \"keys\": {";
            defaultJson += "\"isVerticale\" : \"False\", ";
			defaultJson += "\"firstTime\" : \"True\", ";
			defaultJson += "\"language\" : \"EN\"";
            defaultJson += "},\"float\":{";
            defaultJson += "\"sensiJ1\":" + 160 + ",";
            defaultJson += "\"sensiJ2\":" + 160 + ",";
            defaultJson += "\"musicVolume\":0.25,";
            defaultJson += "\"fxVolume\":0.25,";
            defaultJson += "\"voiceVolume\":0.25,";
            defaultJson += "\"generalVolume\":0.5";
            defaultJson += "}}";

            JSONObject json = JSONObject.Parse(defaultJson);

            StreamWriter writer = File.CreateText(Application.dataPath + "/_Contents/Config/config.json");
            writer.WriteLine(json);
            writer.Dispose();
            // Start runs again to read the file just written. The return keeps this outer call
            // from repeating the volume refresh below, which the nested call already performs.
            Start();
            return;
        }
        SoundManagerV2.ChangeVoiceVolume();
        SoundManagerV2.ChangeFxVolume();
        SoundManagerV2.ChangeMusicVolume();

    }

    /// <summary>
    /// Returns false without adding anything unless locale is a string and keys is an object.
    /// Non-string values under keys and non-number values under float are skipped, so a number
    /// placed under keys is ignored.
    /// </summary>
    private bool Import(JSONObject source)
    {
        if (!source.ContainsKey("locale")
            || source["locale"].Type != JSONValueType.String
            || !source.ContainsKey("keys")
            || source["keys"].Type != JSONValueType.Object
            )
        {
            return false;
        }

        foreach (KeyValuePair<string, JSONValue> kvp in source["keys"].Obj)
        {
            if (kvp.Value.Type != JSONValueType.String)
            {
                continue;
            }
            entries.Add(new KeyValueStore() { key = kvp.Key, value = kvp.Value.Str });
        }

        if (source.ContainsKey("float"))
        {
            foreach (KeyValuePair<string, JSONValue> kvp in source["float"].Obj)
            {
                if (kvp.Value.Type != JSONValueType.Number)
                {
                    continue;
                }
                entries.Add(new KeyValueStore() { key = kvp.Key, valueF = (float)kvp.Value.Number });
            }
        }

        return true;
    }

    /// <summary>
    /// Holds one setting. String settings fill value and number settings fill valueF, leaving the
    /// other field at its default.
    /// </summary>
    [System.Serializable]
    private struct KeyValueStore
    {
        public string key;
        public string value;
        public float valueF;
    }
}
