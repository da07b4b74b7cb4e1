using UnityEngine;

namespace Example
{
    /// <summary>
    /// The seven player traps (TrapManager's catalogue) and the surfaces they fit on. A trap is a root holding Model (its body,
    /// layer Trap: what sights, sell and repair find; its box is what PlayerController snaps it with), Trigger (the zone its
    /// script watches) and DetectCollision (its footprint, tagged Trap: TrapCollision refuses an overlap or a wrong surface).
    /// Ground and ceiling traps stand along their local y; wall traps lie with local y out of the wall and z upward.
    /// </summary>
    public static class Traps
    {
        private static readonly Vector3 GroundFootprint = new Vector3(2.8f, 1.8f, 2.8f);
        private static readonly Vector3 WallFootprint = new Vector3(2.8f, 1, 1.8f);
        private static readonly Vector3 CeilingFootprint = new Vector3(2.8f, 0.5f, 2.8f);
        private static readonly Vector3 WallBody = new Vector3(2.8f, 1, 1);

        /// <summary>TrapManager's catalogue: each trap with its spot; one prefab serves every colour and the placement ghost.</summary>
        public static TrapManager.sTraps[] Catalogue()
        {
            return new[]
            {
                Entry(TRAP.BARRICADE, SPOT_TRAP.GROUND, Barricade()),
                Entry(TRAP.TURRET, SPOT_TRAP.GROUND, Turret(false)),
                Entry(TRAP.ACID, SPOT_TRAP.CEILING, Acid()),
                Entry(TRAP.WALLDAMAGE, SPOT_TRAP.WALL, WallDamage()),
                Entry(TRAP.ELECTRICK, SPOT_TRAP.GROUND, Electrick()),
                Entry(TRAP.WALL_TURRET, SPOT_TRAP.WALL, WallTurret()),
                Entry(TRAP.FLAME, SPOT_TRAP.WALL, Flame())
            };
        }

        /// <summary>
        /// The surfaces wall and ceiling traps fit on, by the last stretch of the paths to the nexus (layer Ground: turrets don't
        /// see through them), the sights' sprites, and in _LVL3 an enemy-side turret before the third spawner.
        /// </summary>
        public static void Surfaces(string level)
        {
            Surface("WallG", new Vector3(7.5f, 3, 5), new Vector3(9, 6, 1));
            Surface("Ceiling", new Vector3(7.5f, 6.5f, 0), new Vector3(9, 1, 9));
            Resources.Register("Viseur", Kit.Sprite("Viseur"));
            Resources.Register("Cancel", Kit.Sprite("Cancel"));
            if (level == "_LVL3")
            {
                Object.Instantiate(Turret(true), new Vector3(0, 1, 30), Quaternion.identity).name = "EnemyTurret";
            }
        }

        internal static void Surface(string tag, Vector3 position, Vector3 size)
        {
            GameObject s = Kit.Obj(tag, null, tag, position);
            s.layer = LayerMask.NameToLayer("Ground");
            Kit.Box(s, size);
        }

        private static TrapManager.sTraps Entry(TRAP type, SPOT_TRAP spot, GameObject p)
        {
            return new TrapManager.sTraps
            {
                _type = type, _spot = spot, _prefabPiegeJaune = p, _prefabPiegeBleu = p, _prefabPiegeVert = p, _prefabPiegeGirly = p,
                _prefabPiegeIron = p, _prefabPiegeMister = p, _prefabModePlacement = p
            };
        }

        /// <summary>A trap's root with its Model (body of the given size) and DetectCollision (footprint for the spot).</summary>
        private static GameObject Trap(string name, SPOT_TRAP spot, Vector3 body, Vector3 footprint)
        {
            GameObject root = Kit.Prefab(name);
            GameObject model = Kit.Obj("Model", root);
            model.layer = LayerMask.NameToLayer("Trap");
            Kit.Box(model, body, true);
            Kit.Add<MeshRenderer>(model);
            GameObject detect = Kit.Obj("DetectCollision", root, "Trap");
            Kit.Box(detect, footprint, true);
            Kit.Add<TrapCollision>(detect, "spot", spot);
            return root;
        }

        /// <summary>The zone a trap's script watches.</summary>
        private static GameObject Zone(GameObject trap, Vector3 size, Vector3 center)
        {
            GameObject zone = Kit.Obj("Trigger", trap);
            Kit.Box(zone, size, true).center = center;
            return zone;
        }

        private static ParticleSystem[] Particles(GameObject parent, int count)
        {
            ParticleSystem[] ps = new ParticleSystem[count];
            for (int i = 0; i < count; i++)
            {
                ps[i] = Kit.Add<ParticleSystem>(Kit.Obj("Particles" + i, parent));
            }
            return ps;
        }

        /// <summary>Its life (repaired for half its price), the damaged look's effect; a barricade also swaps its Socle and Holo materials.</summary>
        private static DestroyableTrap Destroyable(GameObject model, int life)
        {
            GameObject fx = Kit.Obj("FX_Piege_Abime", model);
            Kit.Add<ParticleSystem>(fx);
            fx.SetActive(false);
            return Kit.Add<DestroyableTrap>(model, "lifeMax", life, "life", life, "FX_Piege_Abime", fx,
                "matFullLife", Material("BarricadeFull"), "matRepair", Material("BarricadeRepair"),
                "matHoloFullLife", Material("HoloFull"), "matHoloRepair", Material("HoloRepair"));
        }

        private static Material Material(string name)
        {
            return new Material(Shader.Find("Standard")) { name = name };
        }

        private static GameObject Barricade()
        {
            GameObject t = Trap("Barricade", SPOT_TRAP.GROUND, new Vector3(2.8f, 2, 1), GroundFootprint);
            t.tag = "Barricade";
            GameObject model = t.transform.FindChild("Model").gameObject;
            model.tag = "Barricade";
            Kit.Add<NavMeshObstacle>(model, "m_Carve", true, "m_Size", new Vector3(2.8f, 2, 1));
            Destroyable(model, 100);
            Kit.Add<MeshRenderer>(Kit.Obj("Socle", model));
            Kit.Add<MeshRenderer>(Kit.Obj("Holo", model));
            return t;
        }

        /// <summary>A ground turret; the enemy-side one shoots players and is no player's trap.</summary>
        private static GameObject Turret(bool enemy)
        {
            GameObject t = Trap(enemy ? "TurretEnemy" : "Turret", SPOT_TRAP.GROUND, new Vector3(2, 2, 2), GroundFootprint);
            GameObject model = t.transform.FindChild("Model").gameObject;
            model.tag = "Turret";
            Kit.Add<Animator>(model);
            GameObject harpo = Kit.Obj("Harpo", model);
            harpo.transform.localPosition = new Vector3(0, 0.5f, 0);
            GameObject canon = Kit.Obj("Canon", harpo);
            Kit.Add<LineRenderer>(Kit.Obj("Laser1", canon));
            Kit.Add<LineRenderer>(Kit.Obj("Laser2", canon));
            Kit.Obj("Fleche", harpo).transform.localPosition = new Vector3(0, 0.3f, 0);
            GameObject zone = Zone(t, new Vector3(18, 4, 18), Vector3.zero);
            Kit.Add<Turret>(zone, "cdShoot", 0.2f, "isTurretEnnemy", enemy, "fireParticle", new Transform[0], "muzzleFlash", new ParticleSystem[0],
                "targetMask", (LayerMask)LayerMask.GetMask("Ground", enemy ? "Player" : "Enemy"));
            Kit.Add<NavMeshObstacle>(zone);
            if (enemy)
            {
                model.layer = 0;
            }
            else
            {
                Destroyable(model, 100);
            }
            return t;
        }

        private static GameObject WallTurret()
        {
            GameObject t = Trap("WallTurret", SPOT_TRAP.WALL, WallBody, WallFootprint);
            GameObject model = t.transform.FindChild("Model").gameObject;
            GameObject turret = Kit.Obj("Turret", model);
            turret.transform.localPosition = new Vector3(0, 0.5f, 0);
            GameObject fleche = Kit.Obj("Fleche", turret);
            Kit.Add<LineRenderer>(fleche);
            Kit.Obj("polySurface41", Kit.Obj("polySurface2", model));
            GameObject fire = Kit.Obj("FireParticle", turret);
            Kit.Add<ParticleSystem>(fire);
            GameObject zone = Zone(t, new Vector3(12, 12, 4), new Vector3(0, 6, 0));
            Kit.Add<WallTurret>(zone, "cdShoot", 0.2f, "fireParticle", new[] { fire.transform }, "muzzleFlash", Particles(turret, 1),
                "targetMask", (LayerMask)LayerMask.GetMask("Ground", "Enemy"));
            return t;
        }

        private static GameObject Acid()
        {
            GameObject t = Trap("Acid", SPOT_TRAP.CEILING, CeilingFootprint, CeilingFootprint);
            GameObject zone = Zone(t, new Vector3(2.8f, 6, 2.8f), new Vector3(0, -3, 0));
            Kit.Add<Acid>(zone, "acidParticles", Particles(zone, 4));
            return t;
        }

        private static GameObject WallDamage()
        {
            GameObject t = Trap("WallDamage", SPOT_TRAP.WALL, WallBody, WallFootprint);
            GameObject zone = Zone(t, new Vector3(2.8f, 6, 2), new Vector3(0, 3, 0));
            Kit.Add<WallDamage>(zone, "particles", Particles(zone, 9));
            return t;
        }

        private static GameObject Electrick()
        {
            GameObject t = Trap("ElectrickTrap", SPOT_TRAP.GROUND, new Vector3(2.8f, 0.2f, 2.8f), GroundFootprint);
            GameObject zone = Zone(t, new Vector3(2.8f, 2, 2.8f), new Vector3(0, 1, 0));
            Kit.Add<ElectrickTrap>(zone, "lightningParticles", Particles(zone, 2), "stunEffect", Kit.Add<ParticleSystem>(zone));
            return t;
        }

        private static GameObject Flame()
        {
            GameObject t = Trap("Flame", SPOT_TRAP.WALL, WallBody, WallFootprint);
            GameObject zone = Zone(t, new Vector3(2.8f, 6, 2), new Vector3(0, 3, 0));
            Kit.Add<Flame>(zone, "fireParticles", Particles(zone, 9));
            return t;
        }
    }
}
