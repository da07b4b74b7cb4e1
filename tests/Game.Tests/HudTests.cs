/*
 * Checks the in-level HUD as a player sees it: gold counter and trap bar, cooldown and aim marker,
 * life bars with their delayed drain, the wave countdown and banners, the end panels' stats and
 * the achievement pop-ups. Tests start a level, drive input either directly through Input or as
 * command strings run by the example host (Seen.Play), step the engine, then read UI components
 * found by path under the object tagged UI. Seen's helpers are static and shared with other test
 * classes; ClearWave is the common way to finish a wave, killing each enemy for player 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Seen;

namespace Game.Tests
{
    /// <summary>Jobs 30-34: the players' HUD, the end panel's stats and the achievements, in a level.</summary>
    public class HudTests : EngineTest
    {
        /// <summary>
        /// Reads the alpha held by the canvas renderer, which is separate from the alpha of the
        /// Graphic's color.
        /// </summary>
        private static float Alpha(string path) { return Ui<Graphic>(path).canvasRenderer.GetAlpha(); }

        /// <summary>
        /// Uses activeSelf, so an element counts as shown even while a parent is inactive.
        /// </summary>
        private static bool Shown(string path) { return Ui<Transform>(path).gameObject.activeSelf; }

        /// <summary>An enemy on the ground 8 m ahead of player 1, stunned, with the camera pitched down onto it.</summary>
        private static EntityBasicStats EnemyInSight()
        {
            // A downward mouse axis for three frames pitches the camera; it is reset so later
            // frames do not keep turning it.
            Input.SetAxis("Mouse Y", -1);
            Engine.Step(3);
            Input.SetAxis("Mouse Y", 0);
            // EnnemyPrefabs is read by name through Engine.Get from the first Spawner found.
            GameObject prefab = (GameObject)Engine.Get(Object.FindObjectOfType<Spawner>(), "EnnemyPrefabs");
            EntityBasicStats enemy = Object.Instantiate(prefab, new Vector3(0, 1, -12), Quaternion.identity).GetComponent<EntityBasicStats>();
            // The stun keeps the enemy at (0, 1, -12), where the pitched camera looks, for the
            // rest of the test.
            enemy.SetStun(100);
            Engine.Step(2);
            return enemy;
        }

        [Fact]
        public void Job30_TheGoldCountsUpAndDownPricesTurnRedAndTheTrapBarFollowsModeAndSelection()
        {
            StartLevel();
            // Gold starts at 2500; adding 1000 aims at 3500, but after 10 frames the text is only
            // between 2600 and 3400 because it counts up over time, and reaches 3500 20 frames
            // later.
            Assert.Equal("2500", Text("PlayerJ1/GoldJ1"));
            GameManager.Instance.AddGoldPlayers(Player.Player1, 1000);
            Engine.Step(10);
            Assert.InRange(int.Parse(Text("PlayerJ1/GoldJ1")), 2600, 3400);
            Engine.Step(20);
            Assert.Equal("3500", Text("PlayerJ1/GoldJ1"));
            // Setting gold directly to 700 shows on the next frame, unlike the counted add.
            GameManager.Instance.SetGoldPlayers(Player.Player1, 700);
            Engine.Step();
            Assert.Equal("700", Text("PlayerJ1/GoldJ1"));
            Color[] prices = Enumerable.Range(0, 4).Select(i => Ui<Text>("PlayerJ1/TrapsJ1/TrapJ1_" + i + "/TextPrice").color).ToArray();
            // With 700 gold the second and third trap prices are expected red and the first and
            // fourth white.
            Assert.Equal(new[] { Color.white, Color.red, Color.red, Color.white }, prices);

            // The trap bar starts at scale 0.8; key A switches mode so it grows to 1 while the
            // attack bar shrinks to 0.8 and its grey overlay turns nearly opaque.
            Assert.Equal(0.8f, Ui<Transform>("PlayerJ1/TrapsJ1").localScale.x, 3);
            Play("key A", "wait 20");
            Assert.Equal(1f, Ui<Transform>("PlayerJ1/TrapsJ1").localScale.x, 3);
            Assert.Equal(0.8f, Ui<Transform>("PlayerJ1/AttacksJ1").localScale.x, 3);
            Assert.True(Alpha("PlayerJ1/AttacksJ1/GreyAttacksJ1") > 0.9f);
            Play("key Alpha3", "wait 20");
            // Alpha3 selects the slot at index 2: only its ImageSelected shows and that slot
            // scales to 1.3.
            Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => Shown("PlayerJ1/TrapsJ1/TrapJ1_" + i + "/ImageSelected")));
            Assert.Equal(1.3f, Ui<Transform>("PlayerJ1/TrapsJ1/TrapJ1_2").localScale.x, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job30_CooldownAimMarkerAndSellRepairPromptsFollowThePlayer()
        {
            StartLevel();
            // "button kFire2 1" holds the second fire for one frame; the cooldown then reads 8,
            // and after 100 frames its fill is between 0.7 and 0.8.
            Play("button kFire2 1");
            Assert.Equal("8", Text("PlayerJ1/AttacksJ1/CdTextJ1"));
            Play("wait 100");
            Assert.InRange(Ui<Image>("PlayerJ1/AttacksJ1/CdAttackJ1").fillAmount, 0.7f, 0.8f);

            Camera cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();
            EnemyInSight();
            // Firing at the stunned enemy on the ground gives a target with y 0, and TargetJ1 sits
            // at that point's screen position in CamPlayer1.
            Play("button kFire1 10");
            Vector3 aim = GameManager.Instance.GetTargetPos(Player.Player1);
            Assert.Equal(0, aim.y, 3);
            Assert.Equal(cam.WorldToScreenPoint(aim), Ui<Transform>("PlayerJ1/TargetJ1").position);
            // Turning right while firing must move the aim over 1 unit along x, and the marker
            // follows it.
            Input.SetAxis("Mouse X", 1);
            Play("button kFire1 10");
            Input.SetAxis("Mouse X", 0);
            Play("wait 2");
            Assert.True(GameManager.Instance.GetTargetPos(Player.Player1).x > aim.x + 1);
            Assert.Equal(cam.WorldToScreenPoint(GameManager.Instance.GetTargetPos(Player.Player1)), Ui<Transform>("PlayerJ1/TargetJ1").position);

            // The sell prompt's sprite follows the last device used: keyboard at first, controller
            // after the j1HorizontalArrow axis, keyboard again after key E.
            Assert.Equal("KeyBoard0", Ui<Image>("PlayerJ1/ImageSellInputP1").sprite.name);
            Play("axis j1HorizontalArrow 1 1");
            Assert.Equal("Controller0", Ui<Image>("PlayerJ1/ImageSellInputP1").sprite.name);
            Assert.Equal("Controller2", Ui<Image>("PlayerJ1/PressToPassJ1/InputNextWaveJ1").sprite.name);
            Play("key E");
            Assert.Equal("KeyBoard0", Ui<Image>("PlayerJ1/ImageSellInputP1").sprite.name);
        }

        [Fact]
        public void Job31_LifeBarsFollowTheirLifeWithADelayedDrainAndTheHitMarkerShowsAHit()
        {
            StartLevel();
            // 30 of 100 life lost sets the red bar to 0.7 within two frames while the orange bar
            // stays at 1; after 100 frames the orange has drained to the same 0.7.
            GameObject.Find("Player1").GetComponent<EntityBasicStats>().AddLifeImpact(-30);
            Engine.Step(2);
            Assert.Equal(0.7f, Ui<Image>("PlayerJ1/LifeRedJ1").fillAmount, 3);
            Assert.Equal(1f, Ui<Image>("PlayerJ1/LifeOrangeJ1").fillAmount);
            Engine.Step(100);
            Assert.Equal(0.7f, Ui<Image>("PlayerJ1/LifeOrangeJ1").fillAmount, 2);
            Assert.Equal("70 / 100", Text("PlayerJ1/TextLifeJ1"));

            // Taking 10 from the Nexus shows 90 / 100 and brings up the FeedbackHitNexus object.
            Object.FindObjectOfType<Nexus>().Life_Nexus -= 10;
            Engine.Step(2);
            Assert.Equal("90 / 100", TextOf("TextLifeNexus"));
            Assert.NotNull(GameObject.Find("FeedbackHitNexus"));

            EntityBasicStats enemy = EnemyInSight();
            // Mob is the name the targeted panel shows for this prefab once it is aimed at.
            Assert.Equal("Mob", Text("PlayerJ1/TargetedNameJ1"));
            // A 40-point hit credited to player 1 shows the hit marker within 7 frames and sets
            // the targeted red bar to 0.6; 80 frames later the marker is hidden and the orange bar
            // has caught up.
            enemy.AddLifeImpact(-40, Player.Player1);
            Engine.Step(7);
            Assert.True(Shown("PlayerJ1/HitMarkerJ1"));
            Assert.Equal(0.6f, Ui<Image>("PlayerJ1/TargetedRedJ1").fillAmount, 3);
            Assert.Equal(1f, Ui<Image>("PlayerJ1/TargetedOrangeJ1").fillAmount);
            Engine.Step(80);
            Assert.False(Shown("PlayerJ1/HitMarkerJ1"));
            Assert.Equal(0.6f, Ui<Image>("PlayerJ1/TargetedOrangeJ1").fillAmount, 2);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job32_TheWaveHudFollowsTheCountdownTheWaveAndItsEnd()
        {
            StartLevel();
            // The countdown starts at 60 and reads 59 after 50 frames; the first two MobToFight
            // icons carry the sprites MobIcon1 and MobIcon6.
            Assert.Equal("Next wave in 60", Text("PlayerJ1/NextWaveJ1/TimeNextWaveJ1"));
            Assert.Equal(new[] { "MobIcon1", "MobIcon6" }, new[] { 0, 1 }.Select(i => Ui<Image>("MobToFight/MobIcon" + i).sprite.name));
            Play("wait 50");
            Assert.Equal("Next wave in 59", Text("PlayerJ1/NextWaveJ1/TimeNextWaveJ1"));
            // Key N skips the countdown: three enemies are counted, the wave number pops in above
            // scale 1.7, the countdown hides and MobToFight slides off to the left.
            Play("key N", "wait 10");
            Assert.Equal("3", Text("PlayerJ1/NbEnnemisJ1"));
            Assert.Equal("Enemies left: 3", Text("InfoWave/InfoEnnemisJ1"));
            Assert.True(Ui<Transform>("NumberWave").localScale.x > 1.7f);
            // Samples the right spawner icon every two frames for 50 frames; it must be seen at
            // both 1 and 0.5 alpha, so it blinks, while the left icon stays at 0.5.
            float[] right = Enumerable.Range(0, 25).Select(i => { Engine.Step(2); return GameObject.Find("SpawnerRightIcon").GetComponent<Image>().canvasRenderer.GetAlpha(); }).ToArray();
            Assert.Contains(1f, right);
            Assert.Contains(0.5f, right);
            Assert.Equal(0.5f, GameObject.Find("SpawnerLeftIcon").GetComponent<Image>().canvasRenderer.GetAlpha());
            Assert.False(Shown("PlayerJ1/NextWaveJ1"));
            Assert.True(Ui<Transform>("MobToFight").localPosition.x < -1000);

            // After the wave the cleared banner and the countdown come back; 100 frames later the
            // banner has faded and MobToFight is back at x -790.
            ClearWave();
            Engine.Step(5);
            Assert.Equal("Wave 1 cleared!", Text("WaveClear"));
            Assert.True(Ui<Transform>("WaveClear").localScale.x > 0.6f);
            Assert.True(Shown("PlayerJ1/NextWaveJ1"));
            Engine.Step(100);
            Assert.True(Alpha("WaveClear") < 1);
            Assert.Equal(-790, Ui<Transform>("MobToFight").localPosition.x, 0);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job32_InDuoEachPlayersReadyFlagShowsUntilBothSkipTheCountdown()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel("_PTS", false);
            // In duo, N only marks player 1 ready; the wave starts once player 2 also skips with
            // j2Back, and the flag hides then.
            Play("key N");
            Assert.True(Shown("PlayerJ1/ReadyJ1"));
            Assert.Equal("Player 1 ready", Text("PlayerJ1/ReadyJ1"));
            Assert.False(Shown("PlayerJ2/ReadyJ2"));
            Assert.False(WaveManager.Instance.WaveInProgress);
            Play("button j2Back");
            Assert.True(WaveManager.Instance.WaveInProgress);
            Assert.False(Shown("PlayerJ1/ReadyJ1"));
        }

        [Fact]
        public void Job32_InDuoTheReadyFlagSlidesInAgainInTheNextCountdown()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel("_PTS", false);
            Play("key N", "wait 5");
            // The flag's x after sliding in is kept, so in the next countdown it must slide in to
            // that same place again.
            float first = Ui<Transform>("PlayerJ1/ReadyJ1").localPosition.x;
            Play("button j2Back");
            ClearWave();
            Play("wait 5", "key N", "wait 5");
            Assert.Equal(first, Ui<Transform>("PlayerJ1/ReadyJ1").localPosition.x, 0);
            Assert.Empty(Engine.Errors);
        }

        private static string Tip { get { return GameObject.Find("ToolTip").transform.Find("Text").GetComponent<Text>().text; } }

        /// <summary>
        /// Reads the file from disk, so the checks below see what was written, not what the manager
        /// holds in memory.
        /// </summary>
        private static string Saved { get { return System.IO.File.ReadAllText(Application.dataPath + "/_Contents/Config/achievement.json"); } }

        [Fact]
        public void Job33_TheDefeatPanelShowsTheLevelsKillsTrapsGoldAndDeaths()
        {
            StartLevel();
            ClearWave();
            // Killing player 1 and emptying the Nexus brings the defeat panel; in solo Stats2J
            // must not be found.
            GameObject.Find("Player1").GetComponent<EntityBasicStats>().AddLifeImpact(-1000);
            Object.FindObjectOfType<Nexus>().Life_Nexus = 0;
            Engine.Step(2);
            Assert.Equal("Defeat...", TextOf("EndTitle"));
            Assert.Null(GameObject.Find("Stats2J"));
            string[] shown = { "StatsEnemies", "StatEnemiesJ1", "StatsTraps", "StatTrapsJ1", "StatsGold", "StatGoldJ1", "StatsDeaths", "StatDeathsJ1" };
            // 3 kills come from ClearWave; 3500 matches the gold player 1 holds after the first
            // wave; the one death is player 1's.
            Assert.Equal(new[] { "Enemies killed", "3", "Traps placed", "0", "Bolts earned", "3500", "Deaths", "1" },
                shown.Select(TextOf));
            // Keys S and Return leave the panel for the _Menu scene, and time scale must be back
            // at 1.
            Play("key S", "key Return", "wait 2");
            Assert.Equal("_Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(1, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job33_InDuoTheVictoryPanelShowsEachPlayersCounts()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel("_PTS", false);
            GameObject prefab = (GameObject)Engine.Get(Object.FindObjectOfType<Spawner>(), "EnnemyPrefabs");
            // An enemy killed for player 2; 150 frames let its 25 gold reach player 2, giving the
            // 2525 below from the 2500 start.
            Object.Instantiate(prefab, new Vector3(3, 1, -17), Quaternion.identity).GetComponent<EntityBasicStats>().AddLifeImpact(-1000, Player.Player2);
            Engine.Step(150);
            // One trap counted for player 2 by hand, then Victory is called directly rather than
            // by finishing the waves.
            StatManager.Instance.IncrementPiegeJ2();
            SceneController.Instance.Victory();
            Engine.Step(2);
            Assert.Null(GameObject.Find("Stats1J"));
            string[] shown = { "StatEnemiesJ1", "StatEnemiesJ2", "StatGoldJ2", "StatTrapsJ2", "StatDeathsJ2", "StatsPlayer2" };
            Assert.Equal(new[] { "0", "1", "2525", "1", "0", "Player 2" }, shown.Select(TextOf));
        }

        [Fact]
        public void Job34_AchievementsUnlockInPlayPopUpInTurnAndAreSaved()
        {
            StartLevel();
            // Starting from 8 kills, the first wave's kills unlock First blood, written to the
            // file as Achievement0 at once.
            AchievementsManager.Instance.EnemysKilled = 8;
            ClearWave();
            Assert.Equal("Achievement unlocked: First blood", Tip);
            Assert.Equal("Achiev10Kills", GameObject.Find("ToolTip").transform.Find("Image").GetComponent<Image>().sprite.name);
            Assert.Contains("\"Achievement0\":\"True\"", Saved);
            // 10000 more gold and an explicit AchievGolds call unlock Saver, saved at once as
            // Achievement5, but its pop-up waits behind First blood; the loop steps up to 1500
            // frames until that pop-up leaves.
            GameManager.Instance.AddGoldPlayers(Player.Player1, 10000);
            AchievementsManager.Instance.AchievGolds();
            Engine.Step(50);
            Assert.Equal("Achievement unlocked: First blood", Tip);
            Assert.Contains("\"Achievement5\":\"True\"", Saved);
            for (int f = 0; f < 1500 && Tip.Contains("First"); f += 10)
            {
                Engine.Step(10);
            }
            Assert.Equal("Achievement unlocked: Saver", Tip);

            // Escape, S and Return go back to the menu; a kill for player 1 from 99 kills must
            // still unlock Hunter there.
            Play("key Escape", "key S", "key Return", "wait 2");
            AchievementsManager.Instance.EnemysKilled = 99;
            Object.Instantiate((GameObject)Engine.Get(Object.FindObjectOfType<Spawner>(), "EnnemyPrefabs")).GetComponent<EntityBasicStats>().AddLifeImpact(-1000, Player.Player1);
            Engine.Step(5);
            Assert.Equal("Achievement unlocked: Hunter", Tip);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job34_WinningTheLastWaveUnlocksTheEndOfGameAchievements()
        {
            StartLevel();
            // Wave index 6 with one enemy per spawner and no spawn delay makes ClearWave play the
            // last wave of level 1.
            GameManager.Instance.LevelToload = 1;
            WaveManager.Instance.CurrentWave = 6;
            foreach (Spawner spawner in Object.FindObjectsOfType<Spawner>())
            {
                spawner.NumberOfIAToSpawn[6] = 1;
                spawner.TimeBetweenSpawn = 0;
            }
            ClearWave();
            Engine.Step(260);
            Assert.Equal("Victory!", TextOf("EndTitle"));
            bool[] unlocked = AchievementsManager.Instance.TabBoolAchievement;
            // Winning unlocks achievements 8, 9 and 11 but not 7 or 10; the pop-up shown is
            // Untouchable, and level1Finish is saved.
            Assert.True(unlocked[8] && unlocked[9] && unlocked[11] && !unlocked[7] && !unlocked[10]);
            Assert.Equal("Achievement unlocked: Untouchable", Tip);
            Assert.Contains("\"level1Finish\":\"True\"", Saved);
        }
    }

    /// <summary>What the player sees and hears, and the example host's commands (shared by the HUD, sound and settings tests).</summary>
    internal static class Seen
    {
        /// <summary>
        /// Runs each command in order through the example host; a command such as "wait 20" steps
        /// frames itself.
        /// </summary>
        public static void Play(params string[] commands)
        {
            foreach (string c in commands)
            {
                Example.Program.Run(c);
            }
        }

        /// <summary>A HUD element by its path under the players' HUD (tagged UI), active or not.</summary>
        public static T Ui<T>(string path) where T : Component { return GameObject.FindGameObjectWithTag("UI").transform.Find(path).GetComponent<T>(); }

        /// <summary>
        /// Text looks under the UI root by path; TextOf uses GameObject.Find, which only finds
        /// active objects.
        /// </summary>
        public static string Text(string path) { return Ui<Text>(path).text; }

        public static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        /// <summary>The sound manager's source of a named sound.</summary>
        public static AudioSource Sound(string clip) { return GameObject.Find("SoundManager").GetComponents<AudioSource>().First(a => a.clip != null && a.clip.name == clip); }

        /// <summary>The source a play list (1 title, 2 between waves, 3 wave) plays its tracks on.</summary>
        public static AudioSource List(int i) { return (AudioSource)Engine.Get(GameObject.Find("PlayList" + i).GetComponent<PlayListData>(), "audioSource"); }

        /// <summary>
        /// Every object tagged Enemy, as its EntityBasicStats.
        /// </summary>
        public static EntityBasicStats[] Enemies() { return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EntityBasicStats>()).ToArray(); }

        /// <summary>Launches the wave (key N) and kills its enemies as they come out, for player 1, until it ends.</summary>
        public static void ClearWave()
        {
            Play("key N");
            // Stops once WaveInProgress is false, or after 5000 frames in steps of 10; an enemy
            // spawned during a step is killed on the next pass.
            for (int f = 0; f < 5000 && WaveManager.Instance.WaveInProgress; f += 10)
            {
                foreach (EntityBasicStats enemy in Enemies())
                {
                    enemy.AddLifeImpact(-10000, Player.Player1);
                }
                Engine.Step(10);
            }
        }
    }
}
