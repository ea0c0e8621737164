// The boss arena of "SS Barracks-Boss", as its scene file would hold it: the "BossTrigger" event
// with BossLevel, the alarm beacons, the boss core (BossHealth) with its four beam pylons, the
// boss (AI_StateManager_Boss) with "Turret 1", "Turret 2", "Cannon" and its bomb cannons, the orb
// boss with its minions, a generator that smokes, the bomb switch and the escape ship of
// EndingEvent, with their inspector values and prefabs (templates copied by Instantiate).
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class BossArena
    {
        // The boss's parts are on the layer its weapons' layer passes through (Boss ignores 12-16).
        const int EnemyWeapon = 12, BossLayer = 16;

        static GameObject Child(string name, GameObject parent, Vector3 local, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag, layer = parent.layer };
            go.transform.parent = parent.transform;
            go.transform.localPosition = local;
            return go;
        }

        /// <summary>Gives the object a box collider of that size, standing on its pivot, and a renderer.</summary>
        static GameObject Solid(GameObject go, Vector3 size, float lift = 0f)
        {
            Collider box = go.AddComponent<Collider>();
            box.size = size;
            box.center = new Vector3(0, size.y / 2 + lift, 0);
            go.AddComponent<Renderer>();
            return go;
        }

        static GameObject Effect(string name, GameObject parent = null)
        {
            if (parent == null) return Levels.Effect(name);
            GameObject go = Child(name, parent, Vector3.zero);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        static GameObject Bullet(string name, int damage, float speed, GameObject hit)
        {
            GameObject bullet = Levels.Template(name, "EnemyBullet", new Vector3(0.5f, 0.5f, 0.5f), trigger: true);
            bullet.layer = EnemyWeapon;
            EnemyBullet shot = bullet.AddComponent<EnemyBullet>();
            shot.damage = damage;
            shot.speed = speed;
            shot.hitParticle = hit;
            bullet.AddComponent<TimedLife>().lifetime = 4f;
            return bullet;
        }

        static void Beacon(string name, Vector3 position)
        {
            var beacon = new GameObject(name) { tag = "Beacon" };
            beacon.transform.position = position;
            GameObject reflektor = Child("reflektor", beacon, new Vector3(0, 3, 0));
            Child("flare2", reflektor, Vector3.zero).AddComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0, 0, 1));
            Child("Spotlight", reflektor, Vector3.zero).AddComponent<Light>().intensity = 3f;
            beacon.AddComponent<BeaconLight>().m_klaxon = beacon.AddComponent<AudioSource>();
        }

        public static void Build(GameObject player)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowPlayer>().isBossLevel = true;
            GameObject hit = Effect("Hit Sparks");
            GameObject bullet = Bullet("Boss Bullet", 5, 12f, hit), heavyBullet = Bullet("Boss Heavy Bullet", 10, 15f, hit);

            // The event: the alarm goes off when the player comes within its range.
            var trigger = new GameObject("BossTrigger") { tag = "Event" };
            trigger.transform.position = new Vector3(0, 0.5f, 70);
            trigger.AddComponent<BossLevel>().isWinningEvent = true;
            // GameManager and FollowPlayer read surviveEvent and ClearAll on every Event object:
            // the trigger holds both, idle (a survive range of 0 is never reached).
            trigger.AddComponent<surviveEvent>().eventTriggerRange = 0;
            trigger.AddComponent<ClearAll>();
            Beacon("Beacon 1", new Vector3(-12, 0, 40));
            Beacon("Beacon 2", new Vector3(12, 0, 40));

            // The boss: invulnerable and idle until it wakes; turrets, the main cannon (a laser
            // along -z), bomb cannons that stay where they stand, and the explosions of its end.
            var boss = new GameObject("Boss") { tag = "Boss", layer = BossLayer };
            boss.transform.position = new Vector3(0, 0, 95);
            Solid(boss, new Vector3(8, 4, 4)).AddComponent<AudioSource>().playOnAwake = false;
            AI_StateManager_Boss states = boss.AddComponent<AI_StateManager_Boss>();
            states.m_turretDelay = 3f;
            states.m_cannonChargeTime = 2f;
            states.m_turretNumNodesReached = 2;
            states.m_cannonNumNodesReached = 1;
            boss.AddComponent<AIMovement_Boss>();
            boss.AddComponent<Stage2_BossHealth>().hp = 1000;
            GameObject bomb = Engine.NewPrefab("Boss Bomb");
            bomb.AddComponent<Collider>().isTrigger = true;
            bomb.AddComponent<Rigidbody>().useGravity = false;
            Suicide_Bomb blast = bomb.AddComponent<Suicide_Bomb>();
            blast.m_damage = 20;
            blast.m_hitParticle = hit;
            for (int i = 0; i < 2; i++)
            {
                // Each turret's muzzle is 7 (or 5) forward and 4.5 (or 3) up from its pivot.
                GameObject turret = Child("Turret " + (i + 1), boss, new Vector3(i == 0 ? -4 : 4, i == 0 ? -3.5f : -2, -3));
                turret.transform.localRotation = Quaternion.Euler(0, 180, 0);
                Boss_Turret_Gun gun = turret.AddComponent<Boss_Turret_Gun>();
                gun.m_bullet = bullet;
                gun.m_fireDelay = 1f;
                gun.m_vollysize = 3;
                gun.m_vollyInterval = 0.2f;
                gun.m_spreadsize = 2;
                gun.m_spreadangle = 10f;

                GameObject bombs = Child("Bomb Cannon " + (i + 1), boss, new Vector3(i == 0 ? -10 : 10, 1, -35));
                ChildMovement drop = bombs.AddComponent<ChildMovement>();
                drop.m_Bomb = bomb;
                drop.m_delayTime1 = 1.5f;
                drop.m_dir2 = new Vector3(0, 0, -1);
            }
            GameObject cannon = Child("Cannon", boss, new Vector3(0, 1, -3));
            cannon.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            Boss_Laser_Gun laser = cannon.AddComponent<Boss_Laser_Gun>();
            laser.m_range = 30f;
            laser.m_impact = Effect("Laser Impact").GetComponent<ParticleSystem>();
            laser.m_impactSound = cannon.AddComponent<AudioSource>();
            Effect("Laser", cannon).AddComponent<LaserEmitterSwitch>();
            Boss_Detonation detonation = boss.AddComponent<Boss_Detonation>();
            detonation.m_explosions = new GameObject[4];
            for (int i = 0; i < 4; i++)
                (detonation.m_explosions[i] = Child("Explosion " + (i + 1), boss, new Vector3(i * 2 - 3, 2 + i % 2, i % 2 * 2 - 1))).AddComponent<Detonator>();
            SpawnOnDeathBoss wreck = boss.AddComponent<SpawnOnDeathBoss>();
            wreck.ThingToSpawn = Engine.NewPrefab("Boss Wreckage");
            Solid(wreck.ThingToSpawn, new Vector3(1, 1, 1)).AddComponent<Rigidbody>();
            wreck.ThingToSpawn.AddComponent<TimedLife>().lifetime = 8f;
            wreck.NumberToSpawn = 3;
            wreck.offset = new Vector3(2, 0, 0);
            wreck.particle = Effect("Boss Explosion");

            // The core: its four pylons must fall before it can be hurt; then it spins its
            // lasers. Beams run from each pylon's end to the core; each end shoots outward.
            var core = new GameObject("Boss Core") { tag = "Boss", layer = BossLayer };
            core.transform.position = new Vector3(0, 1, 75);
            Solid(core, new Vector3(4, 4, 4), -1f);
            BossHealth health = core.AddComponent<BossHealth>();
            health.hp = 500;
            health.m_boss = boss;
            // The core swings its lasers to and fro: it turns back after 5 s, then every 3 to 7 s.
            health.m_rSpeed = 15f;
            Boss_Gun coreGun = core.AddComponent<Boss_Gun>();
            coreGun.m_bullet1 = bullet;
            coreGun.m_bullet2 = heavyBullet;
            coreGun.m_fireRange = 900f;
            coreGun.m_fireDelay = 2f;
            coreGun.m_vollysize = 3;
            coreGun.m_vollyInterval = 0.3f;
            coreGun.m_spreadsize = 3;
            coreGun.m_spreadangle = 12f;
            for (int i = 0; i < 2; i++)
                Child("Core Laser " + (i + 1), core, Vector3.zero).AddComponent<Laser_Damage>().transform.localRotation = Quaternion.Euler(0, i * 180 + 90, 0);
            GameObject shot = Bullet("Beam Shot", 5, 1f, hit);
            for (int i = 0; i < 4; i++)
            {
                var corner = new Vector3(i % 2 == 0 ? -6 : 6, 0, i < 2 ? -6 : 6);
                GameObject end = Child("Beam End " + (i + 1), core, corner);
                end.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                end.AddComponent<beamEnd>();
                BossBeam beam = end.AddComponent<BossBeam>();
                beam.m_beamDamage = shot;
                beam.m_delayTime = 2f;
                beam.m_dir = corner.normalized * 1.5f;
                Solid(Child("Pylon " + (i + 1), end, Vector3.zero, "Boss"), new Vector3(1.5f, 2, 1.5f), -1f).AddComponent<BossChildHealth>().hp = 100;
                // The beam's line leaves from its pylon's top for the core: Line_DamageBoss flattens the
                // player's offset but not the line's slant, so it reaches as far as the core and no
                // further. It does damage once the core fires.
                Child("Beam " + (i + 1), Child("Beam Anchor " + (i + 1), core, corner), Vector3.up).AddComponent<Line_DamageBoss>();
            }

            // The orb boss, with the minions it circles and lets go.
            var orbBoss = new GameObject("Orb Boss") { tag = "Enemy" };
            orbBoss.transform.position = new Vector3(-12, 1, 48);
            Solid(orbBoss, new Vector3(2, 2, 2), -1f);
            EnemyHealth orbHealth = orbBoss.AddComponent<EnemyHealth>();
            orbHealth.maxHealth = 400;
            orbHealth.death = Effect("Orb Boss Death");
            Enemy_Gun orbGun = orbBoss.AddComponent<Enemy_Gun>();
            orbGun.m_bullet = bullet;
            orbGun.m_fireRange = 400f;
            orbGun.m_fireDelay = 3f;
            orbGun.m_vollysize = 1;
            orbGun.m_vollyInterval = 0.5f;
            orbGun.m_spreadsize = 1;
            orbGun.m_spreadangle = 20f;
            Boss orbs = orbBoss.AddComponent<Boss>();
            orbs.orb = Engine.NewPrefab("Orb");
            orbs.orb.tag = "Enemy";
            orbs.orb.AddComponent<Collider>().isTrigger = true;
            Suicide_Bomb kamikaze = orbs.orb.AddComponent<Suicide_Bomb>();
            kamikaze.m_damage = 10;
            kamikaze.m_hitParticle = hit;
            orbs.berserk = new Material(Shader.Find("Berserk"));
            orbs.cooldown = 4f;
            orbs.orbsRechargeTimer = 3f;
            orbs.waveSpeed = 1f;
            orbs.rotateSpeed = 30f;
            orbs.movementSpeed = 2f;
            orbs.criticalHp = 150f;
            orbs.bossDeathParticle = orbHealth.death;

            // A generator that smokes once badly hurt, and the bomb switch of the core's bomb.
            var generator = new GameObject("Generator") { tag = "Destructible Environment" };
            generator.transform.position = new Vector3(16, 0, 44);
            Solid(generator, new Vector3(3, 3, 3)).AddComponent<BasicHealth>().hp = 2000;
            Effect("Smoke", generator).AddComponent<EmitterSwitch>();
            var bombSwitch = new GameObject("Bomb Switch") { tag = "BombSwitch" };
            bombSwitch.transform.position = new Vector3(-16, 0, 40);
            Solid(bombSwitch, new Vector3(1, 1, 1)).AddComponent<BH_BombSwitch>().m_hp = 100;
            health.m_Bomb = bombSwitch;

            // The escape ship: when no boss is left it comes down to the player and takes it away.
            var ship = new GameObject("Escape Ship");
            ship.transform.position = new Vector3(0, 15, -25);
            ship.AddComponent<Renderer>();
            ship.AddComponent<Rigidbody>().useGravity = false;
            EndingEvent ending = ship.AddComponent<EndingEvent>();
            ending.m_eventTri = trigger;
            ending.m_offset = new Vector3(0, 4, 0);
            ending.cam = Camera.main.gameObject;
            Effect("Tractor Beam", ship).AddComponent<LaserEmitterSwitch>();
        }
    }
}
