using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The pause menu the Pause script loads from Resources ("MenuPause"), and the buttons it shares with the end panels.</summary>
    public static class PauseMenu
    {
        /// <summary>The menu (tagged Menu, ButtonPause destroys it on resume): Resume, Restart, Back, driven by the player who paused.</summary>
        public static GameObject Prefab()
        {
            GameObject menu = Kit.Prefab("MenuPause", true);
            menu.tag = "Menu";
            Kit.Add<UpdatePlayerPause>(menu);
            Kit.Add<LanguageUpdater>(Kit.Label("PauseTitle", menu).gameObject, "key", "Pause_Title");
            Buttons(menu, "Resume", "Pause_Resume", "Restart", "Pause_Restart", "Back", "Pause_Menu");
            return menu;
        }

        /// <summary>A column of buttons named after the ButtonPause method they call (name, language key, ...), moved through with SelectButtons.</summary>
        public static void Buttons(GameObject parent, params string[] namesAndKeys)
        {
            ButtonPause target = Kit.Add<ButtonPause>(parent);
            GameObject[] buttons = new GameObject[namesAndKeys.Length / 2];
            for (int i = 0; i < buttons.Length; i++)
            {
                string name = namesAndKeys[2 * i];
                buttons[i] = Kit.Img(name, parent).gameObject;
                buttons[i].AddComponent<Button>().onClick.AddPersistentListener(target, name);
                Kit.Label(name + "Label", buttons[i]);
                Kit.Add<LanguageUpdater>(buttons[i], "key", namesAndKeys[2 * i + 1]);
                RectTransform rect = buttons[i].GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(200, 50);
                rect.localPosition = new Vector3(0, -60 * i, 0);
            }
            GameObject selection = Kit.Prefab("Selection", true);
            selection.AddComponent<Image>();
            Kit.Add<SelectButtons>(parent, "buttonsBranch", new List<SelectButtons.ButtonsRef> { new SelectButtons.ButtonsRef { buttons = buttons } },
                "selectionRef", selection);
        }
    }
}
