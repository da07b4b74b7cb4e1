using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What only _TUTO holds: TutoManager and its 24 panels (goUI, texts Tuto0..Tuto23), shown one a step. The barricade to
    /// repair is the one the player places in the ground step (PlayerController hands it to TutoManager).
    /// </summary>
    public static class TutoScene
    {
        /// <summary>The windows whose step waits for them to be open: they widen from a narrow frame before their text shows.</summary>
        private static readonly int[] Opening = { 0, 4, 8, 11, 14, 17, 20, 23 };

        /// <summary>The windows a step closes (CloseWindow): they narrow, then go.</summary>
        private static readonly int[] Closing = { 2, 6, 9, 12, 15, 18, 22 };

        /// <summary>The placement steps: an arrow bobs while build mode is on.</summary>
        private static readonly int[] Placing = { 7, 10, 13 };

        public static void Build()
        {
            GameObject canvas = Kit.Ui("CanvasTuto");
            GameObject[] panels = new GameObject[24];
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i] = Panel(i, canvas);
            }
            Kit.Add<TutoManager>(Kit.Obj("TutoManager"), "goUI", panels);
        }

        /// <summary>A panel: its text, and for an animated window the text it reveals once open and its two sides that follow its width.</summary>
        private static GameObject Panel(int i, GameObject canvas)
        {
            GameObject panel = Kit.Ui("Tuto" + i, canvas);
            Text text = Kit.Label("TextTuto" + i, panel);
            Kit.Add<LanguageUpdater>(text.gameObject, "key", "Tuto" + i);
            bool opening = Array.IndexOf(Opening, i) >= 0;
            if (opening || Array.IndexOf(Closing, i) >= 0)
            {
                RectTransform rt = panel.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(opening ? 250 : 800, 200);
                text.gameObject.SetActive(!opening);
                Kit.Add<AnimTuto>(panel, "go", text.gameObject, "toOpen", opening);
                Kit.Add<AnimTuto2>(Kit.Ui("SideLeft", panel), "isRight", false, "rt", rt);
                Kit.Add<AnimTuto2>(Kit.Ui("SideRight", panel), "isRight", true, "rt", rt);
            }
            if (Array.IndexOf(Placing, i) >= 0)
            {
                Transform low = Kit.Ui("ArrowLow", panel).transform;
                Transform high = Kit.Ui("ArrowHigh", panel).transform;
                high.localPosition = new Vector3(0, 40, 0);
                GameObject arrow = Kit.Img("Arrow", panel).gameObject;
                Kit.Add<flecheTutoAnim>(arrow, "tr_bas", low, "tr_haut", high);
            }
            panel.SetActive(false);
            return panel;
        }
    }
}
