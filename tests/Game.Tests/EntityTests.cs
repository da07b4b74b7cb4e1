/*
 * Drives a running level frame by frame to check how EntityBasicStats handles damage, death and
 * credit: a trap kill credited to its owner with a gold drop, two players dying in turn and both
 * coming back, immortality and a single death per player, and achievements surviving a save and a
 * restart. Each test starts a level through EngineTest, acts on components found in the scene,
 * steps the engine, then reads the StatManager and AchievementsManager singletons and the Nexus.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules of life and death (EntityBasicStats) through a running level, and the achievements saved and read back.</summary>
    public class EntityTests : EngineTest
    {
        // The first enemy the first wave sends
        private static IA FirstEnemy()
        {
            // Holding N for one frame sends the first wave; the loop then steps up to 500 frames
            // until an IA exists, so the result is null if none appears by then.
            Input.SetKey(KeyCode.N, true);
            Engine.Step();
            Input.SetKey(KeyCode.N, false);
            for (int i = 0; i < 500 && Object.FindObjectOfType<IA>() == null; i++)
            {
                Engine.Step();
            }
            return Object.FindObjectOfType<IA>();
        }

        [Fact]
        public void AnEnemyKilledByATrapIsCreditedToItsOwnerDropsGoldAndLeaves()
        {
            StartLevel();
            IA enemy = FirstEnemy();
            int killed = AchievementsManager.Instance.EnemysKilled;
            EntityBasicStats stats = enemy.GetComponent<EntityBasicStats>();
            Vector3 at = enemy.transform.position;

            // Damage equal to LifeMax takes life to zero in one call; the Player2 argument is what
            // the MobTueJ1/MobTueJ2 checks below rely on.
            stats.AddLifeImpactTrap(-stats.LifeMax, Player.Player2);

            // Single throws unless exactly one Gold sits at the enemy's last position, so the drop
            // must exist at once, before any frame is stepped.
            Gold gold = Object.FindObjectsOfType<Gold>().Single(g => g.transform.position == at);
            Assert.Equal(enemy.GoldValue, gold.GoldValue);
            Engine.Step();
            // Unity's overloaded == reports a destroyed object as null, so one frame must be
            // enough for the enemy to go.
            Assert.True(enemy == null);
            Assert.Equal(0, StatManager.Instance.MobTueJ1);
            Assert.Equal(1, StatManager.Instance.MobTueJ2);
            Assert.Equal(killed + 1, AchievementsManager.Instance.EnemysKilled);
        }

        [Fact]
        public void APlayerWhoDiesWhileTheOtherIsDownComesBackAfterIt()
        {
            StartLevel("_PTS", false);
            Nexus nexus = Object.FindObjectOfType<Nexus>();
            EntityBasicStats player1 = GameObject.Find("Player1").GetComponent<EntityBasicStats>();
            EntityBasicStats player2 = GameObject.Find("Player2").GetComponent<EntityBasicStats>();
            player1.AddLifeImpact(-player1.LifeMax);
            // Player 2 goes down 100 frames after player 1; 400 frames later both must be back at
            // full life, with one death counted for player 2 and the Nexus 10 below its maximum,
            // twice the 5 a single death costs in the next test.
            Engine.Step(100);
            player2.AddLifeImpact(-player2.LifeMax);
            Engine.Step(400);
            Assert.Equal(player1.LifeMax, player1.Life);
            Assert.Equal(player2.LifeMax, player2.Life);
            Assert.Equal(1, StatManager.Instance.MortJ2);
            Assert.Equal(nexus.LifeNexusMax - 10, nexus.Life_Nexus);
        }

        [Fact]
        public void DamageIsIgnoredWhileImmortalAndAPlayerDiesOnce()
        {
            StartLevel();
            Nexus nexus = Object.FindObjectOfType<Nexus>();
            EntityBasicStats player = GameObject.Find("Player1").GetComponent<EntityBasicStats>();

            player.IsImmortal = true;
            player.AddLifeImpact(-30);
            Assert.Equal(player.LifeMax, player.Life);
            player.IsImmortal = false;
            player.AddLifeImpact(-30);
            Assert.Equal(player.LifeMax - 30, player.Life);

            player.AddLifeImpact(-player.LifeMax);
            // A hit on a player already dead must not count again: MortJ1 stays 1 and the Nexus
            // loses only 5.
            player.AddLifeImpact(-10);
            Engine.Step(250);
            Assert.Equal(1, StatManager.Instance.MortJ1);
            Assert.Equal(nexus.LifeNexusMax - 5, nexus.Life_Nexus);
        }

        [Fact]
        public void SavedAchievementsAreReadBackAtTheNextStart()
        {
            StartGame();
            Engine.LoadFirstScene();
            Engine.Step(3);
            AchievementsManager.Instance.EnemysKilled = 12;
            AchievementsManager.Instance.TabBoolAchievement[4] = true;
            AchievementsManager.Instance.Level2Finish = true;
            Autosave.Save();

            // The values were written by Autosave.Save before Restart, so after it they can only
            // come from the save; index 3 was never set and must read back false.
            Restart();

            Assert.Equal(12, AchievementsManager.Instance.EnemysKilled);
            Assert.True(AchievementsManager.Instance.TabBoolAchievement[4]);
            Assert.False(AchievementsManager.Instance.TabBoolAchievement[3]);
            Assert.True(AchievementsManager.Instance.Level2Finish);
        }
    }
}
