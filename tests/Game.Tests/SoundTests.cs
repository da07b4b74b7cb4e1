/*
 * Drives the game through its menus and levels with scripted input commands and checks the audio
 * and the pause menu against what the engine reports. The play lists, fetched by index with List,
 * are checked for cross-fades, track cycling and volumes, and named sounds are fetched with Sound.
 * Options clicks change each category's volume, and the tests check it on named sources, play
 * lists and pooled world sounds. World sounds are checked in solo and duo, and the pause menu for
 * time stop, restart, return to menu and which player controls it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Seen;

namespace Game.Tests
{
    /// <summary>Jobs 35 and 36: the sound (play lists, named and world sounds, volumes) and the pause menu.</summary>
    public class SoundTests : EngineTest
    {
        /// <summary>
        /// Find returns null once the pause menu is gone, so the tests use this both to see it open
        /// and to see it closed.
        /// </summary>
        private static GameObject PauseMenu { get { return GameObject.Find("MenuPause(Clone)"); } }

        [Fact]
        public void Job35_ThePlayListsCrossFadeFromTitleToBetweenWavesToWave()
        {
            StartGame();
            Engine.LoadFirstScene();
            // Opens the title, answers No to the tutorial question, then picks Solo.
            Play("wait 2", "key Space", "wait 60", "click No", "wait 80", "click Solo", "wait 80");
            // The same command group is sent four times before Level1 is clicked.
            for (int i = 0; i < 4; i++)
            {
                Play("key Return", "wait 30", "key D", "wait 30", "key Return", "wait 5");
            }
            Play("click Level1", "wait 30");
            Assert.Equal("_PTS", SceneManager.GetActiveScene().name);
            // Right after the level loads, the title list is still fading out, so its volume sits
            // between the full 0.25 and silence.
            Assert.InRange(List(1).volume, 0.05f, 0.2f);
            Play("wait 40");
            Assert.False(List(1).isPlaying);
            Assert.True(List(2).isPlaying);
            Assert.Equal(0.25f, List(2).volume, 3);

            Play("key N");
            Assert.True(Sound("Alarme").isPlaying);
            Play("wait 70");
            Assert.False(List(2).isPlaying);
            // The clip is now MusicBetweenWaves2 although the list stopped, so the list had moved
            // to its next track before the wave list took over.
            Assert.Equal("MusicBetweenWaves2", List(2).clip.name);
            Assert.True(List(3).isPlaying);
            Assert.Equal(0.25f, List(3).volume, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job35_TheSoundManagerReadBeforeItsStartIsTheScenesOneAndPlaysTheTitleList()
        {
            StartGame();
            Engine.LoadFirstScene();
            // As a script's Awake or earlier Start does, before the scene's managers have started
            Assert.NotNull(SoundManagerV2.Instance);
            Engine.Step(3);
            Assert.True(List(1).isPlaying);
            // This 0.25 is the starting effects volume that the options test below raises to 0.29.
            Assert.Equal(0.25f, Sound("Alarme").volume, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job35_APlayListCyclesItsTracksAndEachCategorysVolumeAppliesToItsSources()
        {
            StartGame();
            Engine.LoadFirstScene();
            Play("wait 1510");
            Assert.Equal("MusicTitle2", List(1).clip.name);
            Assert.True(List(1).isPlaying);
            // FxUp, VoiceDown and MusicDown each change their category by one step.
            Play("key Space", "wait 60", "click No", "wait 80", "click Options", "wait 80", "click FxUp", "click VoiceDown", "click MusicDown");
            // 0.25 + 0.04 = 0.29 for effects, and voice and music drop to 0.21.
            Assert.Equal(0.29f, Sound("Alarme").volume, 3);
            Assert.Equal(0.21f, Sound("RobotVoice1").volume, 3);
            Assert.Equal(0.21f, List(1).volume, 3);
            // Passing true also finds inactive pooled sounds, because an idle pool entry may be
            // inactive.
            DynamicWorldSound world = GameObject.Find("World2DPool").GetComponentInChildren<DynamicWorldSound>(true);
            // The pooled world sound keeps its own maximum volume, and it must also follow the
            // effects setting.
            Assert.Equal(0.29f, (float)Engine.Get(world, "volumeMax"), 3);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Job35_WorldSoundsPlayAtTheirPointInSoloAndFromThePoolByDistanceInDuo(bool solo)
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel("_PTS", solo);
            Vector3 player = GameObject.Find("Player1").transform.position;
            Transform pool = GameObject.Find("World2DPool").transform.Find("FirstAttack");
            Play("button kFire1 35");
            if (solo)
            {
                // "One shot audio" is the temporary object Unity's AudioSource.PlayClipAtPoint
                // creates, so in solo the shot plays at the player's position and no pool entry is
                // used.
                AudioSource shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
                Assert.Equal("FirstAttack", shot.clip.name);
                Assert.Equal(player, shot.transform.position);
                Assert.DoesNotContain(pool.GetComponentsInChildren<DynamicWorldSound>(), s => s.enabled);
                return;
            }
            // Single fails unless exactly one pooled sound of this kind is enabled after the shot.
            DynamicWorldSound sound = pool.GetComponentsInChildren<DynamicWorldSound>().Single(s => s.enabled);
            AudioSource source = (AudioSource)Engine.Get(sound, "audioSource");
            Assert.True(source.isPlaying);
            Assert.Equal(player, sound.transform.position);
            float near = Mathf.Min(Vector3.Distance(player, GameObject.Find("CamPlayer1").transform.position),
                Vector3.Distance(player, GameObject.Find("CamPlayer2").transform.position));
            // The volume falls by 1/50 per unit of distance to the nearer camera. With a camera 5
            // units away the volume is 0.25 − 5/50 = 0.15.
            Assert.Equal(0.25f - near / 50, source.volume, 3);
            Play("wait 60");
            // Once the clip is done, the pooled sound disables itself so the pool can reuse it.
            Assert.False(sound.enabled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job36_PauseStopsTimeThenResumesRestartsTheLevelFreshOrGoesBackToTheMenu()
        {
            StartLevel();
            // The 700 gold shows that the restart below resets gold instead of keeping it.
            GameManager.Instance.SetGoldPlayers(Player.Player1, 700);
            Play("key N", "wait 100", "key Escape");
            Assert.NotNull(PauseMenu);
            Assert.Equal(0, Time.timeScale);
            Assert.True(GameManager.Instance.InPause);
            Vector3 enemy = Enemies()[0].transform.position;
            Play("wait 20");
            // With the time scale at 0, the enemy must not move during the 20 waits.
            Assert.Equal(enemy, Enemies()[0].transform.position);
            Play("key Return");
            Assert.Null(PauseMenu);
            Assert.Equal(1, Time.timeScale);
            Assert.False(GameManager.Instance.InPause);

            // S moves down one item and Return picks the restart, which brings the level back to
            // its pre-wave state.
            Play("key Escape", "key S", "key Return", "wait 2");
            Assert.False(WaveManager.Instance.WaveInProgress);
            Assert.Equal(60, WaveManager.Instance.Timer, 0);
            // The 700 set above is gone, and the restart gives the starting gold again.
            Assert.Equal("2500", Text("PlayerJ1/GoldJ1"));
            Assert.Empty(Enemies());

            // Two S presses reach the item below restart, which goes back to the menu, where only
            // the title list plays.
            Play("key Escape", "key S", "wait 12", "key S", "key Return", "wait 70");
            Assert.Equal("_Menu", SceneManager.GetActiveScene().name);
            Assert.True(List(1).isPlaying);
            Assert.False(List(2).isPlaying);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job36_ThePlayerWhoPausedControlsThePauseMenu()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel("_PTS", false);
            Play("button j2Start");
            // The pause menu takes its input from the player who pressed Start.
            Assert.Equal(Player.Player2, PauseMenu.GetComponent<SelectButtons>().playerControl);
            // Return is a player 1 key, so it must not close a menu that player 2 controls.
            Play("key Return");
            Assert.NotNull(PauseMenu);
            Play("button j2A");
            Assert.Null(PauseMenu);
            Assert.Equal(1, Time.timeScale);
        }
    }
}
