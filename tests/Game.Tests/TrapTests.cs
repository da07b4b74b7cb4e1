/*
 * Plays the solo or duo level with scripted input and checks trap building, selling, repair and
 * each trap's effect on enemies. Build fills player 1's first trap slots and enters build mode,
 * Place picks a slot, aims and clicks, and Placed lists the placed traps apart from the ghost
 * preview. Dummy spawns an enemy that cannot move, so damage can be timed. Costs, refunds and life
 * values are checked against gold and life totals after each action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 23, 24, 27, 28 and 29: building, selling and repairing, and what each trap does to the enemies.</summary>
    public class TrapTests : EngineTest
    {
        /// <summary>A solo _PTS, the first slots set to these traps; the player enters build mode.</summary>
        private static PlayerController Build(params TRAP[] traps)
        {
            StartLevel();
            for (int i = 0; i < traps.Length; i++)
            {
                // Row 0 is player 1, and only the first traps.Length slots are overwritten, so the
                // other slots keep the level's own traps.
                GameManager.Instance.TrapsPlayers[0, i] = traps[i];
            }
            // Key A switches build mode, so the same key used again later leaves it.
            Play.Run("key A");
            return Play.Player().GetComponent<PlayerController>();
        }

        /// <summary>Picks a slot (key 1-4), aims at a point and clicks.</summary>
        private static void Place(int slot, Vector3 at)
        {
            Play.Run("key " + slot);
            Play.Aim(at);
            Play.Run("key Mouse0");
        }

        /// <summary>Player 1's traps (its Traps object also holds the ghost).</summary>
        private static GameObject[] Placed()
        {
            GameObject ghost = Play.Player().GetComponent<PlayerController>().Trap_modePlacement;
            // Each TrapPlayer sits under a trap's root, so the parent is the whole trap. The ghost
            // also carries one, so it is filtered out by reference.
            return GameObject.Find("Traps").GetComponentsInChildren<TrapPlayer>().Select(t => t.transform.parent.gameObject).Where(t => t != ghost).ToArray();
        }

        /// <summary>A target that stays where it is put.</summary>
        private static EntityBasicStats Dummy(Vector3 at, float life = 100)
        {
            EntityBasicStats e = Play.Enemy(at);
            // A speed of 0 keeps the NavMeshAgent from moving the enemy out of the trap's range.
            e.GetComponent<NavMeshAgent>().speed = 0;
            e.SetLife(life);
            return e;
        }

        [Fact]
        public void BuildModeSnapsAGreenGhostToItsSurfaceAndPlacingPaysForTheTrap()
        {
            PlayerController pc = Build();
            Assert.True(pc.GetModePlacementTrap);
            Play.Run("key 2");
            Play.Aim(new Vector3(0.4f, 0, -11.6f));
            GameObject ghost = pc.Trap_modePlacement;
            // The aimed point (0.4, 0, -11.6) snaps to (0, 1, -12).
            Assert.Equal(new Vector3(0, 1, -12), ghost.transform.position);
            Assert.Equal(Color.green, ghost.GetComponentInChildren<MeshRenderer>().material.GetColor("color"));
            // R turns the ghost a quarter turn.
            Play.Run("key R");
            Assert.Equal(90, ghost.transform.eulerAngles.y, 1);
            Play.Run("key Mouse0");
            Assert.Equal(Player.Player1, Placed().Single().GetComponentInChildren<TrapPlayer>().Config.Player);
            // Slot 2 is the turret, and it takes 750 from the starting 2500.
            Assert.Equal(2500 - 750, GameManager.Instance.GoldPlayers[0]);
            Assert.Equal(1, StatManager.Instance.PiegePoseJ1);

            Play.Run("axis Mouse ScrollWheel 1 1");
            Assert.Equal(2, GameManager.Instance.NbSelectedTrap[0]);
            // The player is moved close enough to the wall and the ceiling for the next two
            // placements to reach them.
            Play.Player().transform.position = new Vector3(6, 1, -5);
            Place(1, new Vector3(6, 1, 4.5f));
            Place(4, new Vector3(6, 6, 0));
            Assert.Equal(new[] { "Turret(Clone)", "WallDamage(Clone)", "Acid(Clone)" }, Placed().Select(t => t.name));
            // The wall hit at z 4.5 snaps onto the wall at z 4, and the trap is turned to face out
            // of it.
            Assert.Equal(new Vector3(6, 1, 4), Placed()[1].transform.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(90, 180, 0), Placed()[1].transform.rotation) < 0.1f);
            // The ceiling trap hangs at 5.75, just below the ceiling point aimed at.
            Assert.Equal(new Vector3(6, 5.75f, 0), Placed()[2].transform.position);
            // Wall trap 600 and acid 300 bring the total to 2500 − 1650 = 850.
            Assert.Equal(2500 - 750 - 600 - 300, GameManager.Instance.GoldPlayers[0]);
            Play.Run("key 2");
            Play.Aim(new Vector3(-2.5f, 0, 2.5f));
            // Another example of the snap: (-2.5, 0, 2.5) goes to (-3, 1, 3).
            Assert.True(Vector3.Distance(new Vector3(-3, 1, 3), pc.Trap_modePlacement.transform.position) < 0.01f);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PlacementIsRefusedOnAWrongSurfaceOnAnotherTrapAndWithoutGold()
        {
            PlayerController pc = Build();
            // Slot 4 is a ceiling trap, so a floor point is refused and the ghost turns red.
            Place(4, new Vector3(0, 0, -12));
            Assert.False(pc.CanPlaceTrap);
            Assert.Equal(Color.red, pc.Trap_modePlacement.GetComponentInChildren<MeshRenderer>().material.GetColor("color"));
            Place(2, new Vector3(0, 0, -12));
            // A second trap on the spot the turret already holds is refused, so only one trap
            // exists.
            Place(3, new Vector3(0, 0, -12));
            Assert.False(pc.CanPlaceTrap);
            Assert.Single(Placed());

            // 100 gold is less than slot 3 costs, so the surface check passes but the gold check
            // fails.
            GameManager.Instance.SetGoldPlayers(0, 100);
            Place(3, new Vector3(0, 0, -9));
            Assert.True(pc.CanPlaceTrap);
            Assert.False(pc.HasEnoughGold);
            Assert.True(GameObject.Find("GoldInsuffisantJ1").activeSelf);
            Assert.Single(Placed());
            // A refused placement charges nothing.
            Assert.Equal(100, GameManager.Instance.GoldPlayers[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnEmptySlotBuildsNothing()
        {
            PlayerController pc = Build(TRAP.NONE);
            // With no trap in the slot, build mode is not entered and the placement object stays
            // the player itself.
            Assert.False(pc.GetModePlacementTrap);
            Assert.Equal(pc.gameObject, pc.Trap_modePlacement);
        }

        [Fact]
        public void SellingRefundsTheTrapHalfWhenDamagedAndRepairingCostsHalfItsPrice()
        {
            Build();
            Place(2, new Vector3(0, 0, -12));
            Place(2, new Vector3(3, 0, -12));
            // Leaving build mode lets aiming select an existing trap instead of showing a ghost.
            Play.Run("key A");
            Play.Aim(new Vector3(3, 1, -12));
            Assert.True(GameObject.Find("j1Sell").activeSelf);
            Play.Run("key E");
            // Two turrets cost 1500, and selling the undamaged one refunds its full 750, giving
            // 1750.
            Assert.Equal(2500 - 750, GameManager.Instance.GoldPlayers[0]);

            Play.Aim(new Vector3(0, 1, -12));
            DestroyableTrap turret = Placed().Single().GetComponentInChildren<DestroyableTrap>();
            turret.Life -= 50;
            Play.Run("key F");
            Assert.Equal(turret.LifeMax, turret.Life);
            // Repair costs half the 750 price, 375, whatever the damage.
            Assert.Equal(2500 - 750 - 375, GameManager.Instance.GoldPlayers[0]);

            turret.Life -= 50;
            GameManager.Instance.SetGoldPlayers(0, 300);
            Play.Run("key F");
            // 300 is under the 375 repair cost, so the repair is refused and the turret keeps its
            // 50 life.
            Assert.Equal(50, turret.Life);
            Assert.Equal(300, GameManager.Instance.GoldPlayers[0]);
            Play.Run("key E");
            // Unity's == reports a destroyed object as null.
            Assert.True(turret == null);
            // A damaged turret sells for half, 375.
            Assert.Equal(300 + 375, GameManager.Instance.GoldPlayers[0]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TurretsShootTheEnemiesInRangeUntilTheyDie()
        {
            Build(TRAP.WALL_TURRET);
            Place(2, new Vector3(0, 0, -12));
            Play.Player().transform.position = new Vector3(9, 1, -5);
            Place(1, new Vector3(9, 1, 4.5f));
            // The player is moved out of the way so only the traps act on the dummies.
            Play.Player().transform.position = new Vector3(-20, 1, -40);
            EntityBasicStats e1 = Dummy(new Vector3(-6, 1, -15), 20);
            EntityBasicStats e2 = Dummy(new Vector3(12, 1, 0), 20);
            Play.Run("wait 100");
            // The floor turret kills the nearer dummy within 100 waits, while the wall turret has
            // only hurt the other one by then.
            Assert.True(e1 == null && e2.Life < 20);
            Play.Run("wait 50");
            Assert.True(e2 == null);
            // Kills by player 1's traps count toward player 1's kill stat.
            Assert.Equal(2, StatManager.Instance.MobTueJ1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheEnemySideTurretShootsThePlayer()
        {
            StartLevel("_LVL3");
            EntityBasicStats player = Play.Player().GetComponent<EntityBasicStats>();
            player.transform.position = new Vector3(0, 1, 24);
            Play.Run("wait 60");
            Assert.True(player.Life < player.LifeMax);
        }

        [Fact]
        public void ZoneTrapsHurtTheEnemiesInTheirZoneOnTheirOwnRhythmForTheirOwner()
        {
            // Slots 3 and 4 keep the level's defaults, which here are the electric floor trap and
            // the ceiling acid.
            Build(TRAP.WALLDAMAGE, TRAP.FLAME);
            Play.Player().transform.position = new Vector3(7.5f, 1, -5);
            Place(1, new Vector3(6, 1, 4.5f));
            Place(2, new Vector3(9, 1, 4.5f));
            Place(3, new Vector3(9, 0, -3));
            Place(4, new Vector3(6, 6, -3));
            Play.Player().transform.position = new Vector3(-20, 1, -40);
            EntityBasicStats wallDamage = Dummy(new Vector3(6, 1, 1), 15);
            EntityBasicStats flame = Dummy(new Vector3(9, 1, 1));
            EntityBasicStats electrick = Dummy(new Vector3(9, 1, -3.5f));
            EntityBasicStats acid = Dummy(new Vector3(6, 1, -3.5f));
            Play.Run("wait 20");
            // The wall trap deals 10 per hit, so the dummy with 15 life drops to 5.
            Assert.Equal(5, wallDamage.Life);
            Assert.Equal(90, flame.Life);
            Assert.Equal(90, electrick.Life);
            // The electric trap both damages and freezes.
            Assert.True(electrick.IsFreeze);
            Assert.Equal(95, acid.Life);
            Play.Run("wait 80");
            Assert.True(wallDamage == null);
            Assert.Equal(1, StatManager.Instance.MobTueJ1);
            // The flame trap deals no more damage in the next 80 waits, so it hits on its own
            // slower rhythm.
            Assert.Equal(90, flame.Life);
            Assert.False(electrick.IsFreeze);
            // Acid keeps hurting over time, from 95 down to 87.
            Assert.Equal(87, acid.Life);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EnemiesAndTheBossWreckABarricadeThatShowsItsDamage()
        {
            Build(TRAP.BARRICADE);
            Place(1, new Vector3(0, 0, -12));
            Play.Player().transform.position = new Vector3(6, 1, -8);
            Place(1, new Vector3(6, 0, 0));
            Play.Player().transform.position = new Vector3(-20, 1, -40);
            DestroyableTrap[] barricades = Placed().Select(b => b.GetComponentInChildren<DestroyableTrap>()).ToArray();
            // Lowering the life to 30 lets the enemy destroy it within the test's waits.
            barricades[1].Life = 30;
            Play.Enemy(new Vector3(12, 1, 0));
            Play.Run("wait 110");
            // One enemy takes 10 life in 110 waits. The damaged barricade then shows the repair
            // material and the damage effect.
            Assert.Equal(20, barricades[1].Life);
            Assert.Equal(barricades[1].MatRepair, barricades[1].transform.Find("Socle").GetComponent<MeshRenderer>().sharedMaterial);
            Assert.True(barricades[1].transform.Find("FX_Piege_Abime").gameObject.activeSelf);
            Play.Run("wait 110");
            Assert.True(barricades[1] == null);

            // Reads each spawner's prefab by field name and keeps the first one with a Boss
            // component.
            GameObject boss = Object.FindObjectsOfType<Spawner>().Select(s => (GameObject)Engine.Get(s, "EnnemyPrefabs")).First(p => p.GetComponent<Boss>());
            Object.Instantiate(boss, new Vector3(0, 1, -10.5f), Quaternion.identity);
            Play.Run("wait 2");
            // The boss, spawned next to the untouched full-life barricade, destroys it within 2
            // waits.
            Assert.True(barricades[0] == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PlayerTwoMovesAndBuildsWithThePad()
        {
            Input.SetJoystickNames("Pad 1", "Pad 2");
            StartLevel(solo: false);
            Transform player = Play.Player(2).transform;
            // Pushing the pad's vertical axis walks player 2 forward from the start, and Y enters
            // build mode.
            Play.Run("axis j2Vertical 1 25", "button j2Y");
            Assert.True(player.position.z > -17);
            PlayerController pc = player.GetComponent<PlayerController>();
            Assert.True(pc.GetModePlacementTrap);
            // The rotation axis and arrow change the selected slot until the ghost is the turret.
            Play.Run("axis j2Y Rot -1 6", "axis j2VerticalArrow 1 1", "wait 20");
            Assert.Equal("Turret(Clone)", pc.Trap_modePlacement.name);
            Play.Run("axis j2Fire1 -1 1");
            // Single over enabled turrets needs exactly one active turret, and that turret must
            // belong to player 2.
            Assert.Equal(Player.Player2, Object.FindObjectsOfType<Turret>().Single(t => t.enabled).transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);
            Assert.Empty(Engine.Errors);
        }
    }
}
