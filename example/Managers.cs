/*
 * Creates the persistent manager objects and fills their serialized data. Build is the entry
 * point: it first sets up layers and bullet collisions, then adds one object per manager through
 * Kit.Add. Each manager's fields are set either through Kit's name-and-value pairs or by direct
 * assignment. The private helpers (Sound, Inputs, Pad, Achievement, Sprites, Bonuses) each return
 * or attach the lists for one manager. Only Build calls them, and each helper creates its own
 * object, so none of them share state beyond the static name tables.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Focus = InputManager.InputFocus;

namespace Example
{
    /// <summary>
    /// The game's persistent manager objects, as every scene file (menu and levels) holds them. The copies of
    /// the DontDestroyOnLoad singletons a later scene brings destroy themselves at Start.
    /// </summary>
    public static class Managers
    {
        /// <summary>The project's user layers, in order: the scripts test Ground as layer 8 and Enemy as 12.</summary>
        private static readonly string[] Layers = { "Ground", "Player", "Trap", "Bullet", "Enemy" };

        private static readonly string[] FxSounds =
        {
            "Alarme", "BackButton", "BetweenWave", "BonusMoney", "BossEntrance", "BruitMob", "Defaite", "ErrorMenu",
            "ModeArme", "ModeConstruction", "PressButton", "Reparation", "Revente", "SelectionButton", "TrapPose",
            "Victoire", "Warning"
        };

        private static readonly string[] Voices = { "RobotVoice1", "RobotVoice2", "RobotVoice3", "RobotVoice4" };

        /// <summary>Sounds played at a point: 3D in solo, from a pool of dynamic 2D sounds in duo.</summary>
        private static readonly string[] WorldSounds =
        {
            "AttackBoss", "FirstAttack", "Missile", "MissileExplosion", "TrapElectrik", "TrapFLame", "TrapLaser", "surchauffe"
        };

        /// <summary>Play lists 1 (title), 2 (between waves), 3 (wave), of two tracks each.</summary>
        private static readonly string[] Musics = { "MusicTitle", "MusicBetweenWaves", "MusicWave" };

        private static readonly string[] Achievements =
        {
            "Achiev10Kills", "Achiev100Kills", "Achiev1000Kills", "Achiev53596Kills", "AchievDepenser", "AchievEco",
            "AchievReparer", "Achiev1HP", "AchievFullHP", "AchievSolo", "AchievMulti", "AchievWall", "AchievPlatine",
            "AchievTuto", "AchievAllLevels"
        };

        public static void Build()
        {
            foreach (string layer in Layers)
            {
                LayerMask.NameToLayer(layer);
            }
            // The layer collision matrix: shots touch neither their shooters, each other, nor plain (Default) zones and triggers.
            foreach (string layer in new[] { "Default", "Player", "Bullet" })
            {
                // IgnoreLayerCollision works both ways, so one call per pair also covers Player
                // against Bullet. The Bullet-to-Bullet pair is the one that lets shots pass
                // through each other.
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer(layer));
            }
            Kit.Add<GameManager>(Kit.Obj("GameManager"));
            // SceneController receives these scene names in this order; the menu's buttons load
            // "_TUTO" by name.
            Kit.Add<SceneController>(Kit.Obj("SceneManager"), "scenes", new[] { "_Menu", "_Empty", "_TUTO", "_PTS", "_LVL2", "_LVL3" });
            Sound();
            // The inputs list is assigned directly rather than through a name-and-value pair.
            Kit.Add<InputManager>(Kit.Obj("InputManager")).inputs = Inputs();
            Achievement();
            Kit.Add<TrapManager>(Kit.Obj("TrapManager"), "allTraps", Traps.Catalogue());
            Kit.Add<PoolManager>(Kit.Obj("PoolManager"));
            Kit.Add<StatManager>(Kit.Obj("StatManager"));
            // Three characters, each a display name and a prefab built by LevelScene.
            Kit.Add<CharacterManager>(Kit.Obj("CharacterManager"), "charactersList", new List<CharacterManager.CharacterData>
            {
                new CharacterManager.CharacterData { name = "Artilleur", prefab = LevelScene.PlayerPrefab(2500) },
                new CharacterManager.CharacterData { name = "Assault", prefab = LevelScene.AssaultPrefab() },
                new CharacterManager.CharacterData { name = "Shotgun", prefab = LevelScene.ShotgunPrefab() }
            });
            Sprites();
            Kit.Add<BonusManager>(Kit.Obj("BonusManager"), "bonusStatsList", Bonuses());
        }

        /// <summary>
        /// Each manager list is replaced by a new empty one before filling. The result holds 35
        /// sounds (17 effects, 4 voices, 8 world sounds and 6 music tracks) and 3 play lists.
        /// </summary>
        private static void Sound()
        {
            SoundManagerV2 s = Kit.Add<SoundManagerV2>(Kit.Obj("SoundManager"));
            s.sounds = new List<SoundManagerV2.SoundManagerData>();
            s.playListsData = new List<SoundManagerV2.PlayList>();
            s.world2DSoundListData = new List<SoundManagerV2.WorldSound>();
            foreach (string n in FxSounds)
            {
                s.sounds.Add(SoundData(n, SoundManagerV2.SoundType.FxSound, false));
            }
            foreach (string n in Voices)
            {
                s.sounds.Add(SoundData(n, SoundManagerV2.SoundType.Voices, false));
            }
            foreach (string n in WorldSounds)
            {
                // World sounds are typed as effects but get spatialBlend 1 and a 50-unit max
                // distance for 3D playback.
                SoundManagerV2.SoundManagerData data = SoundData(n, SoundManagerV2.SoundType.FxSound, false);
                data.soundSettings.spatialBlend = 1;
                data.soundSettings.maxDistance = 50;
                s.sounds.Add(data);
                // The same name is also registered as a world sound with 5 dynamic instances. Each
                // world sound therefore appears in both sounds and world2DSoundListData.
                s.world2DSoundListData.Add(new SoundManagerV2.WorldSound
                {
                    worldName = n, soundName = n, nbInstance = 5, worldSoundType = SoundManagerV2.WorldSoundType.Dynamic
                });
            }
            // Each music base name gives two tracks, for example "MusicTitle1" and "MusicTitle2".
            // Both tracks go into the sounds list and into that name's play list, in the order of
            // Musics.
            foreach (string n in Musics)
            {
                SoundManagerV2.PlayList list = new SoundManagerV2.PlayList();
                for (int i = 1; i <= 2; i++)
                {
                    s.sounds.Add(SoundData(n + i, SoundManagerV2.SoundType.Music, true));
                    list.list.Add(n + i);
                }
                s.playListsData.Add(list);
            }
        }

        /// <summary>
        /// The music flag only sets the clip length: 30 seconds for music, 1 second for anything
        /// else. The clip and the sound entry share the same name.
        /// </summary>
        private static SoundManagerV2.SoundManagerData SoundData(string name, SoundManagerV2.SoundType type, bool music)
        {
            return new SoundManagerV2.SoundManagerData
            {
                name = name, audioClip = Kit.Clip(name, music ? 30f : 1f), soundType = type
            };
        }

        /// <summary>Player 1 on keyboard and mouse (and pad 1), player 2 on pad 2; with one pad in duo, pad 1 goes to player 2.</summary>
        private static List<InputManager.InputsData> Inputs()
        {
            // Keyboard and mouse bindings come first and all belong to Player 1. Pad 1 is then
            // added for Player 1 and pad 2 for Player 2. The mouse scroll wheel drives the same
            // Trap4_2 focus as the pad's vertical arrow.
            List<InputManager.InputsData> l = new List<InputManager.InputsData>
            {
                Axis(Focus.PlayerHorizontal, "kHorizontal", Player.Player1),
                Axis(Focus.PlayerVertical, "kVertical", Player.Player1),
                Axis(Focus.TurnHorizontal, "Mouse X", Player.Player1),
                Axis(Focus.TurnVertical, "Mouse Y", Player.Player1),
                Axis(Focus.Trap4_2, "Mouse ScrollWheel", Player.Player1),
                Button(Focus.Fire1, "kFire1", InputManager.InputPressType.Frame, Player.Player1),
                Button(Focus.Fire2, "kFire2", InputManager.InputPressType.Frame, Player.Player1),
                Key(Focus.Sprint, KeyCode.LeftShift, InputManager.InputPressType.Frame),
                Key(Focus.Jump, KeyCode.Space),
                Key(Focus.PauseMenu, KeyCode.Escape),
                Key(Focus.ModePlacementTrap, KeyCode.A),
                Key(Focus.PlacementTrap, KeyCode.Mouse0),
                Key(Focus.CancelModePlacementTrap, KeyCode.Mouse1),
                Key(Focus.TurnRightTrap, KeyCode.R),
                Key(Focus.Trap1, KeyCode.Alpha1),
                Key(Focus.Trap2, KeyCode.Alpha2),
                Key(Focus.Trap3, KeyCode.Alpha3),
                Key(Focus.Trap4, KeyCode.Alpha4),
                Key(Focus.SellTrap, KeyCode.E),
                Key(Focus.FixedTrap, KeyCode.F),
                Key(Focus.SkipWave, KeyCode.N),
                Key(Focus.ValidateInTuto, KeyCode.Return)
            };
            l.AddRange(Pad(1, Player.Player1));
            l.AddRange(Pad(2, Player.Player2));
            return l;
        }

        /// <summary>
        /// Builds one pad's bindings, with every input name prefixed by "j" and the pad number. For
        /// example, pad 2's jump button is "j2A". Several foci share one control: A serves Jump and
        /// ValidateInTuto, B serves three foci, and LB is read every frame for Sprint but on press
        /// for TurnLeftTrap. The trigger "Fire1" is read as an axis for both firing and trap
        /// placement.
        /// </summary>
        private static IEnumerable<InputManager.InputsData> Pad(int pad, Player player)
        {
            string j = "j" + pad;
            InputManager.InputPressType down = InputManager.InputPressType.Down;
            return new[]
            {
                Axis(Focus.PlayerHorizontal, j + "Horizontal", player),
                Axis(Focus.PlayerVertical, j + "Vertical", player),
                Axis(Focus.TurnHorizontal, j + "X Rot", player),
                Axis(Focus.TurnVertical, j + "Y Rot", player),
                Axis(Focus.Fire1, j + "Fire1", player),
                Axis(Focus.PlacementTrap, j + "Fire1", player),
                Axis(Focus.Trap1_3, j + "HorizontalArrow", player),
                Axis(Focus.Trap4_2, j + "VerticalArrow", player),
                Button(Focus.Jump, j + "A", down, player),
                Button(Focus.ValidateInTuto, j + "A", down, player),
                Button(Focus.CancelModePlacementTrap, j + "B", down, player),
                Button(Focus.FixedTrap, j + "B", down, player),
                Button(Focus.BackInMenu, j + "B", down, player),
                Button(Focus.SellTrap, j + "X", down, player),
                Button(Focus.ModePlacementTrap, j + "Y", down, player),
                Button(Focus.Sprint, j + "LB", InputManager.InputPressType.Frame, player),
                Button(Focus.TurnLeftTrap, j + "LB", down, player),
                Button(Focus.TurnRightTrap, j + "RB", down, player),
                Button(Focus.SkipWave, j + "Back", down, player),
                Button(Focus.PauseMenu, j + "Start", down, player)
            };
        }

        /// <summary>
        /// Keyboard keys always belong to Player 1, carry no input name, and default to a press on
        /// key down.
        /// </summary>
        private static InputManager.InputsData Key(Focus focus, KeyCode key, InputManager.InputPressType press = InputManager.InputPressType.Down)
        {
            return new InputManager.InputsData(InputManager.InputType.KeyCode, press, key, "", focus, Player.Player1);
        }

        /// <summary>
        /// A named input button, with KeyCode.None, for either player.
        /// </summary>
        private static InputManager.InputsData Button(Focus focus, string name, InputManager.InputPressType press, Player player)
        {
            return new InputManager.InputsData(InputManager.InputType.ButtonName, press, KeyCode.None, name, focus, player);
        }

        /// <summary>
        /// Axes are always read every frame (the Frame press type), whichever player owns them.
        /// </summary>
        private static InputManager.InputsData Axis(Focus focus, string name, Player player)
        {
            return new InputManager.InputsData(InputManager.InputType.Axis, InputManager.InputPressType.Frame, KeyCode.None, name, focus, player);
        }

        /// <summary>The achievements' names and images (the achievement pop-up shows the image).</summary>
        private static void Achievement()
        {
            GameObject go = Kit.Obj("AchievementsManager");
            AchievementsManager m = Kit.Add<AchievementsManager>(go);
            // AchievmentsData is a non-public nested type, so it can only be reached through
            // reflection. Array.CreateInstance gives an array of that exact element type, so the
            // later Engine.Set receives a matching array rather than an object array.
            Type data = typeof(AchievementsManager).GetNestedType("AchievmentsData", BindingFlags.NonPublic);
            Array a = Array.CreateInstance(data, Achievements.Length);
            for (int i = 0; i < a.Length; i++)
            {
                // GetField with default binding flags finds only public instance fields, so name
                // and image must be public fields of the nested type.
                object d = Activator.CreateInstance(data);
                data.GetField("name").SetValue(d, Achievements[i]);
                // Each achievement's Image is a child of the manager object, named after the
                // achievement and given a sprite of the same name.
                Image image = Kit.Img(Achievements[i], go);
                image.sprite = Kit.Sprite(Achievements[i]);
                data.GetField("image").SetValue(d, image);
                // The fields are filled before the instance goes into the array. If the nested
                // type is a struct, the array stores a copy, and any later change to d would not
                // reach the array element.
                a.SetValue(d, i);
            }
            // The array has 15 entries, the same count as the menu's achievement page, which
            // indexes buttons 0 to 14.
            Engine.Set(m, "achievments", a);
        }

        private static void Sprites()
        {
            // Nine sprite arrays, each named after its field's subject and numbered from 0. For
            // example, "spriteTrapsUI" gets "TrapUI0" to "TrapUI11".
            Kit.Add<SpriteManager>(Kit.Obj("SpriteManager"),
                "spriteTrapsUI", SpriteList("TrapUI", 12),
                "spriteTrapsMenu", SpriteList("TrapMenu", 8),
                "spritePlayerIcon", SpriteList("PlayerIcon", 3),
                "spriteMobIcon", SpriteList("MobIcon", 7),
                "spritePlayer1Attack", SpriteList("Player1Attack", 2),
                "spritePlayer2Attack", SpriteList("Player2Attack", 2),
                "spriteController", SpriteList("Controller", 3),
                "spriteKeyBoard", SpriteList("KeyBoard", 3),
                "spriteMinimap", SpriteList("Minimap", 3));
        }

        /// <summary>
        /// Creates count sprites named with the prefix plus their index; a count of 0 gives an
        /// empty array.
        /// </summary>
        private static Sprite[] SpriteList(string name, int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                s[i] = Kit.Sprite(name + i);
            }
            return s;
        }

        private static List<BonusManager.BonusStats> Bonuses()
        {
            List<BonusManager.BonusStats> l = new List<BonusManager.BonusStats>();
            // Five bonus types, each named after its enum value (for example "FullHeal").
            foreach (TypeBonus t in new[] { TypeBonus.Heal, TypeBonus.FullHeal, TypeBonus.Damage, TypeBonus.SpeedForce, TypeBonus.DoubleScore })
            {
                // Heal gets impact 25 and every other type gets impact 2. All five share a
                // duration of 10.
                l.Add(new BonusManager.BonusStats { name = t.ToString(), typeBonus = t, impact = t == TypeBonus.Heal ? 25 : 2, duration = 10 });
            }
            return l;
        }
    }
}
