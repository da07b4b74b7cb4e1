/*
 * End-to-end tests that start a real level, drive it through the example host's text commands and
 * direct engine steps, then check positions, life, kill counts, HUD objects and private fields
 * read by reflection. Each test builds its level through StartLevel or StartAs, so it runs on a
 * reset engine with its own data folder. The static Play helpers run commands, spawn an enemy from
 * the level's spawner prefab and point player 1's camera. Buttons and keys set through Input stay
 * held across Engine.Step calls until they are set back, so each test releases what it holds
 * before its later checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the players' and traps' tests share: the example host's commands, an enemy, the camera's aim.</summary>
    internal static class Play
    {
        /// <summary>
        /// The commands run in the order given, each one through the example host before the next,
        /// so "wait" entries space the actions apart.
        /// </summary>
        public static void Run(params string[] commands) { System.Array.ForEach(commands, c => Example.Program.Run(c)); }

        /// <summary>
        /// Players are looked up by the names "Player1" and "Player2"; GameObject.Find gives null
        /// when that player is not in the scene.
        /// </summary>
        public static GameObject Player(int i = 1) { return GameObject.Find("Player" + i); }

        /// <summary>An enemy such as the level's first spawner sends, put at a point.</summary>
        public static EntityBasicStats Enemy(Vector3 at)
        {
            // First throws if no spawner carries this name, so a level without it fails here
            // rather than later.
            Spawner s = Object.FindObjectsOfType<Spawner>().First(x => x.name == "SpawnerPrefabsBase1");
            // The prefab comes from the spawner's private field, read through Engine.Get, and is
            // copied at the point with no rotation; the caller gets the copy's stats, not the
            // prefab's.
            return Object.Instantiate((GameObject)Engine.Get(s, "EnnemyPrefabs"), at, Quaternion.identity).GetComponent<EntityBasicStats>();
        }

        /// <summary>Turns player 1's camera, as the mouse does, until its sight goes through a point.</summary>
        public static void Aim(Vector3 point)
        {
            // Sets the camera's private yaw and pitch directly instead of sending mouse moves. For
            // a direction of (0, -3, 4): yaw is atan2(0, 4) = 0, the length is 5, and the pitch is
            // -asin(-0.6) ≈ 36.9°. A point below the camera therefore gives a positive pitch.
            ThirdPersonCameraController cam = GameObject.Find("CamPlayer1").GetComponent<ThirdPersonCameraController>();
            // The direction is recomputed on each pass from wherever the camera stands after the
            // last step, so five passes let the aim settle on the point.
            for (int i = 0; i < 5; i++)
            {
                Vector3 d = point - cam.transform.position;
                Engine.Set(cam, "yaw", Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
                Engine.Set(cam, "pitch", -(float)System.Math.Asin(d.y / d.magnitude) * Mathf.Rad2Deg);
                Engine.Step();
            }
            // One more frame after the fifth pass, before the caller fires.
            Engine.Step();
        }
    }

    /// <summary>Jobs 21, 22 and 25: moving, the three characters' attacks, death and respawn.</summary>
    public class PlayerTests : EngineTest
    {
        /// <summary>A solo _PTS with a character CharacterManager hands (the menu loaded first, as in the game).</summary>
        private static void StartAs(string character)
        {
            // The menu scene is loaded and stepped first, as in the game, before the level is
            // chosen.
            StartGame();
            Engine.LoadFirstScene();
            Engine.Step();
            GameManager.Instance.IsSolo = true;
            SceneManager.LoadScene("_PTS");
            // The prefab is swapped after LoadScene but before the next step, so the level's
            // instantiator builds the chosen character instead of its own prefab.
            Engine.Set(Object.FindObjectOfType<PlayerInstantiator>(), "prefabPlayer", CharacterManager.Instance.GetCharacter(character));
            Engine.Step();
            // The Artilleur's overheat gauge has no place on another character's HUD
            Object.FindObjectOfType<OverHeat>().enabled = false;
            // Four more steps let the level finish starting before the test acts.
            Engine.Step(4);
        }

        [Fact]
        public void TheKeysMoveThePlayerTheMouseTurnsItAndAJumpFallsBackToTheGround()
        {
            StartLevel();
            Transform player = Play.Player().transform;
            Transform cam = GameObject.Find("CamPlayer1").transform;

            // The player spawns at (0, 1, -20), so 25 frames forward move it 3.84 units, to z =
            // -16.16.
            Play.Run("axis kVertical 1 25");
            Assert.Equal(-16.16f, player.position.z, 2);
            // A horizontal mouse move turns the camera by about 90°, and the player's yaw has to
            // follow the camera's.
            Play.Run("mouse 281 0");
            Assert.Equal(89.9f, cam.eulerAngles.y, 1);
            Assert.Equal(cam.eulerAngles.y, player.eulerAngles.y, 1);
            // After the turn, the same 25 frames of forward input carry the player the same 3.84
            // units, now along x.
            Play.Run("axis kVertical 1 25");
            Assert.Equal(3.84f, player.position.x, 1);

            // The player must be above 1.5 after eight frames of a jump. After 30 more it must be
            // back at y = 1 with zero velocity, so landing stops all motion.
            Play.Run("key Space", "wait 8");
            Assert.True(player.position.y > 1.5f);
            Play.Run("wait 30");
            Assert.Equal(1, player.position.y, 2);
            Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheArtilleursMinigunKillsAndOverheatsAndItsRocketsExplode()
        {
            StartLevel();
            ArtilleurAttackController artilleur = Play.Player().GetComponent<ArtilleurAttackController>();
            EntityBasicStats enemy = Play.Enemy(new Vector3(0, 1, -13));
            // Fire1 is held for 90 frames at an enemy seven units ahead. Unity's == reports a
            // destroyed object as null, hence the comparison instead of Assert.Null.
            Play.Run("button kFire1 90");
            Assert.True(enemy == null);
            Assert.Equal(1, StatManager.Instance.MobTueJ1);

            // Fire1 stays held for 600 frames. Then the heat flag, the 15 Surchauffe images and
            // the blinking warning are checked.
            Input.SetButton("kFire1", true);
            Engine.Step(600);
            Assert.True(artilleur.Overheat);
            GameObject gauge = GameObject.Find("OverHeatJ1");
            Assert.Equal(15, gauge.GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("Surchauffe")));
            Assert.True(gauge.transform.Find("Warning").GetComponent<BlinkingText>().isActiveAndEnabled);
            Input.SetButton("kFire1", false);
            // After release, 150 frames must cool the gun to zero. GameObject.Find only sees
            // active objects, so the warning must be hidden or gone.
            Engine.Step(150);
            Assert.Equal(0, artilleur.Heat);
            Assert.Null(GameObject.Find("Warning"));

            enemy = Play.Enemy(new Vector3(0, 1, -5));
            // The nearer enemy is stopped so it stays at the point the camera is aimed at while
            // the rocket flies.
            enemy.GetComponent<NavMeshAgent>().speed = 0;
            Play.Aim(enemy.transform.position);
            Play.Run("button kFire2", "wait 150");
            Assert.True(enemy == null);
            Assert.Equal(2, StatManager.Instance.MobTueJ1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RocketsFiredAtTheSkyEndOnTheRoomSoTheNextSalvoFiresToo()
        {
            StartLevel();
            ArtilleurAttackController artilleur = Play.Player().GetComponent<ArtilleurAttackController>();
            // The vertical mouse move points the camera upward before two rocket salvos 450 frames
            // apart. Afterwards the private firing flag must be cleared, or the second salvo would
            // be refused.
            Play.Run("mouse 0 300", "wait 2", "button kFire2", "wait 450", "button kFire2", "wait 250");
            Assert.False((bool)Engine.Get(artilleur, "isFireRocket"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheAssaultsBoltChargedOrbAndSprintWithItsCooldown()
        {
            StartAs("Assault");
            EntityBasicStats enemy = Play.Enemy(new Vector3(0, 1, -13));
            // A short press of the Assault's bolt takes the enemy from 100 to 90. A 40-frame
            // charged shot must then take it below 70.
            Play.Run("button kFire1 10");
            Assert.Equal(90, enemy.Life);
            Play.Run("button kFire2 40", "wait 20");
            Assert.True(enemy.Life < 70);

            PlayerConfig config = Play.Player().GetComponent<PlayerConfig>();
            // Sprint held for 99 frames gives speed 650, and release returns it to 400. Pressing
            // again at once must leave it at 400, and only 100 frames later does sprint work
            // again.
            Input.SetKey(KeyCode.LeftShift, true);
            Engine.Step(99);
            Assert.Equal(650, config.Speed);
            Input.SetKey(KeyCode.LeftShift, false);
            Engine.Step(2);
            Assert.Equal(400, config.Speed);
            Input.SetKey(KeyCode.LeftShift, true);
            Engine.Step(2);
            Assert.Equal(400, config.Speed);
            Engine.Step(100);
            Assert.Equal(650, config.Speed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheShotgunsSpreadAndADashAfterWhichThePlayerWalksAgain()
        {
            StartAs("Shotgun");
            EntityBasicStats enemy = Play.Enemy(new Vector3(0, 1, -13));
            // One shotgun blast must hurt the enemy, and three blasts 40 frames apart must kill
            // it.
            Play.Run("button kFire1", "wait 10");
            Assert.True(enemy.Life < 100);
            Play.Run("wait 40", "button kFire1", "wait 40", "button kFire1", "wait 40");
            Assert.True(enemy == null);

            Transform player = Play.Player().transform;
            float z = player.position.z;
            // The dash must move the player more than a unit forward. Walking input afterwards
            // must move it again, so the dash gives control back.
            Play.Run("key LeftShift", "wait 30");
            Assert.True(player.position.z > z + 1);
            z = player.position.z;
            Play.Run("axis kVertical 1 10");
            Assert.True(player.position.z > z + 1);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(FireImpactType.DamageOverTime)]
        [InlineData(FireImpactType.Freeze)]
        [InlineData(FireImpactType.Stun)]
        public void AShotsImpactAppliesDamageOverTimeSlowOrStun(FireImpactType type)
        {
            StartAs("Assault");
            // Rewrites the first impact of the Assault's attack list in place, so the bolt itself
            // carries the impact under test.
            AttackStats.FireImpact bolt = Play.Player().GetComponent<AttackStats>()[0];
            bolt.fireImpactType = type;
            bolt.impactValue = type == FireImpactType.Freeze ? 0.5f : -5;
            bolt.tickRate = 0.5f;
            bolt.duration = 2;
            EntityBasicStats enemy = Play.Enemy(new Vector3(0, 1, -13));
            NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
            Play.Run("button kFire1 5", "wait 10");
            // The enemy's position is taken once the bolt has hit, so the stun case can check that
            // it did not move over the next 60 frames.
            Vector3 at = enemy.transform.position;
            Play.Run("wait 60");
            // Each assertion compares an effect with whether this case's type is the one that
            // causes it, so each run checks that its own effect is present and the other two are
            // absent.
            Assert.Equal(type == FireImpactType.DamageOverTime ? 90 : 100, enemy.Life);
            Assert.Equal(type == FireImpactType.Freeze, enemy.IsSlowdown && agent.speed == 1.75f);
            Assert.Equal(type == FireImpactType.Stun, enemy.IsFreeze && enemy.transform.position == at);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnEnemyKeepsHittingThePlayerItChasesWhenTheOtherBrushesPast()
        {
            StartLevel("_PTS", false);
            Transform player1 = Play.Player(1).transform;
            EntityBasicStats player2 = Play.Player(2).GetComponent<EntityBasicStats>();
            // Player 1 is placed far away and player 2 near the enemy, so the enemy picks player 2
            // as its target.
            player1.position = new Vector3(20, 1, -40);
            player2.transform.position = new Vector3(0, 1, -17);
            IA enemy = Play.Enemy(new Vector3(0, 1, -14)).GetComponent<IA>();
            Play.Run("wait 80");
            Assert.Same(player2.gameObject, Engine.Get(enemy, "PlayerTarget"));
            // Player 1 stands one unit beside the enemy for two frames, then leaves again. Player
            // 2 must still lose life, so the enemy keeps its first target.
            player1.position = enemy.transform.position + Vector3.right;
            Play.Run("wait 2");
            player1.position = new Vector3(20, 1, -40);
            float life = player2.Life;
            Play.Run("wait 100");
            Assert.True(player2.Life < life);
        }

        [Fact]
        public void AnEnemyKillsThePlayerWhoRespawnsFourSecondsLaterImmortal()
        {
            StartLevel();
            EntityBasicStats player = Play.Player().GetComponent<EntityBasicStats>();
            ThirdPersonCameraController cam = GameObject.Find("CamPlayer1").GetComponent<ThirdPersonCameraController>();
            // At life 20, one hit within 80 frames leaves 10, and the next kills the player.
            player.SetLife(20);
            IA enemy = Play.Enemy(new Vector3(0, 1, -17)).GetComponent<IA>();
            Play.Run("wait 80");
            Assert.Equal(10, player.Life);
            Play.Run("wait 50");
            Assert.True(player.IsDead);
            // While the player is dead, the camera follows the rig named T_Rot_Rig instead of the
            // player.
            Assert.Equal("T_Rot_Rig", ((Transform)Engine.Get(cam, "target")).name);

            // The player respawns at (0, 1, -20) with full life and immortality, and the camera's
            // target is the player again.
            Play.Run("wait 200");
            Assert.Equal(new Vector3(0, 1, -20), player.transform.position);
            Assert.Equal(player.LifeMax, player.Life);
            Assert.True(player.IsImmortal);
            Assert.Equal(player.transform, Engine.Get(cam, "target"));
            // A fresh enemy must not target the immortal player, and immortality must end within
            // the following 80 frames.
            enemy = Play.Enemy(new Vector3(0, 1, -17)).GetComponent<IA>();
            Play.Run("wait 60");
            Assert.Null(Engine.Get(enemy, "PlayerTarget"));
            Assert.Equal(player.LifeMax, player.Life);
            Play.Run("wait 80");
            Assert.False(player.IsImmortal);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InDuoAPlayerWhoDiesWhileTheOtherIsDownRespawnsFourSecondsLaterAndBothBodiesComeBack()
        {
            StartLevel("_PTS", false);
            EntityBasicStats player1 = Play.Player(1).GetComponent<EntityBasicStats>();
            EntityBasicStats player2 = Play.Player(2).GetComponent<EntityBasicStats>();
            player1.AddLifeImpact(-player1.LifeMax);
            Play.Run("wait 50");
            // Player 2 dies 50 frames after player 1, while player 1 is still down, and cannot
            // move right after.
            player2.AddLifeImpact(-player2.LifeMax);
            Play.Run("wait 2");
            Assert.False((bool)Engine.Get(player2.GetComponent<PlayerMovement>(), "canMove"));
            Play.Run("wait 200");
            Assert.Equal(player2.LifeMax, player2.Life);
            Assert.Equal(new Vector3(3, 1, -20), player2.transform.position);
            Play.Run("wait 150");
            // GetComponentInChildren with true also finds inactive children, so activeSelf checks
            // that each body was shown again.
            Assert.True(player1.GetComponentInChildren<SkinnedMeshRenderer>(true).gameObject.activeSelf);
            Assert.True(player2.GetComponentInChildren<SkinnedMeshRenderer>(true).gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InDuoOnOnePadThePadPluggedBackInMovesPlayerTwoAgain()
        {
            // The duo level starts with no pad connected. "Pad 1" is plugged in 60 frames later,
            // and its vertical axis must move player 2 while player 1 stays at its spawn.
            Input.SetJoystickNames("");
            StartLevel("_PTS", false);
            Play.Run("wait 60");
            Input.SetJoystickNames("Pad 1");
            Play.Run("wait 60", "axis j1Vertical 1 25");
            Assert.Equal(new Vector3(0, 1, -20), Play.Player(1).transform.position);
            Assert.True(Play.Player(2).transform.position.z > -17);
            Assert.Empty(Engine.Errors);
        }
    }
}
