using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 3-12: the menu pages played through the example host's commands (keys, pad, mouse, clicks).</summary>
    public class MenuTests : EngineTest
    {
        /// <summary>Runs example host commands, e.g. "key Return", "wait 30", "click Solo".</summary>
        private static void Play(params string[] commands)
        {
            // Each command finishes before the next starts, so a "wait N" placed after an input is
            // what gives a fade or page change its frames before the next input or check.
            foreach (string c in commands)
            {
                Example.Program.Run(c);
            }
        }

        /// <summary>Starts the game, leaves the title for the main menu (ChooseTuto's No) and opens a main menu page.</summary>
        private static void Open(string button = null)
        {
            StartGame();
            Engine.LoadFirstScene();
            // Sixty frames after the key is when Job3 finds the ChooseTuto question fully shown,
            // so No is clicked only then, and the last 80 frames let the main menu open.
            Play("wait 2", "key Space", "wait 60", "click No", "wait 80");
            if (button != null)
            {
                // Eighty frames is the time Job4 also leaves for a page to open before looking for
                // its clone.
                Play("click " + button, "wait 80");
            }
        }

        /// <summary>Fills the four slots with the roulette (Barricade, then one step on for each next slot).</summary>
        private static void ChooseTraps(string validate, string turn)
        {
            // Slots are filled in order because picking a trap moves the selection to the next
            // slot (Job5 checks Trap2 is selected), so each validate opens the next slot's
            // roulette.
            for (int i = 0; i < 4; i++)
            {
                Play(validate, "wait 30");
                // The roulette stays on the trap the previous slot took. Without one turn per
                // slot, the same trap would be picked again and refused as already held, so Job6
                // expects Barricade, Flame, Wall turret, Turret.
                if (i > 0)
                {
                    Play(turn, "wait 30");
                }
                // Five frames are enough for the slot to take the trap before the loop validates
                // again.
                Play(validate, "wait 5");
            }
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so this throws a NullReferenceException when
        /// the object is hidden or gone.
        /// </summary>
        private static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        /// <summary>
        /// Transform.Find also returns inactive children, which is what lets a test assert
        /// activeSelf is false on a Lock or Light.
        /// </summary>
        private static GameObject Child(string parent, string child) { return GameObject.Find(parent).transform.Find(child).gameObject; }

        private static string Selected() { return Object.FindObjectOfType<SelectButtons>().GetButtonGameObject().name; }

        /// <summary>
        /// The clip is checked first because a source may have none, and First throws when no
        /// source plays a clip of that name.
        /// </summary>
        private static float Volume(string clip) { return Object.FindObjectsOfType<AudioSource>().First(s => s.clip != null && s.clip.name.StartsWith(clip)).volume; }

        /// <summary>
        /// The first index is the player, 0 for player 1 and 1 for player 2. The second index is
        /// the slot, 0 to 3.
        /// </summary>
        private static TRAP Slot(int player, int i) { return GameManager.Instance.TrapsPlayers[player, i]; }

        [Fact]
        public void Job3_AnyKeyLeavesTheTitleForChooseTutoFirstThenForMainMenu()
        {
            StartGame();
            Engine.LoadFirstScene();
            Play("wait 2");
            Assert.NotNull(GameObject.Find("SplashScreen(Clone)"));
            Play("key Space", "wait 60");
            Assert.Null(GameObject.Find("SplashScreen(Clone)"));
            Assert.Equal(1f, GameObject.Find("Question").GetComponent<Text>().color.a);
            Play("click No");
            // The quit message comes before the reset so the second start runs on what the first
            // one left, and it must skip ChooseTuto.
            Engine.SendToAll("OnApplicationQuit");

            Engine.Reset();
            Example.Scenes.Register();
            Engine.LoadFirstScene();
            Play("wait 2", "key Return", "wait 10");
            // Ten frames after the key, the main menu is fading in with Solo highlighted above
            // Manual.
            Assert.True(GameObject.Find("Solo").GetComponent<Image>().color.a > GameObject.Find("Manual").GetComponent<Image>().color.a);
            // The 200 frames let the fade end; ManualLabel must then be fully opaque.
            Play("wait 200");
            Assert.Equal(1f, GameObject.Find("ManualLabel").GetComponent<Text>().color.a);
            Assert.Null(GameObject.Find("ChooseTuto(Clone)"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job3_TheGameManagerReadBeforeItsStartIsTheSceneOneTheTitleButtonsSet()
        {
            StartGame();
            Engine.LoadFirstScene();
            // As a script's Awake or earlier Start does, before the scene's managers have started
            Assert.NotNull(GameManager.Instance);
            Play("wait 2", "key Space", "wait 60", "click No", "wait 80");
            Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
            Assert.False(GameManager.Instance.FirstTime);
            // Only one GameManager exists, so the instance read before any Start is the one the
            // title's No set FirstTime on.
            Assert.Single(Object.FindObjectsOfType<GameManager>());
        }

        [Fact]
        public void Job4_KeysPadAndMouseMoveTheSelectionAndPressIt()
        {
            Open();
            Play("key S", "wait 12");
            Assert.Equal("Multi", Selected());
            Play("key RightArrow", "wait 12");
            Assert.Equal("Hard", Selected());
            // A positive pad vertical axis moves the selection up, from Hard to Normal.
            Play("axis j1Vertical 1 1", "wait 12");
            Assert.Equal("Normal", Selected());
            Play("key Q", "wait 12");
            Assert.Equal("Solo", Selected());
            // Hovering is enough to move the selection; no click is needed.
            Play("mouse 0 -120");
            Assert.Equal("Options", Selected());
            Play("key Return", "wait 80");
            Assert.NotNull(GameObject.Find("Options(Clone)"));
            Play("mouse 0 -180", "key Mouse0");
            Assert.Equal("MusicUp", Selected());
            // The last argument compares to three decimal places, so float sums such as 0.25 +
            // 0.04 still match.
            Assert.Equal(0.29f, GameManager.Instance.MusicVolume, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job5_TheRouletteFillsASlotShowsTheTrapAndCancelEmptiesIt()
        {
            Open("Solo");
            // One turn from Barricade lands on the Flamethrower.
            Play("key Return", "wait 30", "key D", "wait 30");
            Assert.Equal("Name: Flamethrower", TextOf("Name"));
            Assert.Equal("Ground", TextOf("Emplacement2"));
            Assert.Equal("DPS: 7", TextOf("DPS"));
            Assert.Equal("Price: 300", TextOf("Price"));
            Play("key Return", "wait 5");
            Assert.Equal(TRAP.FLAME, Slot(0, 0));
            Assert.Equal("FLAME", TextOf("Trap1Label"));
            Assert.Equal("TrapMenu6", Child("Trap1", "Icon").GetComponent<Image>().sprite.name);
            Assert.Equal("Trap2", Selected());
            Play("click Cancel1", "wait 2");
            Assert.Equal(TRAP.NONE, Slot(0, 0));
            Assert.Equal("NONE", TextOf("Trap1Label"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job5_ATrapAlreadyHeldIsRefused()
        {
            Open("Solo");
            ChooseTraps("key Return", "key D");
            // Q steps back from Turret to Wall turret, which slot 3 holds. The pick is refused, so
            // the slot stays empty and the roulette stays open.
            Play("click Cancel4", "click Trap4", "wait 30", "key Q", "wait 30", "key Return", "wait 5");
            Assert.Equal(TRAP.NONE, Slot(0, 3));
            Assert.True(Object.FindObjectOfType<SelectTrap>().ModeRoulette);
            // Two steps on from Wall turret pass Turret and stop on Acid.
            Play("key D", "wait 30", "key D", "wait 30", "key Return", "wait 5");
            Assert.Equal(TRAP.ACID, Slot(0, 3));
        }

        [Fact]
        public void Job5_TheGridChoiceFillsTheFreeSlotsInOrderAndRefusesATrapHeld()
        {
            Open("Grid");
            // The second TURRET click is refused because the trap is held. The Grid2 buttons fill
            // player 2's slots, not player 1's.
            Play("click GridTURRET", "click GridFLAME", "click GridTURRET", "click Grid2ACID");

            Assert.Equal(new[] { TRAP.TURRET, TRAP.FLAME, TRAP.NONE }, new[] { Slot(0, 0), Slot(0, 1), Slot(0, 2) });
            Assert.Equal(TRAP.ACID, Slot(1, 0));
            Assert.Equal("FLAME", TextOf("GridSlot2Label"));
        }

        [Fact]
        public void Job6_FourTrapsAndALevelLaunchTheLevelInSolo()
        {
            Open("Solo");
            ChooseTraps("key Return", "key D");
            Assert.Equal(new[] { TRAP.BARRICADE, TRAP.FLAME, TRAP.WALL_TURRET, TRAP.TURRET }, Enumerable.Range(0, 4).Select(i => Slot(0, i)));
            Play("click Level2", "wait 2");
            Assert.Equal("_LVL2", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.Instance.IsSolo);
            // Launching a level also saves the config with firstTime false.
            Assert.Contains("\"firstTime\":\"False\"", File.ReadAllText(Application.dataPath + "/_Contents/Config/config.json"));
            Assert.NotNull(GameObject.Find("Player1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job6_LaunchIsRefusedWithFewerThanFourTraps()
        {
            Open("Solo");
            ChooseTraps("key Return", "key D");
            Play("click Cancel2", "click Level1");
            Assert.Equal("_Menu", SceneManager.GetActiveScene().name);
            Assert.Equal("Choose four traps first!", TextOf("Message"));
            Play("wait 130");
            Assert.Null(GameObject.Find("Message"));
        }

        [Fact]
        public void Job7_BothReadyWithFourTrapsEachLaunchTheLevelInDuo()
        {
            // Two pads must be named so that the j2 buttons and axes belong to player 2.
            Input.SetJoystickNames("Pad 1", "Pad 2");
            Open("Multi");
            Play("key Return", "button j2A", "wait 80");
            Assert.NotNull(GameObject.Find("SelectTrapMulti(Clone)"));
            ChooseTraps("key Return", "key D");
            // Player 2 validates with its A button and turns with its horizontal axis.
            ChooseTraps("button j2A", "axis j2Horizontal 1 1");
            Assert.Equal(TRAP.TURRET, Slot(1, 3));
            // With a horizontal split, player 2's camera takes the bottom half of the screen.
            SceneController.Instance.IsVertical = false;
            // Only player 1 is ready after this, so the scene must stay _Menu until player 2
            // presses A.
            Play("click Level1", "key Return", "wait 5");
            Assert.Equal("_Menu", SceneManager.GetActiveScene().name);
            Play("button j2A", "wait 5");
            Assert.Equal("_PTS", SceneManager.GetActiveScene().name);
            Assert.False(GameManager.Instance.IsSolo);
            Assert.Equal(new Rect(0, 0, 1, 0.5f), GameObject.Find("CamPlayer2").GetComponent<Camera>().rect);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job7_ColoursMustDiffer()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            Open("Multi");
            // Player 2 is given player 1's colour, so being ready must be refused.
            GameManager.Instance.PlayerColorJ2 = ColorPlayer.Jaune;
            Play("key Return", "button j2A");
            Assert.False(GameObject.Find("Ready1Check").GetComponent<Image>().enabled);
            GameManager.Instance.PlayerColorJ2 = ColorPlayer.Vert;
            Play("key Return", "wait 80");
            Assert.Null(GameObject.Find("SelectTrapMulti(Clone)"));
            Play("button j2A", "wait 80");
            Assert.NotNull(GameObject.Find("SelectTrapMulti(Clone)"));
        }

        [Fact]
        public void Job8_HardDifficultyDoublesTheSpawnersEnemies()
        {
            Open();
            Play("click Hard", "wait 2");
            Assert.True(WaveManager.Instance.Power);
            Assert.True(Child("Hard", "Light").activeSelf);
            Assert.False(Child("Normal", "Light").activeSelf);
            Play("click Solo", "wait 80");
            ChooseTraps("key Return", "key D");
            Play("click Level1", "wait 5");
            // Six is double the spawner's base count of 3 for its first wave.
            Assert.Equal(6, GameObject.Find("SpawnerPrefabsBase1").GetComponent<Spawner>().NumberOfIAToSpawn[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job9_OptionsChangeVolumesScreenSplitAndResolution()
        {
            Open("Options");
            // The starting general volume is read here because the test does not set it. Each
            // volume step is 0.04, so 0.25 goes to 0.29 up and 0.21 down.
            float general = AudioListener.volume;
            Play("click MusicUp", "click FxDown", "click VoiceUp", "click GeneralDown");
            Assert.Equal(0.29f, GameManager.Instance.MusicVolume, 3);
            Assert.Equal(0.29f, Volume("MusicTitle"), 3);
            Assert.Equal(0.21f, Volume("ErrorMenu"), 3);
            Assert.Equal(0.29f, Volume("RobotVoice1"), 3);
            Assert.Equal(general - 0.04f, AudioListener.volume, 3);
            Play("click FullScreen");
            Assert.False(Screen.fullScreen);
            Play("click Horizontal");
            Assert.False(SceneController.Instance.IsVertical);
            Assert.True(GameObject.Find("HorizontalCheck").activeSelf);
            Play("key D", "wait 60");
            Assert.Equal(1280, Screen.width);
            Assert.Equal("1280x720", TextOf("ResolutionText"));
            Play("click ResolutionRight", "wait 60");
            Assert.Equal("1600x900", TextOf("ResolutionText"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job10_ChoosingALanguageChangesTheLabelsAndIsSaved()
        {
            Open("Options");
            Play("click French", "wait 1");
            Assert.Equal("Musique", TextOf("Music"));
            Assert.Equal("Retour", TextOf("BackLabel"));
            Assert.Contains("\"FR\"", File.ReadAllText(Application.dataPath + "/_Contents/Config/config.json"));
            Play("click English", "wait 1");
            Assert.Equal("Music", TextOf("Music"));
        }

        [Fact]
        public void Job11_AchievementsShowLockedUnlockedAndKillProgress()
        {
            Open();
            // Both values are set before the page opens so that the page reads them when it
            // builds.
            AchievementsManager.Instance.TabBoolAchievement[13] = true;
            AchievementsManager.Instance.EnemysKilled = 7;
            Play("click Achievements", "wait 80");
            Assert.True(Child("Achievement0", "Lock").activeSelf);
            Assert.False(Child("Achievement13", "Lock").activeSelf);
            Assert.Equal("Progress: 7/10", TextOf("AchievementStatus"));
            Play("key D", "wait 12", "key D", "wait 12", "key S", "wait 12", "key S", "wait 12", "key S", "wait 12");
            Assert.Equal("Title: Graduate", TextOf("AchievementName"));
            Assert.Equal("Unlocked", TextOf("AchievementStatus"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job11_TheLockOverALockedAchievementIsHalfSeeThrough()
        {
            Open("Achievements");
            // A locked achievement's lock has alpha 200 out of 255.
            Assert.Equal(200 / 255f, Child("Achievement0", "Lock").GetComponent<Image>().color.a, 3);
        }

        [Fact]
        public void Job12_TheManualShowsOnceItsPanelIsOpen()
        {
            Open();
            Play("click Manual");
            // The manual's text stays disabled until its panel has finished opening.
            Assert.False(GameObject.Find("ManualGoal").GetComponent<Text>().enabled);
            Play("wait 60");
            Assert.True(GameObject.Find("ManualGoal").GetComponent<Text>().enabled);
            Assert.True(Child("ManualGoal", "Picture").GetComponent<Image>().enabled);
        }
    }
}
