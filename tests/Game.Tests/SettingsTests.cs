/*
 * Tests that settings pass from config.json to the managers, the audio sources and the localized
 * texts. Settings changed in the menu must be written on quit and read back after a Restart. The
 * character, bonus, trap and sprite catalogues must answer lookups, including when read before
 * their managers start. StartGame copies the shipped data into this test's own folder, so a file
 * written after it and before LoadFirstScene replaces the shipped copy for this run only.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Seen;

namespace Game.Tests
{
    /// <summary>Jobs 1, 2 and 37: the settings read at the start, saved and read back; the catalogues.</summary>
    public class SettingsTests : EngineTest
    {
        /// <summary>
        /// Application.dataPath is set anew for each test by the base class, so this path never
        /// points at another test's file.
        /// </summary>
        private static string ConfigFile { get { return Application.dataPath + "/_Contents/Config/config.json"; } }

        [Fact]
        public void Job1_AFirstStartWritesTheDefaultSettingsUsesThemAndPlaysTheTitleList()
        {
            StartGame();
            Engine.LoadFirstScene();
            Engine.Step(3);
            // With no saved settings, the default file is written with sensitivity 160, and the
            // same values are used at once.
            Assert.Contains("\"sensiJ1\":160", File.ReadAllText(ConfigFile));
            Assert.Equal(160, GameManager.Instance.SensivityPlayers[1]);
            Assert.False(SceneController.Instance.IsVertical);
            Assert.True(GameManager.Instance.FirstTime);
            Assert.Equal(0.5f, AudioListener.volume);
            Assert.Equal("EN", LanguageSO.LanguageName);
            // Play list 1 must be playing its first title track at volume 0.25.
            Assert.True(List(1).isPlaying);
            Assert.Equal("MusicTitle1", List(1).clip.name);
            Assert.Equal(0.25f, List(1).volume);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job1_ASavedConfigReachesTheManagersTheLanguageAndEachKindOfSource()
        {
            StartGame();
            // Keys are stored as strings and the "float" section as numbers. The file is written
            // before the first scene loads, because that is when it is read.
            File.WriteAllText(ConfigFile, "{\"locale\":\"config\",\"keys\":{\"isVerticale\":\"True\",\"firstTime\":\"False\",\"language\":\"FR\"},"
                + "\"float\":{\"sensiJ1\":120,\"sensiJ2\":90,\"musicVolume\":0.6,\"fxVolume\":0.4,\"voiceVolume\":0.3,\"generalVolume\":0.8}}");
            Engine.LoadFirstScene();
            Engine.Step(3);
            Assert.True(SceneController.Instance.IsVertical);
            Assert.False(GameManager.Instance.FirstTime);
            // The sensitivities come back in player order, J1 then J2.
            Assert.Equal(new[] { 120f, 90f }, GameManager.Instance.SensivityPlayers);
            Assert.Equal(0.8f, AudioListener.volume);
            // Language FR must show the French text on the title screen, not only set the language
            // name.
            Assert.Equal("Appuyez sur une touche", TextOf("PressAnyKey"));
            // Music, effect and voice volumes each have to reach a source of their own kind.
            Assert.Equal(0.6f, List(1).volume, 3);
            Assert.Equal(0.4f, Sound("Alarme").volume, 3);
            Assert.Equal(0.3f, Sound("RobotVoice1").volume, 3);
        }

        [Fact]
        public void Job2_SettingsChangedInTheMenuAreSavedOnQuitAndReadBackAtTheNextStart()
        {
            StartGame();
            Engine.LoadFirstScene();
            // Navigates the menu with one MusicUp click and the French choice; nothing is written
            // until the quit message that follows.
            Play("wait 2", "key Space", "wait 60", "click No", "wait 80", "click Options", "wait 80", "click MusicUp", "click French");
            // Sending OnApplicationQuit to every object is what writes the settings file checked
            // next.
            Engine.SendToAll("OnApplicationQuit");
            Assert.Contains("\"firstTime\":\"False\"", File.ReadAllText(ConfigFile));

            // Restart resets the engine but keeps the data folder, so the values below can only
            // come from the saved file.
            Restart();
            Assert.Equal("FR", LanguageSO.LanguageName);
            Assert.False(GameManager.Instance.FirstTime);
            Assert.Equal(0.29f, GameManager.Instance.MusicVolume, 3);
            Assert.Equal(0.29f, List(1).volume, 3);
            Play("key Space", "wait 60");
            Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
            Assert.Equal("1 joueur", TextOf("SoloLabel"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job37_TheCataloguesGiveCharactersBonusesSpritesAndTrapPricesTypesAndColours()
        {
            StartLevel();
            CharacterManager characters = CharacterManager.Instance;
            Assert.Equal("Player", characters.GetCharacter("Artilleur").name);
            // Unknown names give null rather than throwing, both here and for bonuses.
            Assert.Null(characters.GetCharacter("Nobody"));
            Assert.Equal("Assault", characters.GetPlayerPrefab(Player.Player2).name);
            // Setting player 2's prefab stores the catalogue's own object, checked with
            // Assert.Same.
            characters.SetPlayerPrefab("Artilleur", Player.Player2);
            Assert.Same(characters.GetCharacter("Artilleur"), characters.GetPlayerPrefab(Player.Player2));

            BonusManager.BonusStats heal = BonusManager.Instance.GetBonusStatsData("Heal");
            Assert.Equal(TypeBonus.Heal, heal.typeBonus);
            Assert.Equal(25, heal.impact);
            Assert.Null(BonusManager.Instance.GetBonusStatsData("Nothing"));

            // The prices are indexed by the TRAP value, so values 0 to 6 must match the order of
            // AllTraps. TRAP.NONE costs nothing.
            int[] prices = { 800, 750, 300, 600, 900, 450, 300 };
            GameManager.Instance.PlayerColorJ1 = ColorPlayer.Vert;
            // A step lets the colour change reach the player trap list, whose J1 prefabs must then
            // be the _prefabPiegeVert ones.
            Engine.Step();
            TrapManager traps = TrapManager.Instance;
            for (int i = 0; i < prices.Length; i++)
            {
                Assert.Equal(prices[i], traps.NecessaryGold((TRAP)i));
                Assert.Equal((TRAP)i, traps.TypeTrap(traps.AllTraps[i]._prefabPiegeJaune));
                Assert.Same(traps.AllTraps[i]._prefabPiegeVert, traps.AllPlayerTraps[i]._prefabJ1);
            }
            Assert.Equal(0, traps.NecessaryGold(TRAP.NONE));
            // The HUD's first trap slot must show sprite TrapUI3 and price 600, which is prices[3]
            // in the table above.
            Assert.Equal("TrapUI3", Ui<Image>("PlayerJ1/TrapsJ1/TrapJ1_0/ImageTrap").sprite.name);
            Assert.Equal("600", Text("PlayerJ1/TrapsJ1/TrapJ1_0/TextPrice"));
            Assert.Equal("MobIcon1", Ui<Image>("MobToFight/MobIcon0").sprite.name);
        }

        [Fact]
        public void Job37_TheCataloguesReadBeforeTheirManagersStartAreTheScenesConfiguredOnes()
        {
            StartGame();
            Engine.LoadFirstScene();
            // As a script's Awake or earlier Start does, before the scene's managers have started
            Assert.NotNull(CharacterManager.Instance);
            Assert.NotNull(BonusManager.Instance);
            Assert.NotNull(SpriteManager.Instance);
            // Three steps later, the catalogues must still hold the scene's configured entries,
            // not empty ones.
            Engine.Step(3);
            Assert.Equal("Player", CharacterManager.Instance.GetCharacter("Artilleur").name);
            Assert.Equal(25, BonusManager.Instance.GetBonusStatsData("Heal").impact);
            Assert.Equal("TrapUI3", SpriteManager.Instance.SpriteTrapsUI[3].name);
            Assert.Equal("Player2Attack1", SpriteManager.Instance.SpritePlayerAttack[1, 1].name);
        }

        [Fact]
        public void Job2_SavedAchievementsAreReadBackWhenTheirManagerIsReadBeforeItsStart()
        {
            StartGame();
            // The saved achievements are written before the scene loads. The early read of the
            // instance must not stop them from being loaded at start.
            File.WriteAllText(Application.dataPath + "/_Contents/Config/achievement.json",
                "{\"locale\":\"achievement\",\"keys\":{\"Achievement0\":\"True\",\"enemysKilled\":\"12\"}}");
            Engine.LoadFirstScene();
            // As a script's Awake or earlier Start does, before the scene's managers have started
            Assert.NotNull(AchievementsManager.Instance);
            Engine.Step(3);
            Assert.True(AchievementsManager.Instance.TabBoolAchievement[0]);
            Assert.Equal(12, AchievementsManager.Instance.EnemysKilled);
            Assert.Equal("Achiev10Kills", AchievementsManager.Instance.GetAchievmentsImage("Achiev10Kills").sprite.name);
        }
    }
}
