using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Player.GameScene;

namespace Player
{
    /// <summary>
    /// The Resources prefabs the scripts load, each in its plainest working form, built as asset
    /// templates (EngineLoop.CreatingAssets) and registered under their Resources paths.
    /// Art (blood, explosions, hits, healing effects) is a blank object that removes itself.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>The rocket that RocketModeController fires (a prefab field, not a Resources path).</summary>
        public static GameObject Rocket;

        static bool _registered;

        static readonly string[] ArtPaths =
        {
            "Game/BloodRedDarker", "Game/Explosion", "Game/Explosion2", "Game/Explosion2Air", "Game/Explosion3",
            "Game/Explosion4", "Game/GroundRockHit", "Game/HealingBuff", "Game/HealingBuffSmall",
        };

        public static void Register()
        {
            if (_registered)
            {
                return;
            }
            _registered = true;
            EngineLoop.CreatingAssets = true;
            try
            {
                foreach (string path in ArtPaths)
                {
                    Resources.Register(path, Blank(path.Substring(path.LastIndexOf('/') + 1)));
                }

                GameObject grenade = Projectile("GrenadeExplosive2");
                grenade.AddComponent<Grenade>();
                Resources.Register("Game/GrenadeExplosive2", grenade);

                // No Rigidbody: the ball flies only as EnergyBall moves it.
                GameObject ball = new GameObject("EnergyBall");
                ball.AddComponent<EnergyBall>();
                ball.AddComponent<BoxCollider>().isTrigger = true;
                Resources.Register("Game/EnergyBall", ball);

                GameObject gold = new GameObject("Gold0");
                Set(gold.AddComponent<GoldResource>(), "_container", Obj("Container", gold.transform).transform);
                Resources.Register("Game/Gold/Gold0", gold);

                Rocket = new GameObject("Rocket");
                Rocket.AddComponent<FPSRocket>();

                GameObject cell = new GameObject("FormationButton");
                cell.AddComponent<FormationButton>();
                BoxCollider cellBox = cell.AddComponent<BoxCollider>();
                cellBox.size = new Vector3(3.6f, 0.5f, 3.6f);
                cellBox.center = new Vector3(0, 0.25f, 0);
                Resources.Register("Game/FormationButton", cell);

                GameObject obstacles = new GameObject("ObstaclesGenerator");
                obstacles.AddComponent<ObstacleGeneratorRoot>();
                ObstaclesGenerator generator = obstacles.AddComponent<ObstaclesGenerator>();
                Set(generator, "_obstaclesPrefabs", new[] { new GameObject("Obstacle") });
                Set(generator, "Count", 10);
                Resources.Register("Game/ObstaclesGeneratorDesert", obstacles);

                GameObject music = new GameObject("Music");
                Set(music.AddComponent<GameMusic>(), "_audio", music.AddComponent<AudioSource>());
                Resources.Register("Music/Music", music);

                GameObject bullet = Projectile("Bullet");
                bullet.AddComponent<Arrow>();

                UnitsRegistry.Init();
                foreach (var entry in UnitsRegistry.UnitsInfo)
                {
                    Resources.Register(entry.Value.PrefabPath, Unit(entry.Key, bullet, grenade));
                }

                for (int level = 0; level <= 25; level++)
                {
                    // 4 enemies at level 0, one more each level; the spawn points add extras
                    // themselves above level 6.
                    Resources.Register("EnemyArmies/EnemyArmyLevel" + level, Army<EnemySpawnPoint>(
                        "EnemyArmyLevel" + level, 4 + level, 8, 30, 7, -90, UnitTypes.TerrorMelee));
                }
                for (int i = 0; i <= 3; i++)
                {
                    Resources.Register("AllyArmies/AllyArmy" + i, Army<AllySpawnPoint>(
                        "AllyArmy" + i, 2 + i, 4, -56, -6, 90, UnitTypes.Random));
                }
            }
            finally
            {
                EngineLoop.CreatingAssets = false;
            }
        }

        /// <summary>Spawn points in a grid: rows along z (4 apart), columns along x (dx apart).</summary>
        static GameObject Army<T>(string name, int count, int rows, float x, float dx, float yaw, UnitTypes type) where T : Component
        {
            GameObject root = new GameObject(name);
            for (int k = 0; k < count; k++)
            {
                float z = (k % rows) * 4f - (rows - 1) * 2f;
                GameObject point = Obj(typeof(T).Name + k, root.transform, new Vector3(x + (k / rows) * dx, GroundY, z));
                point.transform.localEulerAngles = new Vector3(0, yaw, 0);
                Set(point.AddComponent<T>(), "_unitType", type);
            }
            return root;
        }

        static GameObject Blank(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<DestroyAfterTime>();
            return go;
        }

        static GameObject Projectile(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Rigidbody>();
            return go;
        }

        enum Kind { Melee, Heavy, Ranged, Grenadier, Tank }

        static Kind KindOf(UnitTypes type)
        {
            string n = type.ToString();
            if (n.StartsWith("Tank") || type == UnitTypes.Turret) return Kind.Tank;
            if (type == UnitTypes.TerrorShotgunA || type == UnitTypes.TerrorShotgunAMask) return Kind.Grenadier;
            foreach (string gun in new[] { "Pistol", "SVD", "AK47", "MP5K", "MAC10", "AKSU", "Shotgun", "M249", "M4", "Rifleman", "Pyro", "Archer" })
            {
                if (n.Contains(gun)) return Kind.Ranged;
            }
            foreach (string big in new[] { "Giant", "Golem", "Muscle", "Bot", "Shield", "Armored", "Heavy", "Cavalry", "Spider", "LandShark" })
            {
                if (n.Contains(big)) return Kind.Heavy;
            }
            return Kind.Melee;
        }

        /// <summary>
        /// A unit: Character (TurretCharacter for tanks and the turret) with a NavMeshAgent, a
        /// collider, an Animation with the clips Character plays, and the "Health"/"Healthbar"
        /// (Slider) and "selected object" children Character looks up.
        /// </summary>
        static GameObject Unit(UnitTypes type, GameObject bullet, GameObject grenade)
        {
            Kind kind = KindOf(type);
            GameObject go = new GameObject(type.ToString());
            GameObject health = Obj("Health", go.transform, new Vector3(0, 2.6f, 0));
            Obj("Healthbar", health.transform).AddComponent<Slider>();
            Obj("selected object", go.transform);

            Set(go.AddComponent<UnitColors>(), "_renderers", new Renderer[] { Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>() });
            BoxCollider box = go.AddComponent<BoxCollider>();
            if (kind == Kind.Tank)
            {
                go.tag = "Tank";
                box.size = new Vector3(3, 2, 3);
                box.center = new Vector3(0, 1, 0);
                TurretCharacter turret = go.AddComponent<TurretCharacter>();
                turret.lives = 100;
                turret.UnitType = type;
                turret.minAttackDistance = 30;
                turret._raycastPoint = Obj("RaycastPoint", go.transform, new Vector3(0, 4, 0)).transform;
                turret.FiringPos = Obj("FiringPos", go.transform, new Vector3(0, 2, 2)).transform;
                turret.FiringParticles = Obj("FiringParticles", turret.FiringPos).AddComponent<ParticleSystem>();
                turret.DamageParticles = Obj("DamageParticles", go.transform).AddComponent<ParticleSystem>();
                turret.FrontPoint = Obj("FrontPoint", go.transform, new Vector3(0, 0, 6)).transform;
                turret.Turret = Obj("Turret", go.transform, new Vector3(0, 2, 0)).transform;
                turret.TurretAI = turret.Turret.gameObject.AddComponent<AISmoothLookAT>();
                turret.DestoyedPrefab = new GameObject("TankDestroyed");
                return go;
            }

            box.size = new Vector3(1, 2, 1);
            box.center = new Vector3(0, 1, 0);
            bool ranged = kind == Kind.Ranged || kind == Kind.Grenadier;
            NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
            agent.speed = kind == Kind.Heavy ? 4.5f : 5f;
            agent.stoppingDistance = 1.5f;
            Animation animation = go.AddComponent<Animation>();
            foreach (var (clip, length) in new[] { ("Idle", 1f), ("Running", 0.8f), ("Attacking", 0.8f), ("Reload", 1.5f), ("CrouchReload", 1.5f), ("ThrowGrenade", 1f) })
            {
                AnimationClip c = Asset<AnimationClip>(clip);
                Set(c, "length", length);
                animation.AddClip(c, clip);
            }

            Character character = go.AddComponent<Character>();
            character.UnitType = type;
            character.lives = kind == Kind.Heavy ? 40 : ranged ? 15 : 20;
            character.damage = ranged ? 4 : kind == Kind.Heavy ? 10 : 8;
            character.minAttackDistance = !ranged ? 4.5f : type.ToString().Contains("Shotgun") ? 10 : 18;
            Set(character, "_animation", animation);
            Set(character, "_attackSoundsGroupA", 0);
            Set(character, "_needsReload", ranged);
            character.AmmoMaxCount = character.AmmoCurrent = ranged ? 5 : 1;
            if (type == UnitTypes.GoldMiner || type == UnitTypes.GoldMinerAlien)
            {
                // A miner carries a bucket whose fill grows with the gold it holds.
                ResourceBucketVisuals bucket = Obj("Bucket", go.transform, new Vector3(0, 2, -0.5f)).AddComponent<ResourceBucketVisuals>();
                Set(bucket, "_fill", Obj("Fill", bucket.transform).transform);
                Set(bucket, "_scaleFull", Vector3.one);
                Set(character, "_resourceBucket", bucket);
                Set(character, "_goldCollector", true);
            }
            if (ranged)
            {
                archer archer = go.AddComponent<archer>();
                Set(archer, "_arrowPrefab", bullet);
                Set(archer, "_shootPoint", Obj("ShootPoint", go.transform, new Vector3(0, 3, 0.5f)).transform);
                if (kind == Kind.Grenadier)
                {
                    Set(archer, "_grenadePrefab", grenade);
                    Set(character, "_canThrowGrenade", true);
                }
                Set(character, "_archer", archer);
            }
            return go;
        }
    }
}
