using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The _Menu scene's objects: the persistent managers, the menu (MenuControllerV2, PageTransition) and its page
    /// prefabs, one function a page, their buttons wired as the scene wires them and labelled by language keys.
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
            // Only the menu reads the saved settings: a level's copy would set back what the menu changed since
            Kit.Add<LoadConfig>(Kit.Obj("LoadConfig"));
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
            Kit.Set(menu, "pages", new[]
            {
                SplashScreen(), ChooseTuto(), MainMenu(), SelectTrapSolo(), ChooseColor(), SelectTrapMulti(), Options(),
                Achievements(), Manual(), ChooseTrapGrid()
            });
        }

        /// <summary>The title page: any key goes on.</summary>
        private static GameObject SplashScreen()
        {
            GameObject page = Page("SplashScreen");
            Kit.Add<PressAnyKey>(Label("PressAnyKey", page, "Menu_PressAnyKey").gameObject);
            return page;
        }

        /// <summary>First start: the tutorial or the main menu.</summary>
        private static GameObject ChooseTuto()
        {
            GameObject page = Page("ChooseTuto");
            Label("Question", page, "Menu_ChooseTuto");
            GameObject yes = Wire(Wire(Button("Yes", page, "Menu_Yes"), game, "set_FirstTime", false), scenes, "LoadScene", "_TUTO");
            GameObject no = Wire(Wire(Button("No", page, "Menu_No"), game, "set_FirstTime", false), menu, "SetNextPage", "MainMenu");
            Select(page, Player.Player1, new[] { yes, no });
            return page;
        }

        /// <summary>The main menu: its buttons fade in one by one; the difficulty beside them.</summary>
        private static GameObject MainMenu()
        {
            GameObject page = Page("MainMenu");
            GameObject buttons = Kit.Ui("Buttons", page);
            string[] next = { "SelectTrapSolo", "ChooseColor", "Options", "Achievements", "Manual", "ChooseTrapGrid" };
            string[] keys = { "Menu_Solo", "Menu_Multi", "Menu_Options", "Menu_Achievements", "Menu_Manual", "Menu_ChooseTraps" };
            string[] names = { "Solo", "Multi", "Options", "Achievements", "Manual", "Grid" };
            GameObject[] column = new GameObject[next.Length];
            for (int i = 0; i < next.Length; i++)
            {
                column[i] = Wire(Button(names[i], buttons, keys[i]), menu, "SetNextPage", next[i]);
                column[i].AddComponent<ButtonFaderV2>();
            }
            Kit.Add<FixButtonBrancher>(buttons, "buttons", column);

            Label("Difficulty", page, "Menu_Difficulty");
            GameObject normal = Button("Normal", page, "Menu_Normal");
            GameObject hard = Button("Hard", page, "Menu_Hard");
            foreach (GameObject go in new[] { normal, hard })
            {
                Kit.Img("Light", go);
                Wire(go, go.AddComponent<ChangeDifficulty>(), go == normal ? "SetNormalDifficulty" : "SetHardDifficulty");
            }
            Select(page, Player.Player1, column, new[] { normal, hard });
            return page;
        }

        /// <summary>Solo: four trap slots filled by the roulette, each with its cancel button, then the levels.</summary>
        private static GameObject SelectTrapSolo()
        {
            GameObject page = TrapPage("SelectTrapSolo");
            SelectTrap roulette = TrapRoulette(page, "TrapRoulette", Player.Player1);
            GameObject[][] branches = Slots(page, roulette, Player.Player1, "");

            Text message = Label("Message", page, "Menu_FourTraps");
            message.gameObject.SetActive(false);
            branches[4] = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject level = Wire(Button("Level" + (i + 1), page, "Menu_Level" + (i + 1)), game, "set_LevelToload", i + 1);
                branches[4][i] = Wire(level, Kit.Add<LoadScene>(level, "message", message), "LoadPlayScene");
            }
            Select(page, Player.Player1, branches);
            Kit.Add<LangagePiegeMenu>(page, TrapInfo(page, "", ""));
            return page;
        }

        /// <summary>Two players: each says ready (ReadyColor refuses the same colour twice), then the trap choice.</summary>
        private static GameObject ChooseColor()
        {
            GameObject page = Page("ChooseColor");
            Label("Title", page, "Menu_ChooseColor");
            GameObject ready1 = Button("ColorReady1", page, "Menu_Ready");
            GameObject ready2 = Button("ColorReady2", page, "Menu_Ready");
            ReadyColor ready = Kit.Add<ReadyColor>(page, "image1", Kit.Img("Ready1Check", ready1), "image2", Kit.Img("Ready2Check", ready2));
            Wire(ready1, ready, "ChangeReady1True");
            Wire(ready2, ready, "ChangeReady2True");
            Select(page, Player.Player1, new[] { ready1, Back(page) });
            Select(page, Player.Player2, new[] { ready2 });
            return page;
        }

        /// <summary>
        /// Two players' trap choice, player 2 on the pad: the same roulette and slots for each (the third column holds
        /// the ready button, where SelectTrap leaves the selection after the fourth slot), player 1 chooses the level;
        /// LoadScene2 launches once both are ready with four traps each.
        /// </summary>
        private static GameObject SelectTrapMulti()
        {
            GameObject page = TrapPage("SelectTrapMulti");
            List<object> info = new List<object>();
            GameObject[] ready = new GameObject[2];
            Text[] message = new Text[2];
            for (int p = 0; p < 2; p++)
            {
                string j = "J" + (p + 1);
                GameObject side = Kit.Ui(j, page);
                GameObject[][] branches = Slots(side, TrapRoulette(side, "TrapRoulette" + j, (Player)p), (Player)p, j);
                ready[p] = Button(j + "Ready", side, "Menu_Ready");
                branches[2] = new[] { branches[2][0], ready[p], branches[2][1] };
                message[p] = Label(j + "Message", side, "Menu_FourTraps");
                message[p].gameObject.SetActive(false);
                if (p == 0)
                {
                    branches[4] = new GameObject[3];
                    for (int i = 0; i < 3; i++)
                    {
                        branches[4][i] = Wire(Button("Level" + (i + 1), side, "Menu_Level" + (i + 1)), game, "set_LevelToload", i + 1);
                    }
                }
                Select(page, (Player)p, p == 0 ? branches : new[] { branches[0], branches[1], branches[2], branches[3] });
                info.AddRange(TrapInfo(side, j, p == 0 ? "" : "J2"));
            }
            Image check1 = Kit.Img("J1ReadyCheck", ready[0]);
            Image check2 = Kit.Img("J2ReadyCheck", ready[1]);
            check1.gameObject.SetActive(false);
            check2.gameObject.SetActive(false);
            LoadScene2 launch = Kit.Add<LoadScene2>(page, "image1", check1, "image2", check2, "message1", message[0], "message2", message[1]);
            Wire(ready[0], launch, "ClickReady1");
            Wire(ready[1], launch, "ClickReady2");
            Kit.Add<LangagePiegeMenu>(page, info.ToArray());
            return page;
        }

        /// <summary>Volumes, full screen, split orientation, resolution roulette, language.</summary>
        private static GameObject Options()
        {
            GameObject page = Page("Options");
            List<GameObject> column = new List<GameObject>();
            ChangeVolume volume = page.AddComponent<ChangeVolume>();
            string[] names = { "General", "Music", "Fx", "Voice" };
            string[] down = { "ChangeDownGenral", "ChangeDownMusic", "ChangeDownFX", "ChangeDownVoice" };
            string[] up = { "ChangeUpGeneral", "ChangeUpMusic", "ChangeUpFX", "ChangeUpVoice" };
            Label("Volume", page, "Options_Volume");
            for (int i = 0; i < names.Length; i++)
            {
                Label(names[i], page, "Options_" + names[i]);
                column.Add(Wire(Button(names[i] + "Down", page, null, "-"), volume, down[i]));
                column.Add(Wire(Button(names[i] + "Up", page, null, "+"), volume, up[i]));
            }

            GameObject full = Button("FullScreen", page, "Options_FullScreen");
            column.Add(Wire(full, Kit.Add<ChangeFullScreen>(full, "validate", Kit.Img("FullScreenCheck", full).gameObject), "Change"));

            GameObject split = Label("SplitScreen", page, "Options_SplitScreen").gameObject;
            GameObject vertical = Button("Vertical", page, "Options_Vertical");
            GameObject horizontal = Button("Horizontal", page, "Options_Horizontal");
            ButtonVideo video = Kit.Add<ButtonVideo>(split, "validateVertical", Kit.Img("VerticalCheck", vertical),
                "validateHorizontal", Kit.Img("HorizontalCheck", horizontal));
            column.Add(Wire(vertical, video, "ClickVertical"));
            column.Add(Wire(horizontal, video, "ClickHorizontal"));

            column.AddRange(ResolutionRoulette(page));

            Label("Language", page, "Options_Language");
            LanguageChanger language = page.AddComponent<LanguageChanger>();
            column.Add(Wire(Button("English", page, "Options_English"), language, "ChangeLanguage", "EN"));
            column.Add(Wire(Button("French", page, "Options_French"), language, "ChangeLanguage", "FR"));
            column.Add(Back(page));
            Select(page, Player.Player1, column.ToArray());
            return page;
        }

        /// <summary>
        /// The resolution roulette: three items 120 apart on a loop of three; left / right keys, the wheel or the two
        /// arrow buttons roll it; the text shows the screen's resolution.
        /// </summary>
        private static GameObject[] ResolutionRoulette(GameObject page)
        {
            GameObject roulette = Kit.Ui("Resolution", page);
            roulette.AddComponent<SelectResolution>();
            Label("ResolutionTitle", roulette, "Options_Resolution");
            Kit.Label("ResolutionText", roulette).gameObject.AddComponent<ResolutionTextUpdater>();
            GameObject left = Button("ResolutionLeft", page, null, "<");
            GameObject right = Button("ResolutionRight", page, null, ">");
            for (int i = 0; i < 3; i++)
            {
                GameObject item = Kit.Img("ResolutionItem" + i, roulette).gameObject;
                Kit.Label("Text", item);
                item.transform.localPosition = new Vector3((i - 1) * 120, 0, 0);
                RouletteResolution r = Kit.Add<RouletteResolution>(item, "valueMax", 125f, "valueMin", -125f, "valueRight", 120f,
                    "valueLeft", -120f, "valueScale", 1f, "valueBigScale", 1.2f);
                Wire(left, r, "ButtonLeft");
                Wire(right, r, "ButtonRight");
            }
            return new[] { left, right };
        }

        /// <summary>The achievements, locked or not, and the selected one's name, description and progress.</summary>
        private static GameObject Achievements()
        {
            GameObject page = Page("Achievements");
            GameObject[][] branches = new GameObject[4][];
            for (int b = 0; b < 3; b++)
            {
                branches[b] = new GameObject[5];
                for (int i = 0; i < 5; i++)
                {
                    GameObject button = Button("Achievement" + (b * 5 + i), page);
                    branches[b][i] = button;
                    Kit.Add<AchivementLocker>(button, "indexAchievement", b * 5 + i, "go", Kit.Img("Lock", button).gameObject);
                }
            }
            branches[3] = new[] { Back(page) };
            Select(page, Player.Player1, branches);
            Kit.Add<LanguageAchievementMenu>(page, "TextName", Kit.Label("AchievementName", page),
                "TextDescription", Kit.Label("AchievementDescription", page), "TextStatus", Kit.Label("AchievementStatus", page));
            return page;
        }

        /// <summary>The manual: each part hidden until the page's panel is open.</summary>
        private static GameObject Manual()
        {
            GameObject page = Page("Manual");
            page.AddComponent<Image>();
            page.AddComponent<ButtonActive>();
            Label("ManualTitle", page, "Manual_Title");
            foreach (string part in new[] { "Goal", "Move", "Shoot", "Build", "SellRepair" })
            {
                Text text = Label("Manual" + part, page, "Manual_" + part);
                text.gameObject.AddComponent<ActiveManual>();
                Kit.Img("Picture", text.gameObject);
            }
            Select(page, Player.Player1, new[] { Back(page) });
            return page;
        }

        /// <summary>A trap choice page: its panel (open once faded in) empties both players' slots.</summary>
        /// <summary>The grid choice: a button a trap for each player (ChooseTrap, ChooseTrap2), the slots they fill.</summary>
        private static GameObject ChooseTrapGrid()
        {
            GameObject page = Page("ChooseTrapGrid");
            TRAP[] traps = { TRAP.BARRICADE, TRAP.TURRET, TRAP.ACID, TRAP.WALLDAMAGE, TRAP.ELECTRICK, TRAP.WALL_TURRET, TRAP.FLAME };
            GameObject[][] branches = { new GameObject[traps.Length], new GameObject[traps.Length], new GameObject[4], new[] { Back(page) } };
            for (int i = 0; i < traps.Length; i++)
            {
                GameObject one = Button("Grid" + traps[i], page, null, traps[i].ToString());
                branches[0][i] = Wire(one, Kit.Add<ChooseTrap>(one, "typeTrap", traps[i]), "TrapChoose");
                GameObject two = Button("Grid2" + traps[i], page, null, traps[i].ToString());
                branches[1][i] = Wire(two, Kit.Add<ChooseTrap2>(two, "typeTrap", traps[i]), "TrapChoose");
            }
            for (int i = 0; i < 4; i++)
            {
                branches[2][i] = Button("GridSlot" + (i + 1), page);
                Kit.Add<TextButtonUpdater>(branches[2][i], "index", i + 1, "player", Player.Player1);
            }
            Select(page, Player.Player1, branches);
            return page;
        }

        private static GameObject TrapPage(string name)
        {
            GameObject page = Page(name);
            page.AddComponent<Image>();
            page.AddComponent<ButtonActive>();
            page.AddComponent<ReInit>();
            return page;
        }

        /// <summary>A player's four slots (icon and trap name) opening the roulette, each with its cancel button: branches 0-3.</summary>
        private static GameObject[][] Slots(GameObject parent, SelectTrap roulette, Player player, string prefix)
        {
            GameObject[][] branches = new GameObject[5][];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Wire(Button(prefix + "Trap" + (i + 1), parent), roulette, "ButtonTrap" + (i + 1));
                Kit.Add<IconButtonUpdater>(slot, "index", i + 1, "player", player, "icon", Kit.Img("Icon", slot));
                Kit.Add<TextButtonUpdater>(slot, "index", i + 1, "player", player);
                GameObject cancel = Button(prefix + "Cancel" + (i + 1), parent, "Menu_Cancel");
                Wire(cancel, Kit.Add<CancelTrapButton>(cancel, "PosTab", i, "numPlayer", (int)player + 1), "ClickOn");
                branches[i] = new[] { slot, cancel };
            }
            return branches;
        }

        /// <summary>
        /// The roulette: one item a trap in SelectTrap's order, 120 apart (a roll's step) on a loop of seven closed by
        /// the wrap values, so that an item always ends a roll in the centre (which ends the roll).
        /// </summary>
        private static SelectTrap TrapRoulette(GameObject parent, string name, Player player)
        {
            GameObject roulette = Kit.Ui(name, parent);
            Kit.Add<EnumRoulette>(roulette, "player", player);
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

        /// <summary>LangagePiegeMenu's texts of a player (fields "Text…" or "TextJ2…"): the selected trap's name, description, placement, DPS, price.</summary>
        private static object[] TrapInfo(GameObject parent, string prefix, string field)
        {
            GameObject info = Kit.Ui(prefix + "Info", parent);
            List<object> fields = new List<object>();
            foreach (string part in new[] { "Name", "Description", "Emplacement", "Emplacement2", "Price", "DPS" })
            {
                fields.Add("Text" + field + part);
                fields.Add(Kit.Label(prefix + part, info));
            }
            fields.AddRange(new object[] { "wallColor", Color.yellow, "groundColor", Color.green, "ceilingColor", Color.cyan });
            return fields.ToArray();
        }

        private static GameObject Page(string name)
        {
            GameObject page = Kit.Prefab(name, true);
            page.AddComponent<TransitionV2>();
            return page;
        }

        /// <summary>
        /// A player's SelectButtons over the page's branches (columns) of buttons, laid out in columns so that the
        /// mouse can point at each (player 2, on the pad, has no mouse).
        /// </summary>
        private static void Select(GameObject page, Player player, params GameObject[][] branches)
        {
            List<SelectButtons.ButtonsRef> list = new List<SelectButtons.ButtonsRef>();
            for (int i = 0; i < branches.Length; i++)
            {
                for (int j = 0; j < branches[i].Length; j++)
                {
                    RectTransform rect = branches[i][j].GetComponent<RectTransform>();
                    rect.sizeDelta = new Vector2(140, 50);
                    rect.localPosition = new Vector3(150 * i + 1000 * (int)player, -60 * j, 0);
                }
                list.Add(new SelectButtons.ButtonsRef { buttons = branches[i] });
            }
            Kit.Set(page.AddComponent<SelectButtons>(), "buttonsBranch", list, "selectionRef", selection, "playerControl", player,
                "isMouseInteraction", player == Player.Player1);
        }

        /// <summary>A button, its label showing a language key's text (LanguageUpdater) or a fixed text.</summary>
        private static GameObject Button(string name, GameObject parent, string key = null, string text = "")
        {
            GameObject go = Kit.Img(name, parent).gameObject;
            go.AddComponent<Button>();
            Kit.Label(name + "Label", go, text);
            if (key != null)
            {
                Kit.Add<LanguageUpdater>(go, "key", key);
            }
            return go;
        }

        /// <summary>A text showing a language key's text.</summary>
        private static Text Label(string name, GameObject parent, string key)
        {
            Text text = Kit.Label(name, parent);
            Kit.Add<LanguageUpdater>(text.gameObject, "key", key);
            return text;
        }

        private static GameObject Back(GameObject page)
        {
            return Wire(Button("Back", page, "Menu_Back"), menu, "SetNextPage", "MainMenu");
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
