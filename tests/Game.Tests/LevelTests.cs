/*
 * Plays levels with the same key, axis and button commands a player gives (Example.Program.Run),
 * then checks the rules under them: level start in solo and both duo splits, the wave cycle and
 * its pay, enemy paths, chases and hits, defeat and victory, the boss, ghost runners, gold pickup,
 * duo skipping, spawner counts, slows and stuns, barricades, flying enemies and walls. Until is
 * the common wait: it steps up to a bound and reports whether the condition came true, so tests
 * assert on it rather than on fixed frame counts. StartDuo prepares duo as the menu does, saving
 * the split before loading the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 14-20 and 26: a level played as the running game plays it (keys through the example host), then the rules they rest on.</summary>
    public class LevelTests : EngineTest
    {
        private static void Play(string command) { Example.Program.Run(command); }

        /// <summary>Steps frames until the condition holds (at most max frames); whether it holds.</summary>
        private static bool Until(Func<bool> condition, int max)
        {
            // The condition is tested before each step and once more at the end, so it returns
            // true at once if already met, and max 0 only evaluates it.
            for (int i = 0; i < max && !condition(); i++)
            {
                Engine.Step();
            }
            return condition();
        }

        private static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        private static Spawner SpawnerOf(string name) { return GameObject.Find(name).GetComponent<Spawner>(); }

        private static EntityBasicStats Stats(Component c) { return c.GetComponent<EntityBasicStats>(); }

        private static object Field(object o, string name) { return Engine.Get(o, name); }

        /// <summary>
        /// Waits up to 300 frames; returns null if no IA appears.
        /// </summary>
        private static IA FirstEnemy()
        {
            Until(() => Object.FindObjectOfType<IA>() != null, 300);
            return Object.FindObjectOfType<IA>();
        }

        /// <summary>Sends the first wave; player 1 walks by the first spawner's path, to (10, -10), and faces the enemies' way.</summary>
        private static EntityBasicStats WalkToThePath()
        {
            Play("key N");
            // Each axis command gives a value and a frame count: turn 15 frames, walk forward 88,
            // turn 10 more; the end point depends on the level layout and the player's speed and
            // turn rate.
            Play("axis Mouse X 0.9375 15");
            Play("axis kVertical 1 88");
            Play("axis Mouse X 0.8844 10");
            return Stats(GameObject.Find("Player1").transform);
        }

        /// <summary>Sends the last wave, its spawners sending an enemy each frame.</summary>
        private static void LastWave()
        {
            // CurrentWave is zero-based (it is 1 after the first wave), so WaveMax - 1 is the last
            // wave that key N then starts.
            WaveManager.Instance.CurrentWave = WaveManager.Instance.WaveMax - 1;
            foreach (Spawner s in Object.FindObjectsOfType<Spawner>())
            {
                s.TimeBetweenSpawn = 0;
            }
            Play("key N");
        }

        /// <summary>A duo level launched from the menu: two pads, four traps each, the split saved as the launch saves it.</summary>
        private static void StartDuo(string level, bool vertical)
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartGame();
            Engine.LoadFirstScene();
            Engine.Step(2);
            // IsVertical is saved before the level loads, so the level reads the split from the
            // save as after a menu launch.
            SceneController.Instance.IsVertical = vertical;
            Autosave.Save();
            for (int i = 0; i < 8; i++)
            {
                // i / 4 picks the player and i % 4 the slot; for example i = 5 gives player 1,
                // slot 1, TURRET, so both get the same four traps.
                GameManager.Instance.TrapsPlayers[i / 4, i % 4] = new[] { TRAP.WALLDAMAGE, TRAP.TURRET, TRAP.ELECTRICK, TRAP.ACID }[i % 4];
            }
            // IsSolo is cleared before LoadScene so the level starts two players; five frames let
            // its start-up run.
            GameManager.Instance.IsSolo = false;
            SceneManager.LoadScene(level);
            Engine.Step(5);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void Job14_TheLevelStartsThePlayersCamerasUiAndPools(bool solo, bool vertical)
        {
            if (solo)
            {
                StartLevel();
            }
            else
            {
                StartDuo("_PTS", vertical);
            }
            // p is cast to Player, so Player values 0 and 1 must match CamPlayer1/Player1 and
            // CamPlayer2/Player2.
            for (int p = 0; p < (solo ? 1 : 2); p++)
            {
                GameObject cam = GameObject.Find("CamPlayer" + (p + 1));
                Assert.NotNull(cam.GetComponent<ThirdPersonCameraController>());
                Assert.Same(cam, GameManager.Instance.GetCamRef((Player)p));
                Assert.Equal((Player)p, GameObject.Find("Player" + (p + 1)).GetComponent<PlayerConfig>().Player);
            }
            Assert.NotNull(GameObject.Find(solo ? "UISolo" : vertical ? "UIMultiVertical" : "UIMultiHorizontal"));
            Assert.NotNull(GameObject.Find("UIGeneral"));
            Assert.Equal(50, GameObject.Find("Pools/BoulonPool").transform.childCount);
            if (!solo)
            {
                // Vertical split gives player 2 the right half (x 0.5, width 0.5); horizontal
                // gives it the bottom half of the viewport (y 0, height 0.5).
                Assert.Equal(vertical ? new Rect(0.5f, 0, 0.5f, 1) : new Rect(0, 0, 1, 0.5f), GameObject.Find("CamPlayer2").GetComponent<Camera>().rect);
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job15_TheSkippedCountdownSendsTheWaveWhoseEndPaysAndClosesTheDoors()
        {
            StartLevel();
            Play("wait 50");
            Assert.Equal("Next wave in 59", TextOf("TimeNextWaveJ1"));
            Play("key N");
            Assert.True(WaveManager.Instance.WaveInProgress);
            // While the wave runs the closed door is not found; it is found again once the wave
            // ends.
            Assert.Null(GameObject.Find("AssetPorteEnnemisFermee"));
            Assert.True(Until(() => SpawnerOf("SpawnerPrefabsBase1").NumberOfIARemaning == 0, 400));
            // Once the first ground spawner has sent all its enemies, three IA are in the scene.
            Assert.Equal(3, Object.FindObjectsOfType<IA>().Length);

            Assert.True(Until(() => !WaveManager.Instance.WaveInProgress, 1000));
            // No enemy is killed here, yet the Nexus ends at 97; the gold goes from the 2500 start
            // to 3500 at the wave's end.
            Assert.Equal(97, Object.FindObjectOfType<Nexus>().Life_Nexus);
            Assert.Equal(3500, GameManager.Instance.GoldPlayers[0]);
            Assert.NotNull(GameObject.Find("AssetPorteEnnemisFermee"));
            // The second door closes the way out of the second ground spawner
            Assert.True(Vector3.Distance(GameObject.Find("AssetPorteEnnemisOuverte").transform.position, SpawnerOf("SpawnerPrefabsBase2").transform.position) < 10);
            // 2/7 shows the next wave out of seven after the first.
            Assert.Equal("2/7", TextOf("NbWaveIndex"));
            Play("wait 2");
            Assert.Equal("Next wave in 60", TextOf("TimeNextWaveJ1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job16_AnEnemyFollowsItsPathThenChasesAndHitsANearPlayer()
        {
            StartLevel();
            EntityBasicStats player = WalkToThePath();
            IA enemy = FirstEnemy();
            // CurrentDirection and PlayerTarget are read by name through Engine.Get; the enemy
            // must first head for WaypointPath1, then take player 1 as its target while still
            // below z -5.
            Assert.True(Until(() => ((GameObject)Field(enemy, "CurrentDirection")).name == "WaypointPath1", 300));
            Assert.True(Until(() => Field(enemy, "PlayerTarget") != null, 300));
            Assert.True(enemy.transform.position.z < -5);
            Assert.Same(player.gameObject, Field(enemy, "PlayerTarget"));
            Assert.True(Until(() => player.Life < player.LifeMax, 250));
            // One hit costs exactly 10 life.
            Assert.Equal(player.LifeMax - 10, player.Life);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job17_EnemiesAtTheNexusBringDefeatWithTheDuoStats()
        {
            StartDuo("_PTS", true);
            // With the Nexus at 2 the first arrivals bring defeat; in duo the wave needs both N
            // and j2Back.
            Object.FindObjectOfType<Nexus>().Life_Nexus = 2;
            Play("key N");
            Play("button j2Back");
            Transform loose = GameObject.Find("Vic_Def").transform.Find("Loose");
            // Up to 1200 frames for the Loose panel; its duo stats show, the solo ones do not, and
            // time is stopped.
            Assert.True(Until(() => loose.gameObject.activeSelf, 1200));
            Assert.True(loose.Find("Stats2J").gameObject.activeSelf);
            Assert.False(loose.Find("Stats1J").gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("0 / 100", TextOf("TextLifeNexus"));
            // With the panel hidden, a further Nexus loss below zero must not show it again; it is
            // reactivated for the Restart click.
            loose.gameObject.SetActive(false);
            Object.FindObjectOfType<Nexus>().Life_Nexus -= 5;
            Assert.False(loose.gameObject.activeSelf);
            loose.gameObject.SetActive(true);

            Play("click Restart");
            Play("wait 5");
            // Restart clears IsDefeat, and Escape then opens the pause menu.
            Assert.False(SceneController.Instance.IsDefeat);
            Play("key Escape");
            Assert.NotNull(GameObject.Find("MenuPause(Clone)"));
        }

        [Fact]
        public void Job18_AfterTheLastWaveThePlayersDanceThenVictoryShows()
        {
            StartLevel("_LVL2");
            GameManager.Instance.LevelToload = 2;
            // The last wave of _LVL2 is killed frame by frame for player 1 until it ends.
            LastWave();
            Assert.True(Until(() =>
            {
                Object.FindObjectsOfType<EntityBasicStats>().Where(e => e.CompareTag("Enemy")).ToList().ForEach(e => e.AddLifeImpact(-9999, Player.Player1));
                return !WaveManager.Instance.WaveInProgress;
            }, 200));
            Play("wait 2");
            // Right after, the rig dances and canMove is off while Victory still waits; 250 frames
            // later it shows with the solo stats, time stops, and Level2Finish and VictoyInSolo
            // are set.
            Assert.True(GameObject.Find("T_Rot_Rig").GetComponent<Animator>().GetBool("Dance"));
            Assert.False((bool)Field(GameObject.Find("Player1").GetComponent<PlayerMovement>(), "canMove"));
            Transform victory = GameObject.Find("Vic_Def").transform.Find("Victory");
            Assert.False(victory.gameObject.activeSelf);

            Play("wait 250");
            Assert.True(victory.gameObject.activeSelf);
            Assert.True(victory.Find("Stats1J").gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.True(AchievementsManager.Instance.Level2Finish);
            Assert.True(AchievementsManager.Instance.VictoyInSolo);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job19_TheBossWalksShowsItsLifeSpawnsMinionsBelowHalfLifeAndShootsAPlayer()
        {
            StartLevel();
            LastWave();
            Assert.True(Until(() => GameObject.Find("Ennemi Boss(Clone)") != null, 50));
            Transform boss = GameObject.Find("Ennemi Boss(Clone)").transform;
            // The boss appears within 0.5 of one of the two SpawnBoss points.
            Assert.Contains(new[] { "SpawnBoss1", "SpawnBoss2" }, s => Vector3.Distance(GameObject.Find(s).transform.position, boss.position) < 0.5f);
            // Magnitude is the distance from the world origin; it must shrink by over 1 in 50
            // frames.
            float distance = boss.position.magnitude;
            Play("wait 50");
            Assert.True(boss.position.magnitude < distance - 1);
            Assert.Equal("P-KER", TextOf("TextLifeBoss"));

            // 1200 damage leaves the bar at 0.4; the boss then stands still and one more
            // Enemy-tagged object appears within 60 frames.
            Stats(boss).AddLifeImpact(-1200, Player.Player1);
            Play("wait 2");
            Vector3 stop = boss.position;
            int enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
            Play("wait 60");
            Assert.Equal(stop, boss.position);
            Assert.Equal(enemies + 1, GameObject.FindGameObjectsWithTag("Enemy").Length);
            Assert.Equal(0.4f, GameObject.Find("LifeBossRed").GetComponent<Image>().fillAmount, 3);

            EntityBasicStats player = Stats(GameObject.Find("Player1").transform);
            // Player 1 placed 8 units in front of the boss along z is shot within 200 frames for 5
            // damage.
            player.transform.position = boss.position + new Vector3(0, 0, -8);
            Assert.True(Until(() => player.Life < player.LifeMax, 200));
            Assert.Equal(player.LifeMax - 5, player.Life);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job20_BetweenWavesGhostRunnersWalkEachSpawnersPathAndLoop()
        {
            StartLevel();
            Transform spawner = GameObject.Find("SpawnerPrefabsBase1").transform;
            // Ten Line Drawer children hang under the first spawner; "Line Drawer 0 0" starts at
            // Path0.
            Assert.Equal(10, spawner.Cast<Transform>().Count(t => t.name.StartsWith("Line Drawer")));
            Transform ghost = spawner.Find("Line Drawer 0 0");
            Vector3 start = ghost.position;
            Assert.Equal(GameObject.Find("Path0").transform.position, start);
            Play("wait 60");
            // It moves over 5 units in 60 frames, comes back exactly to its start within 300,
            // leaves it again, and key N hides it for the wave.
            Assert.True(Vector3.Distance(start, ghost.position) > 5);
            Assert.True(Until(() => ghost.position == start, 300));
            Play("wait 30");
            Assert.NotEqual(start, ghost.position);

            Play("key N");
            Assert.False(ghost.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job20_AfterAWaveEveryGhostRunnerLoopsFromTheStartOfThePathItPreviews()
        {
            StartLevel();
            Play("key N");
            Assert.True(Until(() =>
            {
                Object.FindObjectsOfType<EntityBasicStats>().Where(e => e.CompareTag("Enemy")).ToList().ForEach(e => e.AddLifeImpact(-9999, Player.Player1));
                return !WaveManager.Instance.WaveInProgress;
            }, 1000));
            Play("wait 2");
            IAPAthIndicator[] runners = Object.FindObjectsOfType<IAPAthIndicator>();
            // The 20 runners pass their start at different times, so the set gathers each one
            // caught at SpawnerPos on any frame until all 20 have been.
            Assert.Equal(20, runners.Length);
            HashSet<IAPAthIndicator> looped = new HashSet<IAPAthIndicator>();
            Assert.True(Until(() =>
            {
                looped.UnionWith(runners.Where(r => r.transform.position == r.SpawnerPos));
                return looped.Count == runners.Length;
            }, 1000));
            // Each runner's start lies within 10 units of its first path point.
            Assert.All(runners, r => Assert.True(Vector3.Distance(r.SpawnerPos, r.Points[0]) <= 10));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Job26_AShotEnemyDropsGoldThatFliesToThePlayerAndIsCredited()
        {
            StartLevel();
            WalkToThePath();
            IA enemy = FirstEnemy();
            Assert.True(Until(() => Field(enemy, "PlayerTarget") != null, 600));
            // Fire is held until the enemy is gone; the kill counts for player 1 and its Gold is
            // worth 25.
            Input.SetButton("kFire1", true);
            Assert.True(Until(() => enemy == null, 200));
            Input.SetButton("kFire1", false);
            Assert.Equal(1, StatManager.Instance.MobTueJ1);
            Gold gold = Object.FindObjectOfType<Gold>();
            Assert.Equal(25, gold.GoldValue);

            // Walking forward 40 frames brings the gold in: 2500 + 25 = 2525, the Gold object is
            // deactivated and "+25" shows; the counter text reads 2525 after 50 frames.
            Play("axis kVertical 1 40");
            Assert.True(Until(() => GameManager.Instance.GoldPlayers[0] == 2525, 100));
            Assert.False(gold.gameObject.activeSelf);
            Assert.Equal("+25", TextOf("GoldGainJ1_0"));
            Play("wait 50");
            Assert.Equal("2525", TextOf("GoldJ1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SkipWaveNeedsBothPlayersInDuo()
        {
            StartDuo("_PTS", true);
            Play("key N");
            // Two presses of N are still only player 1; the wave waits for player 2's j2Back.
            Play("key N");
            Assert.False(WaveManager.Instance.WaveInProgress);
            Play("button j2Back");
            Assert.True(WaveManager.Instance.WaveInProgress);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SpawnersDoubleInDuoAndWithPowerButNotTheBoss(bool power)
        {
            // Power before a solo level, and duo without it, must give the same doubled counts per
            // wave; the boss spawner's count at index 6 stays 1.
            if (power)
            {
                WaveManager.Instance.Power = true;
                StartLevel("_LVL2");
            }
            else
            {
                StartDuo("_LVL2", true);
            }
            Assert.Equal(new[] { 8, 10, 12, 16, 20, 24, 28 }, SpawnerOf("SpawnerPrefabsBase1").NumberOfIAToSpawn);
            Assert.Equal(1, SpawnerOf("SpawnerPrefabsBoss1").NumberOfIAToSpawn[6]);
        }

        [Fact]
        public void TheWaveEndsOnlyWhenNoEnemyIsLeft()
        {
            StartLevel();
            Play("key N");
            IA enemy = FirstEnemy();
            // With every spawner's remaining count zeroed, the one live enemy keeps the wave
            // running with NbEnnemyRemaining 1; its death ends the wave and CurrentWave moves to
            // 1.
            Object.FindObjectsOfType<Spawner>().ToList().ForEach(s => s.NumberOfIARemaning = 0);
            Play("wait 100");
            Assert.True(WaveManager.Instance.WaveInProgress);
            Assert.Equal(1, WaveManager.Instance.NbEnnemyRemaining);
            Stats(enemy).AddLifeImpact(-1000, Player.Player1);
            Play("wait 2");
            Assert.False(WaveManager.Instance.WaveInProgress);
            Assert.Equal(1, WaveManager.Instance.CurrentWave);
        }

        [Fact]
        public void SlowAndStunChangeAnEnemysSpeedForTheirDuration()
        {
            StartLevel();
            Play("key N");
            IA enemy = FirstEnemy();
            Play("wait 5");
            // SetSlow(0.5f, 1) halves the speed from 3.5 to 1.75; 50 frames later it is back to
            // 3.5.
            Stats(enemy).SetSlow(0.5f, 1);
            Play("wait 5");
            Assert.Equal(1.75f, ((IEntiyState)enemy).Speed, 2);
            Assert.True(Stats(enemy).IsSlowdown);
            Play("wait 50");
            Assert.Equal(3.5f, ((IEntiyState)enemy).Speed, 2);
            // SetStun(1) holds the enemy still for at least 40 frames with IsFreeze set; by 60
            // frames it moves and IsFreeze is off.
            Stats(enemy).SetStun(1);
            Vector3 at = enemy.transform.position;
            Play("wait 40");
            Assert.Equal(at, enemy.transform.position);
            Assert.True(Stats(enemy).IsFreeze);
            Play("wait 20");
            Assert.NotEqual(at, enemy.transform.position);
            Assert.False(Stats(enemy).IsFreeze);
        }

        [Fact]
        public void AnEnemyAttacksTheNearestBarricadeAcrossItsPathThenWalksOn()
        {
            StartLevel();
            // A barricade further on the same line, built first: the ray meets it too
            Object.Instantiate(TrapManager.Instance.AllTraps[0]._prefabPiegeJaune, new Vector3(15, 1, -12), Quaternion.identity);
            GameObject barricade = Object.Instantiate(TrapManager.Instance.AllTraps[0]._prefabPiegeJaune, new Vector3(25, 1, -4), Quaternion.identity);
            DestroyableTrap life = barricade.GetComponentInChildren<DestroyableTrap>();
            Play("key N");
            IA enemy = FirstEnemy();
            Assert.True(Until(() => life.Life < life.LifeMax, 400));
            // The enemy must take the barricade at (25, 1, -4) as its obstacleTarget, then go back
            // to GoToNexus once it is destroyed and finally leave the scene.
            Assert.Equal(life.gameObject, Field(enemy, "obstacleTarget"));
            Assert.True(Until(() => barricade == null, 700));
            Play("wait 2");
            Assert.Equal("GoToNexus", Field(enemy, "phase").ToString());
            Assert.True(Until(() => enemy == null, 600));
        }

        [Fact]
        public void TheBossCrushesATrapItTouchesAndSpawnsItsMinionsOnceThenWalksOn()
        {
            StartLevel();
            // Only the boss spawner sends an enemy in the last wave; the barricade at 0.85 of the
            // boss's position lies on its line to the origin and must be destroyed within 200
            // frames.
            Object.FindObjectsOfType<Spawner>().Where(s => !s.name.Contains("Boss")).ToList().ForEach(s => s.NumberOfIAToSpawn[6] = 0);
            LastWave();
            Assert.True(Until(() => GameObject.Find("Ennemi Boss(Clone)") != null, 50));
            Transform boss = GameObject.Find("Ennemi Boss(Clone)").transform;
            GameObject barricade = Object.Instantiate(TrapManager.Instance.AllTraps[0]._prefabPiegeJaune, boss.position * 0.85f, Quaternion.identity);
            Assert.True(Until(() => barricade == null, 200));

            // 1200 damage brings 5 IA within 300 frames; 100 more damage must not bring more, and
            // 450 frames later the boss is nearer the origin again.
            Stats(boss).AddLifeImpact(-1200);
            Play("wait 300");
            Assert.Equal(5, Object.FindObjectsOfType<IA>().Length);
            Vector3 stop = boss.position;
            Stats(boss).AddLifeImpact(-100);
            Play("wait 100");
            Assert.Equal(5, Object.FindObjectsOfType<IA>().Length);
            Play("wait 450");
            Assert.True(boss.position.magnitude < stop.magnitude - 1);
        }

        [Fact]
        public void AFlyingEnemyEndsItsWayAtNexusFly()
        {
            StartLevel("_LVL2");
            // No spawn delay on the flying spawner; the first IA above y 5 is taken as the flying
            // one.
            SpawnerOf("SpawnerPrefabsVolant1").TimeBetweenSpawn = 0;
            Play("key N");
            Assert.True(Until(() => Object.FindObjectsOfType<IA>().Any(i => i.transform.position.y > 5), 20));
            IA flying = Object.FindObjectsOfType<IA>().First(i => i.transform.position.y > 5);
            Play("wait 2");
            // Its Nexus field holds NexusFly; on reaching it the enemy goes and the Nexus drops to
            // 99.
            Assert.Equal(GameObject.Find("NexusFly"), Field(flying, "Nexus"));
            Assert.True(Until(() => flying == null, 450));
            Assert.Equal(99, Object.FindObjectOfType<Nexus>().Life_Nexus);
        }

        // An enemy's own hit particle, a dead target's contact forgotten, slows and stuns that end, the boss's gun and the walls

        [Fact]
        public void AnEnemyShowsItsOwnHitParticleNotTheOneAnotherEnemyHits()
        {
            StartLevel();
            EntityBasicStats player = Stats(GameObject.Find("Player1").transform);
            // Game.Tests.Play.Enemy is written in full because the local Play(string) method hides
            // the Play class by its short name.
            IA first = Game.Tests.Play.Enemy(new Vector3(0, 1, -17)).GetComponent<IA>();
            Assert.True(Until(() => player.Life < player.LifeMax, 100));
            IA second = Game.Tests.Play.Enemy(new Vector3(20, 1, -40)).GetComponent<IA>();
            Play("wait 2");
            // The first enemy, which hit the player, shows its own HitOnPlayer; the second, far
            // off, must not.
            Assert.True(first.transform.Find("HitOnPlayer").gameObject.activeSelf);
            Assert.False(second.transform.Find("HitOnPlayer").gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnEnemyWhoseTargetDiedAgainstItHitsTheNextOnlyOnContact()
        {
            StartLevel();
            EntityBasicStats player = Stats(GameObject.Find("Player1").transform);
            // 10 life dies to the first hit; speed 0 keeps the enemy where it is while the player
            // comes back.
            player.SetLife(10);
            IA enemy = Game.Tests.Play.Enemy(new Vector3(0, 1, -17)).GetComponent<IA>();
            Assert.True(Until(() => player.IsDead, 100));
            enemy.GetComponent<NavMeshAgent>().speed = 0;
            Assert.True(Until(() => !player.IsDead, 300));
            // Back while immortal against the enemy: it is targeted, already in contact, once its immortality ends, and hit
            player.transform.position = enemy.transform.position + new Vector3(0, 0, -1);
            Play("wait 250");
            Assert.True(player.Life < player.LifeMax);
            float life = player.Life;
            // Six units away the enemy still targets the player but must not hit it, since hits
            // need contact.
            player.transform.position = enemy.transform.position + new Vector3(0, 0, -6);
            Play("wait 250");
            Assert.Same(player.gameObject, Field(enemy, "PlayerTarget"));
            Assert.Equal(life, player.Life);
        }

        [Fact]
        public void ASecondSlowOnAnEnemyOrTheBossEndsWithItsOwnSpeedAndTheBosssStunEnds()
        {
            StartLevel();
            NavMeshAgent enemy = Game.Tests.Play.Enemy(new Vector3(20, 1, -40)).GetComponent<NavMeshAgent>();
            EntityBasicStats boss = Stats(Object.Instantiate((GameObject)Field(SpawnerOf("SpawnerPrefabsBoss1"), "EnnemyPrefabs"), new Vector3(30, 1, -30), Quaternion.identity).transform);
            NavMeshAgent agent = boss.GetComponent<NavMeshAgent>();
            Play("wait 5");
            // The enemy and the boss are slowed twice each; when the slows end each must be back
            // at its own speed, 3.5 and 2.
            foreach (EntityBasicStats e in new[] { Stats(enemy), boss, Stats(enemy), boss })
            {
                e.SetSlow(0.5f, 1);
            }
            Play("wait 5");
            Assert.Equal(new[] { 1.75f, 1 }, new[] { enemy.speed, agent.speed });
            Assert.True(boss.IsSlowdown);
            Play("wait 50");
            Assert.Equal(new[] { 3.5f, 2 }, new[] { enemy.speed, agent.speed });
            Assert.False(boss.IsSlowdown);

            // The boss's stun ends too: still after 40 frames, moving by 60, IsFreeze off.
            boss.SetStun(1);
            Vector3 at = boss.transform.position;
            Play("wait 40");
            Assert.Equal(at, boss.transform.position);
            Play("wait 20");
            Assert.NotEqual(at, boss.transform.position);
            Assert.False(boss.IsFreeze);
        }

        [Fact]
        public void TheBossDoesNotShootAPlayerBehindAWallOffItsWay()
        {
            StartLevel();
            EntityBasicStats player = Stats(GameObject.Find("Player1").transform);
            // WallG stands from x 3 to 12 at z 5; the boss on one side, the player on the other
            GameObject boss = Object.Instantiate((GameObject)Field(SpawnerOf("SpawnerPrefabsBoss1"), "EnnemyPrefabs"), new Vector3(7.5f, 1, 12), Quaternion.identity);
            boss.GetComponent<NavMeshAgent>().speed = 0;
            // Behind the wall at (7.5, 1, -1) the player takes no damage in 150 frames; moved to
            // (16, 1, 6), beyond the wall's x range, it must be hit within 150.
            player.transform.position = new Vector3(7.5f, 1, -1);
            Play("wait 150");
            Assert.Equal(player.LifeMax, player.Life);
            player.transform.position = new Vector3(16, 1, 6);
            Assert.True(Until(() => player.Life < player.LifeMax, 150));
            Assert.Empty(Engine.Errors);
        }
    }
}
