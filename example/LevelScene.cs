using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The level scenes' objects (_TUTO, _PTS, _LVL2, _LVL3): the same layout, with each level's spawners.</summary>
    public static class LevelScene
    {
        /// <summary>The resource Spawner loads for the ghost runners that preview its path between waves.</summary>
        public const string GhostRunner = "SniperGhostRiderWarriorD'EliteNovaV4";

        /// <summary>Each level's spawners: object name, wave file (Resources/&lt;name&gt;.json), position.</summary>
        private static readonly Dictionary<string, object[]> Spawners = new Dictionary<string, object[]>
        {
            { "_TUTO", new object[] { "SpawnerPrefabsTuto", "TUTO_Spawner", new Vector3(40, 1, 0) } },
            { "_PTS", new object[] { "SpawnerPrefabsBase1", "PTS_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "PTS_Base2", new Vector3(-40, 1, 0) } },
            { "_LVL2", new object[] { "SpawnerPrefabsBase1", "LVL2_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "LVL2_Base2", new Vector3(-40, 1, 0) } },
            {
                "_LVL3", new object[]
                {
                    "SpawnerPrefabsBase1", "LVL3_Base1", new Vector3(40, 1, 0), "SpawnerPrefabsBase2", "LVL3_Base2", new Vector3(-40, 1, 0),
                    "SpawnerPrefabsBase3", "LVL3_Base3", new Vector3(0, 1, 40)
                }
            }
        };

        private static readonly string[] Doors = { "AssetPorteEnnemisFermee", "AssetPorteEnnemisOuverte", "AssetPorteEnnemisFermee2" };

        public static void Build(string level)
        {
            Managers.Build();
            bool tuto = level == "_TUTO";
            Resources.Register(GhostRunner, Ghost());

            GameObject ground = Kit.Obj("Ground", null, "Ground", new Vector3(0, -0.5f, 0));
            ground.layer = LayerMask.NameToLayer("Ground");
            Kit.Box(ground, new Vector3(200, 1, 200));

            GameObject nexus = Kit.Obj("Nexus", null, "Nexus", new Vector3(0, 1, 0));
            Kit.Add<Nexus>(nexus);
            Kit.Box(nexus, new Vector3(6, 8, 6), true).center = new Vector3(0, 3, 0);
            Kit.Obj("NexusFly", nexus).transform.localPosition = new Vector3(0, 6, 0);

            object[] spawners = Spawners[level];
            for (int i = 0; i < spawners.Length; i += 3)
            {
                Path("Path" + i / 3, (Vector3)spawners[i + 2]);
            }
            for (int i = 0; i < Doors.Length; i++)
            {
                Kit.Add<GestionPortes>(Kit.Obj(Doors[i], null, null, new Vector3(35 - 35 * i, 1, i == 2 ? 35 : 0)));
            }

            GameObject pos1 = Kit.Obj("SpawnPlayer1", null, null, new Vector3(0, 1, -20));
            GameObject pos2 = Kit.Obj("SpawnPlayer2", null, null, new Vector3(3, 1, -20));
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
            GameObject enemy = Enemy();
            for (int i = 0; i < spawners.Length; i += 3)
            {
                Kit.Add<Spawner>(Kit.Obj((string)spawners[i], null, "Spawner", (Vector3)spawners[i + 2]), "nameOfSpawner", spawners[i + 1],
                    "EnnemyPrefabs", enemy);
            }

            GameObject vicDef = Kit.Ui("Vic_Def");
            foreach (string panel in new[] { "Victory", "Loose" })
            {
                GameObject p = Kit.Ui(panel, vicDef);
                Kit.Ui("Stats1J", p).SetActive(false);
                Kit.Ui("Stats2J", p).SetActive(false);
                p.SetActive(false);
            }
            Kit.Add<Camera>(Kit.Obj("CameraMinimap"));
        }

        /// <summary>A path from a spawner to the nexus: waypoints tagged IAPaths under an object tagged IAPathStart.</summary>
        private static void Path(string name, Vector3 spawner)
        {
            Vector3 side = new Vector3(spawner.z, 0, -spawner.x).normalized * 8;
            Vector3[] points = { spawner * 0.75f, spawner * 0.5f + side, spawner * 0.2f };
            for (int i = 0; i < points.Length; i++)
            {
                points[i].y = 1;
            }
            GameObject path = Kit.Obj(name, null, "IAPathStart", points[0]);
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < points.Length; i++)
            {
                GameObject w = Kit.Obj("WaypointPath" + i, path, "IAPaths");
                w.transform.position = points[i];
                Kit.Add<WaypointPath>(w).index = i;
                list.Add(w.transform);
            }
            Kit.Add<Paths>(path, "points", list);
        }

        /// <summary>A ground enemy: the body (tag Enemy, layer Enemy) that shots and sights hit, its hitbox (tag Enemys) that traps and the nexus count.</summary>
        private static GameObject Enemy()
        {
            GameObject e = Kit.Prefab("Ennemi");
            e.tag = "Enemy";
            e.layer = LayerMask.NameToLayer("Enemy");
            Kit.Add<NavMeshAgent>(e).speed = 3.5f;
            Kit.Add<EntityBasicStats>(e);
            Kit.Add<IA>(e);
            Kit.Add<Rigidbody>(e).isKinematic = true;
            CapsuleCollider body = Kit.Add<CapsuleCollider>(e);
            body.height = 2;
            body.radius = 0.5f;
            Kit.Box(Kit.Obj("Hitbox", e, "Enemys"), new Vector3(1.2f, 2, 1.2f), true);
            Kit.Add<ParticleSystem>(Kit.Obj("HitOnPlayer", e));
            return e;
        }

        private static GameObject Ghost()
        {
            GameObject g = Kit.Prefab(GhostRunner);
            Kit.Add<NavMeshAgent>(g).speed = 8;
            Kit.Add<IAPAthIndicator>(g);
            return g;
        }

        /// <summary>The player (T-Rot, the Artilleur): movement, controls, life, minigun and rockets, and the rig the scripts look into.</summary>
        public static GameObject PlayerPrefab(uint gold)
        {
            GameObject p = Kit.Prefab("Player");
            p.tag = "Player";
            p.layer = LayerMask.NameToLayer("Player");
            Kit.Add<Rigidbody>(p);
            CapsuleCollider c = Kit.Add<CapsuleCollider>(p);
            c.height = 2;
            c.radius = 0.5f;
            Kit.Add<PlayerConfig>(p, "gold", gold, "speed", 400f, "turnSpeed", 3.25f, "jumpForce", 300f, "gravity", 30f);
            Kit.Add<EntityBasicStats>(p);
            Kit.Add<PlayerMovement>(p, "jumpMask", (LayerMask)LayerMask.GetMask("Ground"));
            Kit.Add<PlayerController>(p);
            Kit.Add<HighlightingTrap>(p, "highlightColored", Shader.Find("Highlighted/Colored"));
            Kit.Add<AttackStats>(p,
                "fire1Stats", new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.RaycastHit, impactValue = -2, fireDelay = 0.05f },
                "fire2Stats", new AttackStats.FireImpact { fireImpactType = FireImpactType.InstantDamage, fireType = FireType.Projectile, impactValue = -40, fireDelay = 8 },
                "targetMask", (LayerMask)LayerMask.GetMask("Ground", "Enemy"));

            GameObject rig = Kit.Obj("T_Rot_Rig", p);
            Kit.Add<Animator>(rig);
            Kit.Add<PlayerStandardAnim>(rig);
            Kit.Add<SkinnedMeshRenderer>(Kit.Obj("T_Rot", rig));
            Kit.Add<Light>(Kit.Obj("Spotlight", rig));
            GameObject root = Kit.Obj("Root", Kit.Obj("nurbsCircle11", rig));
            Kit.Obj("polySurface3", root);
            ParticleSystem[] muzzles = { Muzzle("MuzzleFlash1", root), Muzzle("MuzzleFlash2", root) };
            Transform[] guns = { Gun("RightGun", p), Gun("LeftGun", p) };
            Transform[] rockets = { Kit.Obj("RocketRight", p).transform, Kit.Obj("RocketLeft", p).transform };
            ParticleSystem smoke = Kit.Add<ParticleSystem>(Kit.Obj("SmokeOverHeat", p));
            Kit.Add<ParticleSystem>(Kit.Obj("Explosion", p));

            GameObject rocket = Kit.Prefab("Rocket");
            Kit.Add<Rigidbody>(rocket);
            Kit.Box(rocket, new Vector3(0.3f, 0.3f, 0.6f), true);
            Kit.Add<ArtilleurAttackController>(p, "rocketPrefab", rocket, "fireParticle", guns, "muzzleFlash", muzzles,
                "fireRockect", rockets, "SmokeOverHeat", new[] { smoke });
            return p;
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
                ps = ps ?? s;
            }
            return ps;
        }

        private static Transform Gun(string name, GameObject p)
        {
            GameObject gun = Kit.Obj(name, p);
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
            GameObject g = Kit.Prefab("Boulon");
            Kit.Add<Rigidbody>(g);
            Kit.Box(g, new Vector3(0.5f, 0.5f, 0.5f), true);
            Kit.Add<Gold>(g, "targetMask", (LayerMask)LayerMask.GetMask("Ground"));
            return g;
        }

        private static GameObject Particles(string name)
        {
            GameObject g = Kit.Prefab(name);
            Kit.Add<ParticleSystem>(g);
            return g;
        }

        private static Material Material(string name)
        {
            return new Material(Shader.Find("Standard")) { name = "T_Rot_" + name };
        }

        /// <summary>
        /// The players' HUD (tagged UI): gold, trap bar, attacks and overheat, life, sights, sell/repair prompts, targeted life,
        /// hit marker, wave stats and the next-wave countdown; one set per player.
        /// </summary>
        private static GameObject Hud(string name, int players)
        {
            GameObject ui = Kit.Prefab(name, true);
            ui.tag = "UI";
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
                string j = "J" + (p + 1);
                GameObject panel = Kit.Ui("Player" + j, ui);
                gold[p] = Kit.Label("Gold" + j, panel);
                insufficient[p] = Kit.Label("GoldInsuffisant" + j, panel);
                insufficient[p].gameObject.SetActive(false);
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
                hurt[p].gameObject.SetActive(false);

                traps[p] = Kit.Ui("Traps" + j, panel);
                trapImages[p] = new Image[4];
                trapSelected[p] = new Image[4];
                trapPrices[p] = new Text[4];
                trapSlots[p] = new GameObject[4];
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
                OverHeat(j, panel, (Player)p);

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
                hitMarker[p].gameObject.SetActive(false);

                enemies[p] = Kit.Label("NbEnnemis" + j, panel);
                nextWave[p] = Kit.Ui("NextWave" + j, panel);
                timeNext[p] = Kit.Label("TimeNextWave" + j, nextWave[p]);
                pressToPass[p] = Kit.Ui("PressToPass" + j, panel);
                press[p] = Kit.Label("Press" + j, pressToPass[p]);
                inputNext[p] = Kit.Img("InputNextWave" + j, pressToPass[p]);
                toPass[p] = Kit.Label("ToPass" + j, pressToPass[p]);
                ready[p] = Kit.Label("Ready" + j, panel);
                readyGo[p] = ready[p].gameObject;
            }

            GameObject number = Kit.Ui("NumberWave", ui);
            UINumberWave numberWave = Kit.Add<UINumberWave>(number);
            Text nbWaveText = Kit.Label("NbWaveText", number);
            Text nbWaveIndex = Kit.Label("NbWaveIndex", number);
            Text waveClear = Kit.Label("WaveClear", ui);
            MobsToFight(ui, numberWave);

            Kit.Add<UIGold>(ui, "goldText", gold, "goldInsuffisant", insufficient, "timerMsgInsuffisant", 2f, "goldGainj1", gains[0],
                "timerMsgGold", 1f);
            Kit.Add<UITraps>(ui, "imageTrapsPlayer1", trapImages[0], "imageSelectedPlayer1", trapSelected[0],
                "textPricePlayer1", trapPrices[0], "goTrapsPlayer1", trapSlots[0]);
            Kit.Add<UIFeedbackTraps>(ui, "goAttacks", attacks, "goTraps", traps, "greyFeedbackTraps", greyTraps, "greyFeedbackAttacks", greyAttacks);
            Kit.Add<UIAttacks>(ui, "cdAttackPlayer1", cd[0], "cdTextPlayer1", cdText[0], "imageAttack", attack);
            Kit.Add<UISellRepair>(ui, "sellButton", sell, "repairButton", repair);
            Kit.Add<UITargeted>(ui, "lifeTargetedRed", targetedRed, "lifeTargetedOrange", targetedOrange, "lifeTargetedBlack", targetedBlack,
                "textNameTargeted", targetedName);
            Kit.Add<UIHitMarker>(ui, "hitMarker", hitMarker);
            Kit.Add<UILifePlayers>(ui, "lifePlayerRed", red, "lifePlayerOrange", orange, "textLifePlayer", lifeText, "imageHaloRed", halo,
                "imageFeedbackLifePlayers", hurt);
            Kit.Add<UIStatsWave>(ui, "nbWaveText", nbWaveText, "nbWaveIndex", nbWaveIndex, "nbEnnemis", enemies, "imageInputNextWave", inputNext,
                "textTimeNextWave", timeNext, "textPress", press, "textToPass", toPass, "textWaveClear", waveClear);
            UINextWave next = Kit.Add<UINextWave>(ui, "goNextWaveTime", nextWave, "goPressToPass", pressToPass);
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
                ready[0].gameObject.SetActive(false);
            }
            return ui;
        }

        /// <summary>The Artilleur's overheat gauge: 15 segments and the blinking warning.</summary>
        private static void OverHeat(string j, GameObject panel, Player player)
        {
            GameObject o = Kit.Ui("OverHeat" + j, panel);
            Image[] segments = new Image[15];
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = Kit.Img("Surchauffe" + i, o);
            }
            Text warning = Kit.Label("Warning", o);
            Kit.Add<BlinkingText>(warning.gameObject).enabled = false;
            Kit.Add<OverHeat>(o, "player", player, "surchauffeImages", segments, "background", Kit.Img("Background", o), "textWarning", warning);
        }

        /// <summary>The icons of the enemy kinds in the next wave.</summary>
        private static void MobsToFight(GameObject ui, UINumberWave numberWave)
        {
            GameObject mobs = Kit.Ui("MobToFight", ui);
            Kit.Add<MobTofight>(mobs);
            Kit.Add<AnimMobToFight>(mobs, "unw", numberWave);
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
            tip.tag = "ToolTip";
            Kit.Add<ToolTip>(tip).uiSettings = new ToolTip.UISettings
            {
                imageTxtBox = Kit.Img("TextBox", tip), image = Kit.Img("Image", tip), txtBox = Kit.Label("Text", tip)
            };
            GameObject life = Kit.Ui("LifeNexus", ui);
            Image hit = Kit.Img("FeedbackHitNexus", life);
            hit.gameObject.SetActive(false);
            Kit.Add<UILifeNexus>(life, "imageLifeNexusRed", Kit.Img("LifeNexusRed", life), "textLifeNexus", Kit.Label("TextLifeNexus", life),
                "imageLifeNexusBlink", Kit.Img("LifeNexusBlink", life), "imageFeedbackHitNexus", hit);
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
            return ui;
        }
    }
}
