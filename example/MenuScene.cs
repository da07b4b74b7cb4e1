using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The _Menu scene's objects: the persistent managers, the menu (MenuControllerV2, PageTransition) and its page
    /// prefabs, one function a page, their buttons wired as the scene wires them.
    /// </summary>
    public static class MenuScene
    {
        private static GameManager game;
        private static SceneController scenes;
        private static MenuControllerV2 menu;
        private static GameObject selection;

        public static void Build()
        {
            Managers.Build();
            // The first found is the live one when a later load of the menu brings copies that destroy themselves
            game = Object.FindObjectOfType<GameManager>();
            scenes = Object.FindObjectOfType<SceneController>();
            selection = Kit.Prefab("Selection", true);
            selection.AddComponent<Image>();

            GameObject canvas = Kit.Ui("Canvas");
            GameObject pages = Kit.Ui("Menu", canvas);
            Kit.Add<KnowInTransi>(pages);
            Kit.Add<PageTransition>(pages, "l", Curtain("CurtainL", canvas), "r", Curtain("CurtainR", canvas), "parenty", pages.transform);
            menu = Kit.Add<MenuControllerV2>(pages);
            Kit.Set(menu, "pages", new[] { SplashScreen(), ChooseTuto(), MainMenu(), SelectTrapSolo() });
        }

        /// <summary>The title page: any key goes on.</summary>
        private static GameObject SplashScreen()
        {
            GameObject page = Page("SplashScreen");
            Kit.Add<PressAnyKey>(Kit.Label("PressAnyKey", page, "Press any key").gameObject);
            return page;
        }

        /// <summary>First start: the tutorial or the main menu.</summary>
        private static GameObject ChooseTuto()
        {
            GameObject page = Page("ChooseTuto");
            Kit.Label("Question", page, "Play the tutorial?");
            GameObject yes = Wire(Wire(Button("Yes", page), game, "set_FirstTime", false), scenes, "LoadScene", "_TUTO");
            GameObject no = Wire(Wire(Button("No", page), game, "set_FirstTime", false), menu, "SetNextPage", "MainMenu");
            Select(page, new[] { yes, no });
            return page;
        }

        /// <summary>The main menu: its buttons fade in one by one.</summary>
        private static GameObject MainMenu()
        {
            GameObject page = Page("MainMenu");
            GameObject buttons = Kit.Ui("Buttons", page);
            GameObject solo = Wire(Button("Solo", buttons), menu, "SetNextPage", "SelectTrapSolo");
            solo.AddComponent<ButtonFaderV2>();
            Kit.Add<FixButtonBrancher>(buttons, "buttons", new[] { solo });
            Select(page, new[] { solo });
            return page;
        }

        /// <summary>Solo: four trap slots filled by the roulette, each with its cancel button, then the levels.</summary>
        private static GameObject SelectTrapSolo()
        {
            GameObject page = Page("SelectTrapSolo");
            page.AddComponent<Image>();
            page.AddComponent<ButtonActive>();
            page.AddComponent<ReInit>();
            SelectTrap roulette = TrapRoulette(page);

            GameObject[][] branches = new GameObject[5][];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Wire(Button("Trap" + (i + 1), page), roulette, "ButtonTrap" + (i + 1));
                Kit.Add<IconButtonUpdater>(slot, "index", i + 1, "player", Player.Player1, "icon", Kit.Img("Icon", slot));
                Kit.Add<TextButtonUpdater>(slot, "index", i + 1, "player", Player.Player1);
                GameObject cancel = Button("Cancel" + (i + 1), page, "X");
                Wire(cancel, Kit.Add<CancelTrapButton>(cancel, "PosTab", i), "ClickOn");
                branches[i] = new[] { slot, cancel };
            }

            Text message = Kit.Label("Message", page, "Choose four traps");
            message.gameObject.SetActive(false);
            branches[4] = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject level = Wire(Button("Level" + (i + 1), page, "Level " + (i + 1)), game, "set_LevelToload", i + 1);
                branches[4][i] = Wire(level, Kit.Add<LoadScene>(level, "message", message), "LoadPlayScene");
            }
            Select(page, branches);

            GameObject info = Kit.Ui("Info", page);
            Kit.Add<LangagePiegeMenu>(page, "TextName", Kit.Label("Name", info), "TextDescription", Kit.Label("Description", info),
                "TextEmplacement", Kit.Label("Placement", info), "TextEmplacement2", Kit.Label("PlacementType", info),
                "TextPrice", Kit.Label("Price", info), "TextDPS", Kit.Label("DPS", info),
                "wallColor", Color.yellow, "groundColor", Color.green, "ceilingColor", Color.cyan);
            return page;
        }

        /// <summary>
        /// The roulette: one item a trap in SelectTrap's order, 120 apart (a roll's step) on a loop of seven closed by
        /// the wrap values, so that an item always ends a roll in the centre (which ends the roll).
        /// </summary>
        private static SelectTrap TrapRoulette(GameObject page)
        {
            GameObject roulette = Kit.Ui("TrapRoulette", page);
            Kit.Add<EnumRoulette>(roulette, "player", Player.Player1);
            GameObject selected = Kit.Img("Selected", roulette).gameObject;
            selected.SetActive(false);
            GameObject selecteur = Kit.Img("Selecteur", roulette).gameObject;
            selecteur.SetActive(false);
            SelectTrap select = Kit.Add<SelectTrap>(roulette, "selected", selected, "selecteur", selecteur,
                "alpha", Kit.Ui("Alpha", roulette).AddComponent<RawImage>());

            for (int i = 0; i < select.TabTrap.Length; i++)
            {
                GameObject item = Kit.Img(select.TabTrap[i].ToString(), roulette).gameObject;
                Kit.Label("Text", item);
                item.transform.localPosition = new Vector3((i + 3) % 7 * 120 - 360, 0, 0);
                Kit.Add<Roulette>(item, "nameTrap", select.TabTrap[i], "valueMax", 365f, "valueMin", -365f,
                    "valueRight", 360f, "valueLeft", -360f, "valueScale", 1f, "valueBigScale", 1.2f);
            }
            return select;
        }

        private static GameObject Page(string name)
        {
            GameObject page = Kit.Prefab(name, true);
            page.AddComponent<TransitionV2>();
            return page;
        }

        /// <summary>The page's SelectButtons over its branches (columns) of buttons, for player 1.</summary>
        private static void Select(GameObject page, params GameObject[][] branches)
        {
            List<SelectButtons.ButtonsRef> list = new List<SelectButtons.ButtonsRef>();
            foreach (GameObject[] branch in branches)
            {
                list.Add(new SelectButtons.ButtonsRef { buttons = branch });
            }
            Kit.Add<SelectButtons>(page, "buttonsBranch", list, "selectionRef", selection, "playerControl", Player.Player1);
        }

        private static GameObject Button(string name, GameObject parent, string label = null)
        {
            GameObject go = Kit.Img(name, parent).gameObject;
            go.AddComponent<Button>();
            Kit.Label(name + "Label", go, label ?? name);
            return go;
        }

        /// <summary>Adds a call to the button's onClick, as the scene's inspector does.</summary>
        private static GameObject Wire(GameObject button, Object target, string method, object argument = null)
        {
            button.GetComponent<Button>().onClick.AddPersistentListener(target, method, argument);
            return button;
        }

        private static AnimTransition Curtain(string name, GameObject parent)
        {
            GameObject go = Kit.Ui(name, parent);
            go.AddComponent<Animator>();
            return go.AddComponent<AnimTransition>();
        }
    }
}
