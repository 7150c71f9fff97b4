using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using static Example.Kit;
using static TargetType;

namespace Example
{
    public static class LevelAssets
    {
        public static int Layer(string name) => LayerMask.NameToLayer(name);
        public static int Mask(params string[] names) => LayerMask.GetMask(names);

        public static readonly string[] TowerKeys = { "ShootingTower", "SpawningTower", "PulsingTower", "MeleeTower" };
        private static readonly TargetTypeName[] AllTargets = { TargetTypeName.Close, TargetTypeName.First, TargetTypeName.Last, TargetTypeName.Strong, TargetTypeName.Weak };

        private static AmmoBase Ammo(string key, string impactKey, string sound, int damage, float speed, float delay, float duration, params (string, object)[] fields) =>
            Set(Asset<AmmoBase>(key, ("ammoInfo", New<AmmoInfo>(("prefabKey", key), ("impactEffectKey", impactKey), ("impactSoundName", sound), ("damageDelay", delay),
                ("impactEffectDuration", duration), ("dotImpactEffectKey", key == "SeekingAmmo" ? "BurnTickVFX" : ""))), ("baseDamage", damage), ("speed", speed)), fields);

        private static TowerBase Tower(string key, string name, string desc, TargetTypeName[] targets, float range, float fireRate, int melee, int cost, AmmoBase ammo) =>
            Asset<TowerBase>(key, ("towerInfo", New<TowerInfo>(("prefabKey", key), ("fireSoundName", key + "Fire"), ("targetTypes", targets), ("towerName", name),
                ("towerDescription", desc), ("towerImage", Sprite(key + "Icon")))), ("range", range), ("fireRate", fireRate), ("meleeDamage", melee),
                ("towerCost", cost), ("sellValue", cost / 2), ("ammo", ammo));

        private static TowerUpgradeBase Upgrade(string name, int cost, string desc, (string, object)[] tower, params (string, object)[] ammo) =>
            Set(Asset<TowerUpgradeBase>(name, ("upgradeName", name), ("upgradeDescription", desc), ("upgradeCost", cost), ("upgradeImage", Sprite(name)),
                ("upgradeTowerImage", Sprite(name + "Tower")), ("ammoUpgrade", Set(new AmmoUpgrade(), ammo))), tower);

        private static (string, object)[] T(params (string, object)[] f) => f;

        public class Kind
        {
            public TowerBase Base;
            public TowerUpgradeBase[][] Paths;
        }

        public static Dictionary<string, Kind> Towers()
        {
            var d = new Dictionary<string, Kind>();
            d["ShootingTower"] = new Kind
            {
                Base = Tower("ShootingTower", "Archer Tower", "Fires seeking arrows that set enemies on fire.", AllTargets, 4f, 1.5f, 0, 100,
                    Ammo("SeekingAmmo", "SeekingImpact", "SeekingAmmoImpact", 6, 14f, 0f, 0.5f, ("dotVFXKey", "BurnVFX"), ("dotTime", 4f), ("dotDamage", 2))),
                Paths = new[]
                {
                    new[] { Upgrade("Long Barrel", 80, "+1 range", T(("rangeIncrease", 1f))),
                            Upgrade("Eagle Eye", 150, "+1 range, 20% crits", T(("rangeIncrease", 1f)), ("critChance", 20), ("critDamageMultiplier", 2.5f)) },
                    new[] { Upgrade("Hot Rounds", 90, "Stronger burn", T(), ("dotTime", 6f), ("dotDamage", 4)),
                            Upgrade("Inferno", 200, "Exploding arrows", T(), ("damageIncrease", 4), ("explosionRadiusIncrease", 1.5f), ("groundedEffects", true)) },
                    new[] { Upgrade("Rapid Fire", 100, "+0.5 fire rate", T(("fireRateIncrease", 0.5f))),
                            Upgrade("War Drums", 150, "Adjacent towers fire faster", T(("statToBuff", AdjacentTilesBuff.StatToBuff.FireRate), ("buffAmount", 0.3f))) }
                }
            };
            d["SpawningTower"] = new Kind
            {
                Base = Tower("SpawningTower", "Storm Tower", "Calls lightning on an enemy that jumps to its neighbours.", new TargetTypeName[0], 5f, 0.7f, 0, 200,
                    Ammo("SpawningAmmo", "", "SpawningAmmoImpact", 10, 2f, 0.3f, 2f, ("bounceAmount", 2))),
                Paths = new[]
                {
                    new[] { Upgrade("Chain Storm", 120, "Lightning jumps 4 times", T(), ("bounceAmount", 4)),
                            Upgrade("Thunder Lord", 220, "+6 damage", T(), ("damageIncrease", 6)) },
                    new[] { Upgrade("Storm Eye", 60, "Choose the target", T(("targetTypes", AllTargets))),
                            Upgrade("Wide Strike", 180, "Strikes hit an area", T(), ("explosionRadiusIncrease", 1.5f)) },
                    new[] { Upgrade("Charged Air", 100, "+0.3 fire rate", T(("fireRateIncrease", 0.3f))),
                            Upgrade("Static Field", 160, "Adjacent towers deal +2 damage", T(("statToBuff", AdjacentTilesBuff.StatToBuff.Damage), ("buffAmount", 2f))) }
                }
            };
            d["PulsingTower"] = new Kind
            {
                Base = Tower("PulsingTower", "Frost Tower", "Pulses frost that hurts and slows every enemy around it.", new TargetTypeName[0], 3f, 0.5f, 0, 150,
                    Ammo("PulseAmmo", "", "", 3, 0f, 0f, 0.5f, ("slowMultiplier", 0.5f))),
                Paths = new[]
                {
                    new[] { Upgrade("Deep Freeze", 90, "Slows more", T(), ("slowMultiplier", 0.3f)),
                            Upgrade("Boss Chill", 150, "Slows bosses too", T(), ("slowMultiplier", 0.3f), ("canSlowBoss", true)) },
                    new[] { Upgrade("Wider Pulse", 100, "+1 range", T(("rangeIncrease", 1f))),
                            Upgrade("Strong Pulse", 150, "+3 damage", T(), ("damageIncrease", 3)) },
                    new[] { Upgrade("Fast Pulse", 100, "+0.3 fire rate", T(("fireRateIncrease", 0.3f))),
                            Upgrade("Frost Aura", 150, "Adjacent towers get +0.5 range", T(("statToBuff", AdjacentTilesBuff.StatToBuff.Range), ("buffAmount", 0.5f))) }
                }
            };
            d["MeleeTower"] = new Kind
            {
                Base = Tower("MeleeTower", "Giant's Hut", "A giant swings his club at enemies in front of him.", new[] { TargetTypeName.Close }, 4.5f, 1f, 8, 250,
                    Ammo("MeleeAmmo", "", "MeleeAmmoImpact", 6, 0f, 0.1f, 2f, ("coneRadius", 3f), ("coneAngle", 90f))),
                Paths = new[]
                {
                    new[] { Upgrade("Heavy Club", 100, "+5 melee damage", T(("meleeDamageIncrease", 5))),
                            Upgrade("Titan", 200, "+8 melee damage", T(("meleeDamageIncrease", 8))) },
                    new[] { Upgrade("Wide Swing", 120, "Wider cone", T(), ("coneAngleIncrease", 60f), ("coneRadiusIncrease", 0.5f)),
                            Upgrade("Giant's Eye", 80, "Choose the target", T(("targetTypes", AllTargets))) },
                    new[] { Upgrade("Quick Hands", 120, "+0.5 fire rate", T(("fireRateIncrease", 0.5f))),
                            Upgrade("Battle Cry", 180, "Adjacent towers deal +2 damage", T(("statToBuff", AdjacentTilesBuff.StatToBuff.Damage), ("buffAmount", 2f))) }
                }
            };
            return d;
        }

        private static GameObject Flat(string name, GameObject parent, Vector3 pos)
        {
            GameObject g = Go(name, parent, pos);
            g.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            g.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            return g;
        }

        public static GameObject TowerPrefab(string key, Kind kind) => Prefab(() =>
        {
            GameObject t = Go(key);
            t.layer = Layer("Tower");
            Box(t, new Vector3(1.2f, 1.5f, 1.2f)).center = new Vector3(0f, 0.75f, 0f);
            GameObject baseModel = Model("Base", t, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f));
            GameObject upgradeModel = Off(Model("UpgradedModel", t, new Vector3(0f, 0.6f, 0f), new Vector3(1.1f, 1.2f, 1.1f), Color.yellow));
            GameObject indicator = Flat("RangeIndicator", t, new Vector3(0f, 0.05f, 0f));
            indicator.transform.localScale = new Vector3(0f, 0f, 1f);
            GameObject detection = Go("Detection", t);
            detection.layer = 2;
            SphereCollider sphere = detection.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = key == "PulsingTower" ? kind.Base.Range : kind.Base.Range + 2f;
            Add<TowerEnemyDetection>(detection, ("enemyLayer", Mask("Enemy")));
            t.AddComponent<Outline>().enabled = false;
            Add<TowerStats>(t, ("towerBase", kind.Base));
            Add<TowerSelectionHandler>(t, ("AttackRangeIndicator", new[] { indicator }));
            switch (key)
            {
                case "ShootingTower":
                    GameObject head = Model("Head", t, new Vector3(0f, 1.2f, 0f), new Vector3(0.6f, 0.4f, 0.6f));
                    GameObject fire = Go("FirePoint", head, new Vector3(0f, 0.2f, 0.5f), typeof(AudioSource));
                    Add<ShootingTower>(t, ("FirePoint", fire.transform), ("RotatePointY", head.transform));
                    break;
                case "SpawningTower": t.AddComponent<SpawningTower>(); break;
                case "PulsingTower": t.AddComponent<PulsingTower>(); break;
                case "MeleeTower":
                    GameObject arm = Model("Arm", t, new Vector3(0.4f, 1f, 0.3f), new Vector3(0.3f, 0.3f, 1f));
                    Animator a = arm.AddComponent<Animator>();
                    a.AddState("Idle", 1f, true);
                    a.AddState("Attack", 0.5f, false, "Idle");
                    a.AddTrigger("Attack", "Attack");
                    a.AddEvent("Attack", 0.3f, "Attack");
                    a.DefaultState = "Idle";
                    arm.AddComponent<MeleeAttack>();
                    Add<MeleeTower>(t, ("RotatePointY", t.transform), ("possibleSpawnpoints", new[] { Go("StrikePoint", t, new Vector3(0f, 0.5f, 0.6f)).transform }),
                        ("groundedPoints", new[] { Go("GroundPoint", t, new Vector3(0f, 0f, 0.6f)).transform }));
                    break;
            }
            TowerUpgrade Up(TowerUpgradeBase u, bool model) => New<TowerUpgrade>(("upgrade", u), ("modelChanges", New<ModelChange>(
                ("toEnable", model ? new[] { upgradeModel } : new GameObject[0]), ("toDisable", model ? new[] { baseModel } : new GameObject[0]))));
            Add<TowerUpgradeHandler>(t, ("path1", kind.Paths[0].Select((u, i) => Up(u, i == kind.Paths[0].Length - 1))),
                ("path2", kind.Paths[1].Select(u => Up(u, false))), ("path3", kind.Paths[2].Select(u => Up(u, false))));
            t.AddComponent<AdjacentTilesBuff>().enabled = false;
            Set(t.GetComponent<AdjacentTilesBuff>(), "placeableTilesLayer", Mask("Tile"));
            t.AddComponent<NavMeshObstacle>().enabled = false;
            return t;
        });

        private static GameObject Styled(string name, int styles, bool ammo, System.Action<GameObject> extra) => Prefab(() =>
        {
            GameObject g = Go(name, null, typeof(AudioSource));
            GameObject holder = ammo ? Model("Arrow", g, Vector3.zero, new Vector3(0.1f, 0.1f, 0.5f)) : g;
            GameObject[] fx = Enumerable.Range(0, styles).Select(i => Go("Style" + i, holder, typeof(ParticleSystem))).ToArray();
            Add<EffectStyler>(g, ("effects", fx));
            extra?.Invoke(g);
            return g;
        });

        private static GameObject Effect(string name, System.Action<GameObject> extra = null) => Prefab(() =>
        {
            GameObject g = Go(name, null, typeof(ParticleSystem));
            Model("Visual", g, Vector3.zero, new Vector3(0.5f, 0.1f, 0.5f));
            extra?.Invoke(g);
            return g;
        });

        public static GameObject Enemy(string name, int health, float speed, int damage, int reward, int danger, bool boss, float size) => Prefab(() =>
        {
            GameObject e = Go(name);
            GameObject hitbox = Go("Hitbox", e, new Vector3(0f, size / 2f, 0f));
            hitbox.layer = Layer("Enemy");
            Box(hitbox, Vector3.one * size);
            hitbox.AddComponent<EnemyHitbox>();
            Model("Body", e, new Vector3(0f, size / 2f, 0f), Vector3.one * size, boss ? Color.red : Color.green);
            Add<EnemyStats>(e, ("health", health), ("speed", speed), ("damage", damage), ("reward", reward), ("dangerLevel", danger), ("isBoss", boss), ("slowDuration", 1f));
            e.AddComponent<NavMeshAgent>().speed = speed;
            e.AddComponent<Enemy>();
            e.AddComponent<EnemyMovement>();
            return e;
        });

        public static List<Pool> Pools(Transform parent, Dictionary<string, Kind> towers)
        {
            var pools = new List<(string key, GameObject prefab, int size)>();
            foreach (string k in TowerKeys) pools.Add((k, TowerPrefab(k, towers[k]), 2));
            pools.Add(("SeekingAmmo", Styled("SeekingAmmo", 3, true, g => Add<SeekingAmmo>(g, ("groundLayer", Mask("Ground")))), 8));
            pools.Add(("SeekingImpact", Styled("SeekingImpact", 3, false, null), 8));
            pools.Add(("SpawningAmmo", Effect("SpawningAmmo", g => { g.AddComponent<SpawningAmmo>(); Add<Zap>(g, ("enemyLayer", Mask("Enemy")), ("effectKey", "ZapEffect")); }), 4));
            pools.Add(("PulseAmmo", Effect("PulseAmmo", g => g.AddComponent<PulseAmmo>()), 4));
            pools.Add(("MeleeAmmo", Effect("MeleeAmmo", g => g.AddComponent<MeleeAmmo>()), 4));
            pools.Add(("BurnVFX", Effect("BurnVFX"), 6));
            pools.Add(("BurnTickVFX", Effect("BurnTickVFX"), 6));
            pools.Add(("ZapEffect", Effect("ZapEffect"), 6));
            pools.Add(("Goblin", Enemy("Goblin", 20, 2.5f, 1, 10, 1, false, 0.8f), 10));
            pools.Add(("Ogre", Enemy("Ogre", 150, 1.5f, 5, 60, 3, true, 1.4f), 2));
            pools.Add(("MoveIndicator", Prefab(() => Flat("MoveIndicator", null, Vector3.zero)), 2));
            pools.Add(("MoveLoopIndicator", Prefab(() =>
            {
                GameObject g = Flat("MoveLoopIndicator", null, Vector3.zero);
                g.transform.localEulerAngles = Vector3.zero;
                Box(g, new Vector3(1f, 0.4f, 1f), true);
                Add<MoveLoopIndicator>(g, ("moveLoopIndicationKey", "MoveLoopIndicator"), ("unitLayer", Mask("Unit")));
                return g;
            }), 2));
            return pools.Select(p => New<Pool>(("PoolParent", parent), ("Key", p.key), ("Prefab", p.prefab), ("Size", p.size), ("GridGen", false))).ToList();
        }
    }
}
