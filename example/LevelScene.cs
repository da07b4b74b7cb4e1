/*
 * Builds a level scene in code and the prefabs it uses. Build lays out the ground, the enclosing
 * surfaces, the nexus, the enemy paths and the doors, then the player spawn points and the
 * PlayerInstantiator, the WaveManager, the spawners and the end panels. The Spawners table is read
 * twice in steps of three (object name, wave file, position). The first pass makes a path or
 * flying path for each spawner. The second pass, after the WaveManager exists, makes the Spawner
 * objects. The private builders assemble asset objects through Kit and set their serialized fields
 * by name-value pairs. The HUD and end panels keep per-player arrays that are handed to UI
 * components at the end.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The level scenes' objects (_TUTO, _PTS, _LVL2, _LVL3): the same layout, with each level's spawners.</summary>
    public static class LevelScene
    {
        /// <summary>The resource Spawner loads for the ghost runners that preview its path between waves.</summary>
        public const string GhostRunner = "SniperGhostRiderWarriorD'EliteNovaV4";

        /// <summary>
        /// Each level's spawners: object name, wave file (Resources/&lt;name&gt;.json), position. Ground spawners send the
        /// enemy along their path, flying ones (Volant) the flying enemy high above, boss ones (Boss) the level's boss.
        /// </summary>
        private static readonly Dictionary<string, object[]> Spawners = new Dictionary<string, object[]>
        {
            { "_TUTO", new object[] { "SpawnerPrefabsTuto", "TUTO_Spawner", new Vector3(40, 1, 0) } },
            {
                "_PTS", new object[]
                {
                    "SpawnerPrefabsBase1", "PTS_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "PTS_Base2", new Vector3(-40, 1, 0),
                    "SpawnerPrefabsBoss1", "PTS_Boss1", new Vector3(40, 1, 0)
                }
            },
            {
                "_LVL2", new object[]
                {
                    "SpawnerPrefabsBase1", "LVL2_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "LVL2_Base2", new Vector3(-40, 1, 0),
                    "SpawnerPrefabsVolant1", "LVL2_Volant1", new Vector3(30, 10, 30), "SpawnerPrefabsBoss1", "LVL2_Boss1", new Vector3(40, 1, 0)
                }
            },
            {
                "_LVL3", new object[]
                {
                    "SpawnerPrefabsBase1", "LVL3_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "LVL3_Base2", new Vector3(-40, 1, 0),
                    "SpawnerPrefabsBase3", "LVL3_Base3", new Vector3(0, 1, 40), "SpawnerPrefabsVolant1", "LVL3_Volant1", new Vector3(30, 10, 30),
                    "SpawnerPrefabsBoss1", "LVL3_Boss1", new Vector3(40, 1, 0)
                }
            }
        };

        /// <summary>
        /// Door positions are derived from the index in Build: 0 goes to (35, 1, 0), 1 to (35 - 70,
        /// 1, 0) = (-35, 1, 0), and 2 to (0, 1, 35).
        /// </summary>
        private static readonly string[] Doors = { "AssetPorteEnnemisFermee", "AssetPorteEnnemisOuverte", "AssetPorteEnnemisFermee2" };

        /// <summary>
        /// The level must be a key of Spawners, or the dictionary lookup further down throws
        /// KeyNotFoundException after the managers, ground, surfaces and nexus already exist.
        /// </summary>
        public static void Build(string level)
        {
            Managers.Build();
            bool tuto = level == "_TUTO";
            // The ghost and the pause menu are registered before any level object is made, so
            // lookups by these names can find them.
            Resources.Register(GhostRunner, Ghost());
            Resources.Register("MenuPause", PauseMenu.Prefab());

            // The ground's 1-high box is centred at y = -0.5, so its top face lies at y = 0 and
            // spans -100 to 100 on x and z.
            GameObject ground = Kit.Obj("Ground", null, "Ground", new Vector3(0, -0.5f, 0));
            ground.layer = LayerMask.NameToLayer("Ground");
            Kit.Box(ground, new Vector3(200, 1, 200));
            // The room closing it (walls, ceiling: layer Ground, no trap fits on them), where a shot that hits nothing else ends.
            foreach (Vector3 side in new[] { Vector3.left, Vector3.right, Vector3.back, Vector3.forward, Vector3.up })
            {
                // Each surface is centred 200 along its axis, for example left at (-200, 0, 0) and
                // up at (0, 200, 0). There is no surface below, where the ground is.
                Traps.Surface(side == Vector3.up ? "Ceiling_NoConstructible" : "Wall_NoConstructible", side * 200, Vector3.one * 200);
            }
            Traps.Surfaces(level);
            if (tuto)
            {
                // The tutorial's own objects are added only for _TUTO, after the ground and
                // surfaces.
                TutoScene.Build();
            }

            GameObject nexus = Kit.Obj("Nexus", null, "Nexus", new Vector3(0, 1, 0));
            Kit.Add<Nexus>(nexus);
            // The trigger box is 8 high and centred 3 above a nexus standing at y = 1, so it
            // covers world y from 0 to 8.
            Kit.Box(nexus, new Vector3(6, 8, 6), true).center = new Vector3(0, 3, 0);
            // NexusFly sits at local y 6, world y 7: the point where flying enemies end their way.
            Kit.Obj("NexusFly", nexus).transform.localPosition = new Vector3(0, 6, 0);

            // Entries come in threes, so i / 3 is the spawner's index. In _LVL3, Base1, Base2 and
            // Base3 give Path0, Path1 and Path2 with SpawnBoss1 to 3, Volant1 gives the flying
            // path, and Boss1 gives nothing here.
            object[] spawners = Spawners[level];
            for (int i = 0; i < spawners.Length; i += 3)
            {
                string name = (string)spawners[i];
                if (name.Contains("Volant"))
                {
                    // Only one Volant entry exists per level in the table, so at most one
                    // PathVolant is made.
                    FlyingPath((Vector3)spawners[i + 2]);
                }
                else if (!name.Contains("Boss"))
                {
                    // The fork flag is true only for _PTS and _LVL2, so only those levels get the
                    // second way round each ground path.
                    Path("Path" + i / 3, (Vector3)spawners[i + 2], level == "_PTS" || level == "_LVL2");
                    // In _PTS and _LVL3 the boss comes out at one of these, drawn at random.
                    Kit.Obj("SpawnBoss" + (i / 3 + 1), null, null, (Vector3)spawners[i + 2]);
                }
            }
            for (int i = 0; i < Doors.Length; i++)
            {
                // Each door is a new object with a GestionPortes component, placed from its index
                // in Doors.
                Kit.Add<GestionPortes>(Kit.Obj(Doors[i], null, null, new Vector3(i == 2 ? 0 : 35 - 70 * i, 1, i == 2 ? 35 : 0)));
            }

            // The two player spawn points stand 3 apart on x, 20 behind the nexus on z.
            GameObject pos1 = Kit.Obj("SpawnPlayer1", null, null, new Vector3(0, 1, -20));
            GameObject pos2 = Kit.Obj("SpawnPlayer2", null, null, new Vector3(3, 1, -20));
            // Arguments are evaluated left to right, so every prefab here is built before the
            // component is added. Tutorial players start with 0 gold and others with 2500. The
            // shared HUD gets a minimap only outside the tutorial.
            Kit.Add<PlayerInstantiator>(Kit.Obj("PlayerInstantiator"),
                "pos1", pos1.transform, "pos2", pos2.transform,
                "prefabCam", CameraPrefab(), "prefabPlayer", PlayerPrefab(tuto ? 0u : 2500u),
                "prefabUISolo", Hud("UISolo", 1), "prefabUIHorizontal", Hud("UIMultiHorizontal", 2),
                "prefabUIVertical", Hud("UIMultiVertical", 2), "prefabUIGeneral", General(!tuto),
                "prefabGold", GoldPrefab(), "prefabBonusLife", Kit.Prefab("BonusLife"),
                "prefabImpactParticle", Particles("EtincelleParticle"), "prefabElectrikParticle", Particles("ElectrikParticle"),
                "prefabExplosionParticle", Particles("ExplosionParticle"), "prefabSmokeParticle", Particles("SmokeParticle"),
                "prefabSmokeRocketParticle", Particles("SmokeRocketParticle"),
                "prefabExplosionRocketParticle", Particles("ExplosionRocketParticle"),
                "prefabTrapDestruction", Particles("ExplosionTrapParticle"), "prefabTRotHit", Particles("TRotHitParticle"),
                "materialPlayerJaune", Material("Jaune"), "materialPlayerBleu", Material("Bleu"), "materialPlayerVert", Material("Vert"),
                "materialPlayerGirly", Material("Girly"), "materialPlayerIron", Material("Iron"), "materialPlayerMister", Material("Mister"),
                "acessPlayerGirly", Kit.Prefab("AccessoireGirly"), "acessPlayerMister", Kit.Prefab("AccessoireMister"));
            // The wave manager starts after the player instantiator (in _TUTO it looks up the HUD) and before the spawners (they ask it for Power).
            Kit.Add<WaveManager>(Kit.Obj("WaveManager"));
            // One ground enemy prefab is shared by every ground spawner and also serves as the
            // boss's minion.
            GameObject enemy = Enemy();
            GameObject flying = Flying();
            // _LVL2 names its boss differently. Both names contain "Boss", so Enemy skips the IA
            // and HitOnPlayer parts for either.
            GameObject boss = Boss(level == "_LVL2" ? "Ennemi Boss LVL2" : "Ennemi Boss", enemy);
            for (int i = 0; i < spawners.Length; i += 3)
            {
                string name = (string)spawners[i];
                // Each spawner is tagged Spawner and gets its wave file name. Its enemy prefab is
                // chosen by its object name: names containing Boss get the boss, Volant the flying
                // enemy, and anything else the ground enemy.
                Kit.Add<Spawner>(Kit.Obj(name, null, "Spawner", (Vector3)spawners[i + 2]), "nameOfSpawner", spawners[i + 1],
                    "EnnemyPrefabs", name.Contains("Boss") ? boss : name.Contains("Volant") ? flying : enemy);
            }

            // Both end panels live under one Vic_Def object and start inactive.
            GameObject vicDef = Kit.Ui("Vic_Def");
            foreach (string panel in new[] { "Victory", "Loose" })
            {
                GameObject p = Kit.Ui(panel, vicDef);
                EndPanel(p, panel == "Victory" ? "End_Victory" : "End_Defeat");
                p.SetActive(false);
            }
            // The minimap camera is made in every level, the tutorial included, though the minimap
            // UI exists only outside it.
            Kit.Add<Camera>(Kit.Obj("CameraMinimap"));
        }

        /// <summary>
        /// A path from a spawner to the nexus: waypoints tagged IAPaths under an object tagged IAPathStart. With fork, a second
        /// IAPathStart from the same start round the other side, as Spawner previews the two starts nearest to it (its waypoint
        /// untagged: enemies still take the nearest IAPaths waypoint, on the first way).
        /// </summary>
        private static void Path(string name, Vector3 spawner, bool fork)
        {
            // Rotating the spawner's xz direction a quarter turn gives the sideways offset. For a
            // spawner at (40, 1, 0), the offset is (0, 0, -1) * 8 = (0, 0, -8). For (0, 1, 40), it
            // is (8, 0, 0).
            Vector3 side = new Vector3(spawner.z, 0, -spawner.x).normalized * 8;
            // Waypoints lie at 75%, 50% (pushed sideways) and 20% of the way from the nexus to the
            // spawner. For (40, 1, 0) they are (30, _, 0), (20, _, -8) and (8, _, 0).
            Vector3[] points = { spawner * 0.75f, spawner * 0.5f + side, spawner * 0.2f };
            for (int i = 0; i < points.Length; i++)
            {
                // Without this, scaling the spawner's y of 1 would leave the waypoints at heights
                // 0.75, 0.5 and 0.2.
                points[i].y = 1;
            }
            GameObject path = Kit.Obj(name, null, "IAPathStart", points[0]);
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < points.Length; i++)
            {
                // Each waypoint is parented first and then placed in world space. It carries its
                // order as index, and the list keeps that same order for Paths.
                GameObject w = Kit.Obj("WaypointPath" + i, path, "IAPaths");
                w.transform.position = points[i];
                Kit.Add<WaypointPath>(w).index = i;
                list.Add(w.transform);
            }
            Kit.Add<Paths>(path, "points", list);
            if (fork)
            {
                // The fork reuses the first and last waypoint transforms and adds only a mirrored
                // middle. With side (0, 0, -8), the middle (20, 1, -8) becomes (20, 1, 8). The
                // fork is named like the path plus "b", for example Path0b.
                GameObject other = Kit.Obj(name + "b", null, "IAPathStart", points[0]);
                Transform middle = Kit.Obj("WaypointPath1", other, null, points[1] - 2 * side).transform;
                Kit.Add<Paths>(other, "points", new List<Transform> { list[0], middle, list[2] });
            }
        }

        /// <summary>The flying enemies' way: one waypoint before their spawner (no IAPathStart: ground previews skip it), then NexusFly.</summary>
        private static void FlyingPath(Vector3 spawner)
        {
            // The path object sits at 90% of the spawner's position. For (30, 10, 30) that is (27,
            // 9, 27), and its single waypoint is put at the same point.
            GameObject path = Kit.Obj("PathVolant", null, null, spawner * 0.9f);
            GameObject w = Kit.Obj("WaypointPath0", path, "IAPaths");
            w.transform.position = path.transform.position;
            // The waypoint's index is left unset here, unlike on ground paths.
            Kit.Add<WaypointPath>(w);
            Kit.Add<Paths>(path, "points", new List<Transform> { w.transform });
        }

        /// <summary>A ground enemy: the body (tag Enemy, layer Enemy) that shots and sights hit, its hitbox (tag Enemys) that traps and the nexus count.</summary>
        private static GameObject Enemy(string name = "Ennemi", float life = 100, float speed = 3.5f)
        {
            // Defaults give the ground enemy 100 life and speed 3.5. Flying and Boss call this
            // with their own name, life and speed.
            GameObject e = Kit.Prefab(name);
            e.tag = "Enemy";
            e.layer = LayerMask.NameToLayer("Enemy");
            Kit.Add<NavMeshAgent>(e).speed = speed;
            Kit.Add<EntityBasicStats>(e, "life", life, "lifeMax", life);
            // A boss gets neither IA nor the HitOnPlayer particles. Any name without "Boss", the
            // flying enemy's included, gets both.
            if (!name.Contains("Boss"))
            {
                Kit.Add<IA>(e);
                Kit.Add<ParticleSystem>(Kit.Obj("HitOnPlayer", e));
            }
            // The Rigidbody is kinematic, so physics does not push the body.
            Kit.Add<Rigidbody>(e).isKinematic = true;
            CapsuleCollider body = Kit.Add<CapsuleCollider>(e);
            body.height = 2;
            body.radius = 0.5f;
            // The hitbox is a child trigger, 1.2 x 2 x 1.2, slightly wider than the 0.5-radius
            // body capsule.
            Kit.Box(Kit.Obj("Hitbox", e, "Enemys"), new Vector3(1.2f, 2, 1.2f), true);
            Kit.Obj("TargetTurret", e).transform.localPosition = new Vector3(0, 0.5f, 0);
            return e;
        }

        /// <summary>A flying enemy: an IA of type Flying, which ignores the players and ends its way at NexusFly.</summary>
        private static GameObject Flying()
        {
            // The flying enemy has 60 life and speed 6 and reuses every part of the ground enemy,
            // IA included.
            GameObject e = Enemy("Ennemi Volant", 60, 6);
            IA ia = e.GetComponent<IA>();
            // IA's private instance field "type" is read through reflection to get its enum type,
            // and "Flying" is parsed into it. If the field is missing, GetField returns null and
            // this line throws. If no such enum name exists, Enum.Parse throws.
            Engine.Set(ia, "type", System.Enum.Parse(typeof(IA).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).FieldType, "Flying"));
            return e;
        }

        /// <summary>
        /// The boss: walks to the nexus and, below half life, stops to send its minions (the ground enemy). Its gun (BossTir: a zone
        /// that sees the players, Canon, Line) shoots a player in range; its TrapAttack zone crushes the traps it touches.
        /// </summary>
        private static GameObject Boss(string name, GameObject minion)
        {
            // The boss has 2000 life and speed 2, twenty times the ground enemy's life.
            GameObject b = Enemy(name, 2000, 2);
            // The minion is the shared ground enemy prefab, five per call-out.
            Kit.Add<Boss>(b, "mobToSpawn", minion, "numberOfIAToSpawn", 5);
            Kit.Obj("Model", b);
            GameObject gun = Kit.Obj("BossTir", b);
            gun.transform.localPosition = new Vector3(0, 2, 0);
            // The gun's sight zone is a 30 x 10 x 30 trigger raised 2 above the boss.
            Kit.Box(gun, new Vector3(30, 10, 30), true);
            Kit.Obj("Canon", gun);
            Kit.Add<LineRenderer>(Kit.Obj("Line", gun));
            GameObject fire = Kit.Obj("FireParticle", gun);
            Kit.Add<ParticleSystem>(Kit.Obj("Particle System", fire));
            // BossTir fires at most once a second. Its target mask takes Ground and Player layers.
            Kit.Add<BossTir>(gun, "cdShoot", 1f, "fireParticle", new[] { fire.transform },
                "muzzleFlash", new[] { Kit.Add<ParticleSystem>(Kit.Obj("MuzzleFlash", gun)) }, "targetMask", (LayerMask)LayerMask.GetMask("Ground", "Player"));
            Kit.Add<BossTrapAttack>(Kit.Obj("TrapAttack", b));
            // FindChild returns the TrapAttack child made just above, which gets a 4 x 3 x 4
            // trigger box.
            Kit.Box(b.transform.FindChild("TrapAttack").gameObject, new Vector3(4, 3, 4), true);
            return b;
        }

        private static GameObject Ghost()
        {
            // The ghost prefab takes the resource name it is registered under in Build. It has no
            // collider and no stats, only a NavMeshAgent at speed 8 and the indicator.
            GameObject g = Kit.Prefab(GhostRunner);
            Kit.Add<NavMeshAgent>(g).speed = 8;
            Kit.Add<IAPAthIndicator>(g);
            return g;
        }

        /// <summary>The player (T-Rot, the Artilleur): minigun with overheat, rocket salvo, and the rig the scripts look into.</summary>
        public static GameObject PlayerPrefab(uint gold)
        {
            // As in every attack here, impact values are negative. The minigun's fire delay is
            // 0.05 against 8 for the rocket salvo.
            GameObject p = Character("Player", gold, "T_Rot_Rig", "T_Rot",
                new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.RaycastHit, impactValue = -2, fireDelay = 0.05f },
                new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.Projectile, impactValue = -40, fireDelay = 8 });
            // The rig found here is the one Character creates under the name passed to it.
            GameObject rig = p.transform.FindChild("T_Rot_Rig").gameObject;
            Kit.Add<Light>(Kit.Obj("Spotlight", rig));
            GameObject root = Kit.Obj("Root", Kit.Obj("nurbsCircle11", rig));
            Kit.Obj("polySurface3", root);
            // The muzzle flashes hang under Rig/nurbsCircle11/Root, deeper than the guns, which
            // are direct children of the player.
            ParticleSystem[] muzzles = { Muzzle("MuzzleFlash1", root), Muzzle("MuzzleFlash2", root) };
            Transform[] guns = { Gun("RightGun", p), Gun("LeftGun", p) };
            // The rockets leave from points 0.6 to each side at height 1.6.
            Transform[] rockets =
            {
                Kit.Obj("RocketRight", p, null, new Vector3(0.6f, 1.6f, 0)).transform, Kit.Obj("RocketLeft", p, null, new Vector3(-0.6f, 1.6f, 0)).transform
            };
            ParticleSystem smoke = Kit.Add<ParticleSystem>(Kit.Obj("SmokeOverHeat", p));
            Kit.Add<ParticleSystem>(Kit.Obj("Explosion", p));

            // The rocket, with its smoke trail that ImpactFire detaches at the explosion and ParentData puts back.
            GameObject rocket = Shot("Rocket", new Vector3(0.3f, 0.3f, 0.6f));
            ParticleSystem trail = Kit.Add<ParticleSystem>(Kit.Obj("Trail", rocket));
            GameObject trailSmoke = Kit.Obj("TrailSmoke", trail.gameObject);
            Kit.Add<ParentData>(trailSmoke);
            // The trail's serialized m_Birth0 is pointed at the particle system on TrailSmoke, its
            // own child.
            Engine.Set(trail, "m_Birth0", Kit.Add<ParticleSystem>(trailSmoke));
            Kit.Add<ArtilleurAttackController>(p, "rocketPrefab", rocket, "fireParticle", guns, "muzzleFlash", muzzles,
                "fireRockect", rockets, "SmokeOverHeat", new[] { smoke }, "increaseHeatValue", 3f);
            return p;
        }

        /// <summary>The Assault: bolt, orb charged while Fire2 is held, sprint (with a cooldown once released).</summary>
        public static GameObject AssaultPrefab()
        {
            // Both attacks are OpactProjectile. The charged fire and the sprint use the UpInput
            // delay type, with a shift delay of 2. These extra stats are pairs applied by
            // Character after AttackStats is added.
            GameObject p = Character("Assault", 2500, "Assault_Rig", "Assault",
                new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.OpactProjectile, impactValue = -10, fireDelay = 0.25f },
                new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.OpactProjectile, impactValue = -20, fireDelay = 2 },
                "typeDelayFire2", AttackStats.TypeDelay.UpInput, "shiftDelay", 2f, "typeDelayShift", AttackStats.TypeDelay.UpInput);
            Kit.Add<AssaultAnim>(p.transform.FindChild("Assault_Rig").gameObject);
            foreach (string n in new[] { "ChargeLines", "ChargeAura", "ChargeRelease" })
            {
                GameObject g = Kit.Obj(n, p);
                Kit.Add<ParticleSystem>(g);
                Kit.Add<ParticleSystemRenderer>(g);
            }
            Kit.Add<ParticleSystem>(Kit.Obj("Explosion", p));
            GameObject bolt = Shot("Bolt", new Vector3(0.3f, 0.3f, 0.3f));
            Kit.Add<Bullet>(bolt);
            GameObject orb = Shot("Orb", new Vector3(1, 1, 1));
            // The orb's box is 1 x 1 x 1 in local space, so the 0.1 scale makes it 0.1 across,
            // smaller than the 0.3 bolt.
            orb.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Kit.Add<TrailRenderer>(orb);
            Kit.Add<AttackController>(p, "prefabFire1", bolt, "prefabFire2", orb);
            return p;
        }

        /// <summary>The Shotgun: a spread of pellets, and a dash on Sprint.</summary>
        public static GameObject ShotgunPrefab()
        {
            // The second attack is a default FireImpact, and only shiftDelay 1 is set beyond the
            // common stats.
            GameObject p = Character("Shotgun", 2500, "Shotgun_Rig", "Shotgun",
                new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.OpactProjectile, impactValue = -3, fireDelay = 0.8f },
                new AttackStats.FireImpact(), "shiftDelay", 1f);
            Kit.Add<ParticleSystem>(Kit.Obj("Explosion", p));
            GameObject pellet = Shot("Pellet", new Vector3(0.1f, 0.1f, 0.1f));
            Kit.Add<Bullet>(pellet);
            Kit.Add<AttackControllerShotgun>(p, "prefabFire1", pellet);
            return p;
        }

        /// <summary>
        /// What every character has: movement, controls, life, trap highlighting, its attacks' stats (with more AttackStats fields,
        /// name then value), the point enemy turrets aim at, and the animated rig with its skinned body.
        /// </summary>
        private static GameObject Character(string name, uint gold, string rigName, string body, AttackStats.FireImpact fire1, AttackStats.FireImpact fire2,
            params object[] stats)
        {
            GameObject p = Kit.Prefab(name);
            p.tag = "Player";
            p.layer = LayerMask.NameToLayer("Player");
            Kit.Add<Rigidbody>(p);
            CapsuleCollider c = Kit.Add<CapsuleCollider>(p);
            c.height = 2;
            c.radius = 0.5f;
            // Gold is passed as a uint, matching PlayerPrefab's parameter. Speed, turn speed, jump
            // force and gravity are the same for every character.
            Kit.Add<PlayerConfig>(p, "gold", gold, "speed", 400f, "turnSpeed", 3.25f, "jumpForce", 300f, "gravity", 30f);
            Kit.Add<EntityBasicStats>(p);
            Kit.Add<PlayerMovement>(p, "jumpMask", (LayerMask)LayerMask.GetMask("Ground"));
            Kit.Add<PlayerController>(p);
            Kit.Add<HighlightingTrap>(p, "highlightColored", Shader.Find("Highlighted/Colored"));
            // The extra stats are set after the common ones. Kit.Set walks them in name-value
            // pairs, so an odd trailing element is ignored and an empty list changes nothing.
            Kit.Set(Kit.Add<AttackStats>(p, "fire1Stats", fire1, "fire2Stats", fire2, "targetMask", (LayerMask)LayerMask.GetMask("Ground", "Enemy")), stats);
            // TargetTurret sits 0.5 above the player's origin, as on enemies.
            Kit.Obj("TargetTurret", p).transform.localPosition = new Vector3(0, 0.5f, 0);
            GameObject rig = Kit.Obj(rigName, p);
            Kit.Add<Animator>(rig);
            Kit.Add<PlayerStandardAnim>(rig);
            // The skinned body is a child of the rig, named after the body argument.
            Kit.Add<SkinnedMeshRenderer>(Kit.Obj(body, rig));
            return p;
        }

        /// <summary>A shot: a trigger box on layer Bullet, moved by its Rigidbody.</summary>
        private static GameObject Shot(string name, Vector3 size)
        {
            GameObject shot = Kit.Prefab(name);
            shot.layer = LayerMask.NameToLayer("Bullet");
            Kit.Add<Rigidbody>(shot);
            // The shot's box is a trigger, so a shot passes through colliders rather than bouncing
            // off them.
            Kit.Box(shot, size, true);
            return shot;
        }

        private static ParticleSystem Muzzle(string name, GameObject root)
        {
            GameObject m = Kit.Obj(name, root);
            ParticleSystem ps = null;
            foreach (string n in new[] { "Particle System1", "Particle System2" })
            {
                GameObject g = Kit.Obj(n, m);
                ParticleSystem s = Kit.Add<ParticleSystem>(g);
                Kit.Add<ParticleSystemRenderer>(g);
                // The null-coalescing assignment keeps the first system. Only "Particle System1"
                // is returned, though both get a renderer.
                ps = ps ?? s;
            }
            return ps;
        }

        private static Transform Gun(string name, GameObject p)
        {
            GameObject gun = Kit.Obj(name, p);
            // The gun's particles are on a child. The returned transform is the gun itself, which
            // goes into the fireParticle array.
            Kit.Add<ParticleSystem>(Kit.Obj("Particle System", gun));
            return gun.transform;
        }

        private static GameObject CameraPrefab()
        {
            GameObject cam = Kit.Prefab("Camera");
            Kit.Add<Camera>(cam);
            Kit.Add<AudioListener>(cam);
            Kit.Add<ThirdPersonCameraController>(cam);
            return cam;
        }

        /// <summary>A gold bolt (pool "Boulon"): falls to the ground, flies to a near player, credited on contact.</summary>
        private static GameObject GoldPrefab()
        {
            // The bolt's box is a 0.5 trigger, and the Gold component's mask is Ground only.
            GameObject g = Kit.Prefab("Boulon");
            Kit.Add<Rigidbody>(g);
            Kit.Box(g, new Vector3(0.5f, 0.5f, 0.5f), true);
            Kit.Add<Gold>(g, "targetMask", (LayerMask)LayerMask.GetMask("Ground"));
            return g;
        }

        private static GameObject Particles(string name)
        {
            GameObject g = Kit.Prefab(name);
            // Every particle prefab gets DestructParticles next to its system.
            Kit.Add<ParticleSystem>(g);
            Kit.Add<DestructParticles>(g);
            return g;
        }

        private static Material Material(string name)
        {
            // Each material gets a fresh Standard-shader material named with a T_Rot_ prefix, for
            // example "T_Rot_Jaune".
            return new Material(Shader.Find("Standard")) { name = "T_Rot_" + name };
        }

        /// <summary>
        /// The players' HUD (tagged UI): gold, trap bar, attacks and overheat, life, sights, sell/repair prompts, targeted life,
        /// hit marker, wave stats and the next-wave countdown; one set per player.
        /// </summary>
        private static GameObject Hud(string name, int players)
        {
            // The HUD is a UI prefab, made with a RectTransform, tagged UI and carrying Pause.
            GameObject ui = Kit.Prefab(name, true);
            ui.tag = "UI";
            Kit.Add<Pause>(ui);
            // Every array is indexed by player, 0 for J1 and 1 for J2, and filled in the loop
            // below.
            Text[] gold = new Text[players], insufficient = new Text[players], lifeText = new Text[players], enemies = new Text[players];
            Text[] timeNext = new Text[players], press = new Text[players], toPass = new Text[players], ready = new Text[players];
            Text[] targetedName = new Text[players];
            Image[] red = new Image[players], orange = new Image[players], halo = new Image[players], hurt = new Image[players];
            Image[] sell = new Image[players], repair = new Image[players], inputNext = new Image[players], attack = new Image[players];
            Image[] targetedRed = new Image[players], targetedOrange = new Image[players], targetedBlack = new Image[players];
            Image[] hitMarker = new Image[players], greyTraps = new Image[players], greyAttacks = new Image[players];
            GameObject[] traps = new GameObject[players], attacks = new GameObject[players];
            GameObject[] nextWave = new GameObject[players], pressToPass = new GameObject[players], readyGo = new GameObject[players];
            Text[][] gains = new Text[players][];
            Image[][] trapImages = new Image[players][], trapSelected = new Image[players][];
            Text[][] trapPrices = new Text[players][];
            GameObject[][] trapSlots = new GameObject[players][];
            Image[] cd = new Image[players];
            Text[] cdText = new Text[players];

            for (int p = 0; p < players; p++)
            {
                // The suffix is "J1" or "J2". A few names below use a lowercase "j" with the
                // number instead.
                string j = "J" + (p + 1);
                GameObject panel = Kit.Ui("Player" + j, ui);
                gold[p] = Kit.Label("Gold" + j, panel);
                insufficient[p] = Kit.Label("GoldInsuffisant" + j, panel);
                // The not-enough-gold label is localised by key and starts hidden.
                Kit.Add<LanguageUpdater>(insufficient[p].gameObject, "key", "UI_NotEnoughGold");
                insufficient[p].gameObject.SetActive(false);
                // Each player has five gold-gain labels, numbered 0 to 4.
                gains[p] = new Text[5];
                for (int k = 0; k < 5; k++)
                {
                    gains[p][k] = Kit.Label("GoldGain" + j + "_" + k, panel);
                }

                red[p] = Kit.Img("LifeRed" + j, panel);
                orange[p] = Kit.Img("LifeOrange" + j, panel);
                lifeText[p] = Kit.Label("TextLife" + j, panel);
                halo[p] = Kit.Img("HaloRed" + j, panel);
                hurt[p] = Kit.Img("FeedbackLife" + j, panel);
                // The hurt feedback image starts hidden.
                hurt[p].gameObject.SetActive(false);

                traps[p] = Kit.Ui("Traps" + j, panel);
                trapImages[p] = new Image[4];
                trapSelected[p] = new Image[4];
                trapPrices[p] = new Text[4];
                trapSlots[p] = new GameObject[4];
                // Each player gets four trap slots, each with an image, a selection image and a
                // price label.
                for (int i = 0; i < 4; i++)
                {
                    trapSlots[p][i] = Kit.Ui("Trap" + j + "_" + i, traps[p]);
                    trapImages[p][i] = Kit.Img("ImageTrap", trapSlots[p][i]);
                    trapSelected[p][i] = Kit.Img("ImageSelected", trapSlots[p][i]);
                    trapPrices[p][i] = Kit.Label("TextPrice", trapSlots[p][i]);
                }
                greyTraps[p] = Kit.Img("GreyTraps" + j, traps[p]);
                attacks[p] = Kit.Ui("Attacks" + j, panel);
                attack[p] = Kit.Img("Attack" + j, attacks[p]);
                cd[p] = Kit.Img("CdAttack" + j, attacks[p]);
                cdText[p] = Kit.Label("CdText" + j, attacks[p]);
                greyAttacks[p] = Kit.Img("GreyAttacks" + j, attacks[p]);
                // The overheat gauge is built for every player panel, whatever character that
                // player uses.
                OverHeat(j, panel, (Player)p);

                // The sight image and the sell and repair labels are not kept in arrays. Only the
                // input images beside them are handed to components.
                Kit.Img("j" + (p + 1) + "Viseur", panel);
                Kit.Add<TargetPlayer>(Kit.Ui("Target" + j, panel), "player", (Player)p);
                Kit.Label("j" + (p + 1) + "Sell", panel);
                sell[p] = Kit.Img("ImageSellInputP" + (p + 1), panel);
                Kit.Label("j" + (p + 1) + "Fixed", panel);
                repair[p] = Kit.Img("ImageFixedInputP" + (p + 1), panel);
                targetedRed[p] = Kit.Img("TargetedRed" + j, panel);
                targetedOrange[p] = Kit.Img("TargetedOrange" + j, panel);
                targetedBlack[p] = Kit.Img("TargetedBlack" + j, panel);
                targetedName[p] = Kit.Label("TargetedName" + j, panel);
                hitMarker[p] = Kit.Img("HitMarker" + j, panel);
                // The hit marker starts hidden.
                hitMarker[p].gameObject.SetActive(false);

                enemies[p] = Kit.Label("NbEnnemis" + j, panel);
                nextWave[p] = Kit.Ui("NextWave" + j, panel);
                timeNext[p] = Kit.Label("TimeNextWave" + j, nextWave[p]);
                pressToPass[p] = Kit.Ui("PressToPass" + j, panel);
                press[p] = Kit.Label("Press" + j, pressToPass[p]);
                inputNext[p] = Kit.Img("InputNextWave" + j, pressToPass[p]);
                toPass[p] = Kit.Label("ToPass" + j, pressToPass[p]);
                ready[p] = Kit.Label("Ready" + j, panel);
                // The ready object is the Ready label's own object, so hiding one hides the other.
                readyGo[p] = ready[p].gameObject;
            }

            GameObject number = Kit.Ui("NumberWave", ui);
            UINumberWave numberWave = Kit.Add<UINumberWave>(number);
            Text nbWaveText = Kit.Label("NbWaveText", number);
            Text nbWaveIndex = Kit.Label("NbWaveIndex", number);
            Text waveClear = Kit.Label("WaveClear", ui);
            // The mob icons get the wave number component so their slide-in can follow it.
            MobsToFight(ui, numberWave, players);
            GameObject info = Kit.Ui("InfoWave", ui);
            Text[] infoEnemies = new Text[players];
            for (int p = 0; p < players; p++)
            {
                infoEnemies[p] = Kit.Label("InfoEnnemisJ" + (p + 1), info);
            }
            // The info panel holds one enemy-count label per player, plus its own wave text and
            // index.
            Kit.Add<LanguageUpdaterUIInfoWave>(info, "nbWaveText", Kit.Label("InfoWaveText", info), "nbWaveIndex", Kit.Label("InfoWaveIndex", info),
                "nbEnnemis", infoEnemies);

            // Only player one's fields are set here. Player two's are added below when the HUD is
            // for two.
            Kit.Add<UIGold>(ui, "goldText", gold, "goldInsuffisant", insufficient, "timerMsgInsuffisant", 2f, "goldGainj1", gains[0],
                "timerMsgGold", 1f);
            Kit.Add<UITraps>(ui, "imageTrapsPlayer1", trapImages[0], "imageSelectedPlayer1", trapSelected[0],
                "textPricePlayer1", trapPrices[0], "goTrapsPlayer1", trapSlots[0]);
            Kit.Add<UIFeedbackTraps>(ui, "goAttacks", attacks, "goTraps", traps, "greyFeedbackTraps", greyTraps, "greyFeedbackAttacks", greyAttacks);
            // The cooldown fields are per player, while imageAttack takes the whole array.
            Kit.Add<UIAttacks>(ui, "cdAttackPlayer1", cd[0], "cdTextPlayer1", cdText[0], "imageAttack", attack);
            Kit.Add<UISellRepair>(ui, "sellButton", sell, "repairButton", repair);
            Kit.Add<UITargeted>(ui, "lifeTargetedRed", targetedRed, "lifeTargetedOrange", targetedOrange, "lifeTargetedBlack", targetedBlack,
                "textNameTargeted", targetedName);
            Kit.Add<UIHitMarker>(ui, "hitMarker", hitMarker);
            Kit.Add<UILifePlayers>(ui, "lifePlayerRed", red, "lifePlayerOrange", orange, "textLifePlayer", lifeText, "imageHaloRed", halo,
                "imageFeedbackLifePlayers", hurt);
            Kit.Add<UIStatsWave>(ui, "nbWaveText", nbWaveText, "nbWaveIndex", nbWaveIndex, "nbEnnemis", enemies, "imageInputNextWave", inputNext,
                "textTimeNextWave", timeNext, "textPress", press, "textToPass", toPass, "textWaveClear", waveClear);
            // The UINextWave reference is kept so that goReady can be set on it for two players.
            UINextWave next = Kit.Add<UINextWave>(ui, "goNextWaveTime", nextWave, "goPressToPass", pressToPass);
            // Only two-player HUDs set the second player's fields and the Ready references.
            if (players == 2)
            {
                Kit.Set(ui.GetComponent<UIGold>(), "goldGainj2", gains[1]);
                Kit.Set(ui.GetComponent<UITraps>(), "imageTrapsPlayer2", trapImages[1], "imageSelectedPlayer2", trapSelected[1],
                    "textPricePlayer2", trapPrices[1], "goTrapsPlayer2", trapSlots[1]);
                Kit.Set(ui.GetComponent<UIAttacks>(), "cdAttackPlayer2", cd[1], "cdTextPlayer2", cdText[1]);
                Kit.Set(ui.GetComponent<UIStatsWave>(), "textReady", ready);
                Kit.Set(next, "goReady", readyGo);
            }
            else
            {
                // In solo the Ready label is hidden and textReady and goReady stay unset.
                ready[0].gameObject.SetActive(false);
            }
            return ui;
        }

        /// <summary>The Artilleur's overheat gauge: 15 segments and the blinking warning.</summary>
        private static void OverHeat(string j, GameObject panel, Player player)
        {
            // The gauge has 15 segments, Surchauffe0 to Surchauffe14.
            GameObject o = Kit.Ui("OverHeat" + j, panel);
            Image[] segments = new Image[15];
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = Kit.Img("Surchauffe" + i, o);
            }
            Text warning = Kit.Label("Warning", o);
            // The warning starts with its blinking disabled.
            Kit.Add<BlinkingText>(warning.gameObject).enabled = false;
            Kit.Add<OverHeat>(o, "player", player, "surchauffeImages", segments, "background", Kit.Img("Background", o), "textWarning", warning);
        }

        /// <summary>
        /// Entry t goes with enum value t of StatTextUpdater's nested TypeStat. That enum's values
        /// 0 to 3 are taken to be in this order.
        /// </summary>
        private static readonly string[] StatNames = { "Enemies", "Deaths", "Gold", "Traps" };

        /// <summary>An end panel: its title, the 1P and 2P stats (SceneController shows one), the Restart and Back buttons.</summary>
        private static void EndPanel(GameObject panel, string title)
        {
            Kit.Add<LanguageUpdater>(Kit.Label("EndTitle", panel).gameObject, "key", title);
            // TypeStat is a non-public nested type, so it is found by reflection, and its values
            // are made with Enum.ToObject.
            System.Type type = typeof(StatTextUpdater).GetNestedType("TypeStat", BindingFlags.NonPublic);
            // Each panel gets a 1P block and a 2P block, Stats1J and Stats2J, both hidden. The 2P
            // block has two value labels per stat, for example StatGoldJ1 and StatGoldJ2.
            for (int players = 1; players <= 2; players++)
            {
                GameObject stats = Kit.Ui("Stats" + players + "J", panel);
                Text[] labels = new Text[4];
                for (int t = 0; t < 4; t++)
                {
                    labels[t] = Kit.Label("Stats" + StatNames[t], stats);
                    for (int p = 0; p < players; p++)
                    {
                        Kit.Add<StatTextUpdater>(Kit.Label("Stat" + StatNames[t] + "J" + (p + 1), stats).gameObject,
                            "typeStat", System.Enum.ToObject(type, t), "player", (Player)p);
                    }
                }
                if (players == 2)
                {
                    // Only the 2P block gets player headers.
                    Kit.Add<LanguageUpdater>(Kit.Label("StatsPlayer1", stats).gameObject, "key", "Player1");
                    Kit.Add<LanguageUpdater>(Kit.Label("StatsPlayer2", stats).gameObject, "key", "Player2");
                }
                Kit.Add<UIStats>(stats, "statsEnemies", labels[0], "statsDeaths", labels[1], "statsGold", labels[2], "statsTraps", labels[3]);
                stats.SetActive(false);
            }
            // The Restart and Back buttons use the pause menu's button builder with its
            // localisation keys.
            PauseMenu.Buttons(panel, "Restart", "Pause_Restart", "Back", "Pause_Menu");
        }

        /// <summary>The icons of the enemy kinds in the next wave, slid in between waves (from the left in solo, from below in duo).</summary>
        private static void MobsToFight(GameObject ui, UINumberWave numberWave, int players)
        {
            GameObject mobs = Kit.Ui("MobToFight", ui);
            // Solo puts the icons 790 to the left and duo puts them 250 below.
            mobs.transform.localPosition = players == 1 ? new Vector3(-790, 0, 0) : new Vector3(0, -250, 0);
            Kit.Add<MobTofight>(mobs);
            Kit.Add<AnimMobToFight>(mobs, "unw", numberWave);
            // Six icon slots, indices 0 to 5, each get an UpdateIconMob with its index.
            for (int i = 0; i < 6; i++)
            {
                Kit.Add<UpdateIconMob>(Kit.Img("MobIcon" + i, mobs).gameObject, "index", i);
            }
        }

        /// <summary>The HUD shared by the players: the nexus' life, the achievement pop-up and (in the levels) the minimap.</summary>
        private static GameObject General(bool minimap)
        {
            GameObject ui = Kit.Prefab("UIGeneral", true);
            GameObject tip = Kit.Ui("ToolTip", ui);
            // The tooltip is tagged ToolTip. Its UI settings are replaced with the box image, the
            // image and the text made here.
            tip.tag = "ToolTip";
            ToolTip toolTip = Kit.Add<ToolTip>(tip);
            toolTip.animSettings.fTextSmooth = 1;
            toolTip.uiSettings = new ToolTip.UISettings
            {
                imageTxtBox = Kit.Img("TextBox", tip), image = Kit.Img("Image", tip), txtBox = Kit.Label("Text", tip)
            };
            GameObject life = Kit.Ui("LifeNexus", ui);
            Image hit = Kit.Img("FeedbackHitNexus", life);
            // The nexus hit feedback starts hidden.
            hit.gameObject.SetActive(false);
            Kit.Add<UILifeNexus>(life, "imageLifeNexusRed", Kit.Img("LifeNexusRed", life), "textLifeNexus", Kit.Label("TextLifeNexus", life),
                "imageLifeNexusBlink", Kit.Img("LifeNexusBlink", life), "imageFeedbackHitNexus", hit);
            // The minimap is built only outside the tutorial. The three spawner icons are plain
            // images, not referenced by UIMinimap.
            if (minimap)
            {
                GameObject map = Kit.Ui("Minimap", ui);
                Kit.Add<UIMinimap>(map, "imageMinimap", Kit.Img("ImageMinimap", map),
                    "rawImageMinimap", Kit.Ui("RawImageMinimap", map).AddComponent<RawImage>(), "nexusIcon", Kit.Img("NexusIcon", map));
                foreach (string icon in new[] { "SpawnerRightIcon", "SpawnerLeftIcon", "SpawnerMiddleIcon" })
                {
                    Kit.Img(icon, map);
                }
            }
            BossLife(ui);
            return ui;
        }

        /// <summary>The boss' life bar for each player, shown while the boss is in play, and the boss wave's title.</summary>
        private static void BossLife(GameObject ui)
        {
            // Two boss bars are always made, one per possible player, even for a solo game. Each
            // starts hidden.
            GameObject[] bars = new GameObject[2];
            Image[] red = new Image[2], orange = new Image[2];
            Text[] names = new Text[2];
            for (int p = 0; p < 2; p++)
            {
                bars[p] = Kit.Ui("LifeBossJ" + (p + 1), ui);
                orange[p] = Kit.Img("LifeBossOrange", bars[p]);
                red[p] = Kit.Img("LifeBossRed", bars[p]);
                names[p] = Kit.Label("TextLifeBoss", bars[p]);
                bars[p].SetActive(false);
            }
            // The boss wave title reads "BOSS" and starts hidden.
            Text title = Kit.Label("TextBossWave", ui, "BOSS");
            title.gameObject.SetActive(false);
            Kit.Add<UILifeBoss>(Kit.Ui("LifeBoss", ui), "imageLifeOrange", orange, "imageLifeRed", red, "goLifeBoss", bars,
                "textLifeBoss", names, "textBossWave", title);
        }
    }
}
