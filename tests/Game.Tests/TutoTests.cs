/*
 * Plays the _TUTO tutorial through the sample session's command runner and checks that its phases
 * advance only on the right actions. The full run goes through both waves, each building step,
 * selling and repair, and ends on the achievement file and a later start without the tutorial
 * question. A second test checks that input sent too early neither advances a phase nor starts
 * building. OpenTuto must come first in each test, and Reach and Is read TutoManager's phase after
 * the commands have run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Phase = TutoManager.TUTO_PHASE;

namespace Game.Tests
{
    /// <summary>Job 13: the tutorial _TUTO, played with the README's sample session commands.</summary>
    public class TutoTests : EngineTest
    {
        /// <summary>
        /// Six long fire bursts with pauses between them, used to clear a tutorial wave.
        /// </summary>
        private static readonly string[] Bursts = { "button kFire1 100", "wait 20", "button kFire1 100", "wait 20", "button kFire1 100", "wait 20",
            "button kFire1 100", "wait 20", "button kFire1 100", "wait 20", "button kFire1 100" };

        private static void Play(params string[] commands)
        {
            foreach (string c in commands)
            {
                // Each command runs on its own through the sample session runner.
                Example.Program.Run(c);
            }
        }

        /// <summary>The first start: the title, then ChooseTuto's Yes loads _TUTO.</summary>
        private static void OpenTuto()
        {
            StartGame();
            Engine.LoadFirstScene();
            Play("wait 1", "key Return", "wait 50", "click Yes");
            Assert.Equal("_TUTO", SceneManager.GetActiveScene().name);
        }

        /// <summary>Steps until the tutorial reaches the phase (a wave's end), at most the given frames.</summary>
        private static void Reach(Phase phase, int frames)
        {
            // Stops early once the phase is reached. If the frames run out first, the assert below
            // fails.
            for (int i = 0; i < frames && TutoManager.Instance.Phase != phase; i++)
            {
                Engine.Step();
            }
            Assert.Equal(phase, TutoManager.Instance.Phase);
        }

        private static void Is(Phase phase)
        {
            Assert.Equal(phase, TutoManager.Instance.Phase);
        }

        private static DestroyableTrap Barricade()
        {
            // Expects the tutorial's only destroyable trap, the barricade to repair.
            return Object.FindObjectOfType<DestroyableTrap>();
        }

        [Fact]
        public void Job13_TutorialStepsThenItsAchievementAndTheMenu()
        {
            OpenTuto();
            Play("wait 70", "key Return", "key Return", "axis kHorizontal 1 32", "mouse 160 0", "key Return");
            Is(Phase.WAVE1);
            Assert.True(WaveManager.Instance.WaveInProgress);
            Play(Bursts);
            Reach(Phase.INSTRUCTIONS_APRES_WAVE1, 300);
            Assert.True(StatManager.Instance.MobTueJ1 > 0);

            Play("wait 70", "key Return", "key Return", "key Return");
            Is(Phase.PLACEMENT_PIEGE_SOL);
            Play("key Return");
            // Return alone does not end the floor placement step, which needs a trap to be built.
            Is(Phase.PLACEMENT_PIEGE_SOL);
            Play("key A", "mouse 160 -60", "wait 2", "key Mouse0");
            Is(Phase.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_SOL);
            // After the floor trap is placed, 500 gold is left.
            Assert.Equal(500, GameManager.Instance.GoldPlayers[0]);

            Play("wait 70", "key Return", "key Return", "mouse 0 0", "axis kVertical 1 93", "key A", "mouse 0 -20", "wait 2", "key Mouse0");
            Is(Phase.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_MUR);
            Assert.NotNull(Object.FindObjectOfType<WallTurret>());
            Play("wait 70", "key Return", "key Return", "key A", "mouse 0 72", "wait 2", "key Mouse0");
            Is(Phase.INSTRUCTIONS_APRES_PLACEMENT_PIEGE_PLAFOND);
            Assert.NotNull(Object.FindObjectOfType<Acid>());

            Play("wait 70", "key Return", "key Return", "key E");
            Is(Phase.INSTRUCTIONS_APRES_VENTE_PIEGE);
            Assert.Null(Object.FindObjectOfType<Acid>());
            Play("wait 70", "key Return", "key Return");
            Is(Phase.REPARATION_PIEGE);
            // The repair step starts with the barricade at half life.
            Assert.Equal(Barricade().LifeMax / 2, Barricade().Life);
            Play("axis kVertical -1 93", "mouse 160 -60", "key F");
            Is(Phase.INSTRUCTIONS_APRES_REPARATION_PIEGE);
            Assert.Equal(Barricade().LifeMax, Barricade().Life);

            Play("wait 70", "key Return", "key Return", "key Return", "key N", "mouse 160 0");
            Is(Phase.WAVE2);
            Assert.True(WaveManager.Instance.WaveInProgress);
            Play(Bursts);
            Reach(Phase.INSTRUCTIONS_APRES_WAVE2, 500);
            // Clearing the second wave unlocks achievement 13, and it is also written to the
            // achievement file checked below.
            Assert.True(AchievementsManager.Instance.TabBoolAchievement[13]);
            Play("wait 70", "key Return", "wait 1");
            Assert.Equal("_Menu", SceneManager.GetActiveScene().name);
            Assert.Contains("\"Achievement13\":\"True\"", System.IO.File.ReadAllText(Application.dataPath + "/_Contents/Config/achievement.json"));
            Assert.Empty(Engine.Errors);

            // The tutorial is not asked again at the next start
            Restart();
            Play("key Return", "wait 60");
            Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
        }

        [Fact]
        public void Job13_AStepWaitsForItsWindowAndBuildingWaitsForItsStep()
        {
            OpenTuto();
            // Both keys arrive before the entry step's window opens, so neither takes effect.
            Play("key Return", "key A");
            Is(Phase.ENTREE_TUTO);
            Assert.False(GameObject.Find("Player1").GetComponent<PlayerController>().GetModePlacementTrap);
            // After the wait, the same Return advances to the next phase.
            Play("wait 70", "key Return");
            Is(Phase.PREVENTION_ATTAQUE1);
            Assert.Empty(Engine.Errors);
        }
    }
}
