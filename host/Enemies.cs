// The enemies of each level, as the scene files would place them, and the enemy prefabs
// (templates copied by Instantiate: enemies, their bullets, missiles and effects, health packs),
// with the inspector values the scripts need. Each placed enemy is given its waypoint by
// SetTarget, as the level's path would send it, and the pop-up turret is raised by SetPopUp.
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class Enemies
    {
        static readonly Material FlashWhite = new Material(null) { name = "Flash White" };

        static AudioClip Sound => Resources.Load("Audio/clicked") as AudioClip;

        /// <summary>A bullet of an enemy gun: it lives 3 s when it hits nothing.</summary>
        static GameObject Bullet(string name, int damage, float speed)
        {
            GameObject bullet = Levels.Template(name, "EnemyBullet", new Vector3(0.3f, 0.3f, 0.3f), trigger: true);
            bullet.layer = LayerMask.NameToLayer("Enemy Weapon");
            EnemyBullet script = bullet.AddComponent<EnemyBullet>();
            script.damage = damage;
            script.speed = speed;
            script.hitSound = Sound;
            script.hitParticle = Levels.Effect("Bullet Hit");
            bullet.AddComponent<TimedLife>().lifetime = 3f;
            return bullet;
        }

        /// <summary>An enemy body: tag Enemy, flashing when hit, with an arrow at the screen's edge while out of view.</summary>
        static GameObject Body(string name, Vector3 size, bool trigger = false, bool body = true)
        {
            GameObject enemy = Levels.Template(name, "Enemy", size, trigger, body);
            enemy.AddComponent<Flash>().flashMaterial = FlashWhite;
            enemy.AddComponent<Indicator>();
            return enemy;
        }

        static Enemy_Gun Gun(GameObject enemy, GameObject bullet, float range, float delay, int volley)
        {
            Enemy_Gun gun = enemy.AddComponent<Enemy_Gun>();
            gun.m_bullet = bullet;
            gun.m_fireRange = range * range;
            gun.m_fireDelay = delay;
            gun.m_vollysize = volley;
            gun.m_vollyInterval = 0.25f;
            return gun;
        }

        /// <summary>
        /// The basic enemy: it walks to its waypoint and fires volleys of bullets at the player within
        /// 10 units; the one placed ahead of the player and those the Bonus drops have their gun
        /// switched off and only walk.
        /// </summary>
        public static GameObject BasicEnemy()
        {
            GameObject enemy = Body("Basic Enemy", new Vector3(1.5f, 2, 1.5f));
            EnemyHealth health = enemy.AddComponent<EnemyHealth>();
            health.maxHealth = 100;
            health.death = Levels.Effect("Enemy Death");
            enemy.AddComponent<AIMovement_Target>().m_moveSpeed = 3;
            Gun(enemy, Bullet("Enemy Bullet", 10, 12), 10, 2, 3);
            return enemy;
        }

        /// <summary>The suicide bomber: a trigger that blows up on the player.</summary>
        static GameObject Bomber()
        {
            GameObject enemy = Body("Suicide_Bomber", new Vector3(1, 2, 1), trigger: true);
            EnemyHealth health = enemy.AddComponent<EnemyHealth>();
            health.maxHealth = 50;
            health.death = Levels.Effect("Enemy Death");
            enemy.AddComponent<AIMovement_Target>().m_moveSpeed = 4;
            Suicide_Bomb bomb = enemy.AddComponent<Suicide_Bomb>();
            bomb.m_damage = 40;
            bomb.m_hitSound = Sound;
            bomb.m_hitParticle = Levels.Effect("Explosion");
            enemy.AddComponent<Light>();
            enemy.AddComponent<DetonatorFlash>().m_beep = Sound;
            return enemy;
        }

        /// <summary>The homing missile enemy: it stands, faces the player in range and fires missiles; at death it lets out two suicide bombers.</summary>
        static GameObject MissileEnemy()
        {
            GameObject enemy = Body("Enemy Homing Missile", new Vector3(1.5f, 2, 1.5f));
            enemy.AddComponent<BasicHealth>().hp = 150;
            enemy.AddComponent<AIMovement_Stationary_Non_Turret>();
            SpawnOnDeath spawn = enemy.AddComponent<SpawnOnDeath>();
            spawn.ThingToSpawn = Bomber();
            spawn.NumberToSpawn = 2;
            spawn.offset = new Vector3(3, 0, 0);
            spawn.particle = Levels.Effect("Explosion");
            spawn.sound = Sound;
            spawn.volume = 1;
            GameObject missile = Levels.Template("Enemy Missile", "EnemyBullet", new Vector3(0.4f, 0.4f, 0.8f), trigger: true);
            missile.layer = LayerMask.NameToLayer("Enemy Weapon");
            eMissile homing = missile.AddComponent<eMissile>();
            homing.damage = 20;
            homing.speed = 5;
            homing.accel = 15;
            homing.friction = 0.97f;
            homing.hitSound = Sound;
            homing.hitParticle = Levels.Effect("Explosion");
            missile.AddComponent<TimedLife>().lifetime = 6;
            Gun(enemy, missile, 14, 3, 1);
            return enemy;
        }

        /// <summary>A turret gun on a head that turns (AIMovement_Turret), on the given body.</summary>
        static void TurretOn(GameObject body, string name, float height, float range)
        {
            GameObject head = Engine.NewPrefab(name + " Head", body);
            head.transform.localPosition = new Vector3(0, height, 0);
            head.AddComponent<AIMovement_Turret>();
            GameObject cannon = Engine.NewPrefab(name + " Gun", head);
            cannon.transform.localPosition = new Vector3(0, 0, 0.8f);
            Tank_Gun gun = cannon.AddComponent<Tank_Gun>();
            gun.m_bullet = Bullet(name + " Shell", 15, 10);
            gun.m_fireRange = range * range;
            gun.m_fireDelay = 3;
            gun.m_vollysize = 1;
            gun.m_spreadsize = 1;
            gun.m_spreadangle = 15;
        }

        /// <summary>The tank: a body that drives to its waypoint, a turret and its gun (three shells a shot); EnemyHealth scores and removes it.</summary>
        static GameObject Tank()
        {
            GameObject tank = Body("Tank", new Vector3(3, 2, 4));
            tank.AddComponent<AudioSource>().playOnAwake = false;
            tank.AddComponent<AIMovement_Tank>().m_moveSpeed = 3;
            EnemyHealth health = tank.AddComponent<EnemyHealth>();
            health.maxHealth = 300;
            health.death = Levels.Effect("Explosion");
            TurretOn(tank, "Tank", 1, 14);
            return tank;
        }

        /// <summary>A turret on a fixed base (no body: it stands in the world).</summary>
        static GameObject Turret()
        {
            GameObject turret = Body("Turret", new Vector3(1.5f, 1, 1.5f), body: false);
            turret.AddComponent<BasicHealth>().hp = 150;
            TurretOn(turret, "Turret", 1, 12);
            return turret;
        }

        /// <summary>The pop-up turret: sunk in the ground, it rises by its height (its y scale) when popped up; a turret gun on top.</summary>
        static GameObject PopUpTurret()
        {
            GameObject turret = Body("Pop-up Turret", new Vector3(1, 1, 1), body: false);
            turret.transform.localScale = new Vector3(1, 2, 1);
            turret.AddComponent<BasicHealth>().hp = 100;
            turret.AddComponent<AIMovement_Stationary_Turret>();
            TurretOn(turret, "Pop-up Turret", 0.5f, 12);
            return turret;
        }

        static GameObject HealthPack()
        {
            GameObject pack = Levels.Template("Health Pack", "Untagged", new Vector3(1, 1, 1), trigger: true, body: false);
            HealthPack heal = pack.AddComponent<HealthPack>();
            heal.HealAmount = 25;
            heal.sound = Sound;
            return pack;
        }

        /// <summary>A copy of the prefab in the scene under the prefab's name, sent its waypoint.</summary>
        static GameObject Place(GameObject prefab, Vector3 position, Vector3 waypoint)
        {
            GameObject go = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
            go.name = prefab.name;
            go.BroadcastMessage("SetTarget", waypoint, SendMessageOptions.DontRequireReceiver);
            return go;
        }

        /// <summary>An object tagged Spawn that puts copies of the enemy in while it is on.</summary>
        public static void Spawner(int id, GameObject enemy, Vector3 position, float range = 12, int count = 3, float delay = 3)
        {
            var go = new GameObject("Spawner " + id) { tag = "Spawn" };
            go.transform.position = position;
            Spawner spawner = go.AddComponent<Spawner>();
            spawner.m_spawnerID = id;
            spawner.enemy = enemy;
            spawner.triggerRange = range;
            spawner.spawnDelay = delay;
            spawner.maxSpawns = count;
        }

        public static void Populate(string level, GameObject player)
        {
            // A basic enemy stands ahead of the player at the start of each level.
            Vector3 ahead = player.transform.position + new Vector3(0, 0, 12);
            Place(BasicEnemy(), ahead, ahead).GetComponent<Enemy_Gun>().enabled = false;
            switch (level)
            {
                case "SS Barracks-1":
                    Place(Bomber(), new Vector3(-12, 1, 6), new Vector3(-7, 1, 6));
                    Place(HealthPack(), new Vector3(7, 1, 5), Vector3.zero);
                    // Its own spawner number: the doors and walls of the level parts watch theirs.
                    Spawner(6, BasicEnemy(), new Vector3(14, 1, 30));
                    break;
                case "SS Barracks-2":
                    Place(BasicEnemy(), new Vector3(-14, 1, 40), new Vector3(-12, 1, 32));
                    Place(Tank(), new Vector3(14, 1, 38), new Vector3(16, 1, 30));
                    Place(MissileEnemy(), new Vector3(-10, 1, 19), Vector3.zero);
                    Place(Turret(), new Vector3(10, 0.5f, 14), new Vector3(0, 1, 14));
                    Place(PopUpTurret(), new Vector3(-12, -1, 12), Vector3.zero).SendMessage("SetPopUp", true);
                    Place(HealthPack(), new Vector3(6, 1, 4), Vector3.zero);
                    break;
                case "Bonus":
                    // Basic enemies drop from 5 units up within 8 units of the centre, one every
                    // 3 s, for 12 s; unarmed, they walk to the player's start point.
                    GameObject falling = BasicEnemy();
                    falling.rigidbody.useGravity = true;
                    falling.GetComponent<Enemy_Gun>().enabled = false;
                    var circle = new GameObject("Enemy Drop");
                    circle.transform.position = new Vector3(0, 1, 22);
                    SpawnInCircle drop = circle.AddComponent<SpawnInCircle>();
                    drop.obj = falling;
                    drop.time = 3;
                    drop.range = 8;
                    circle.AddComponent<TimedLife>().lifetime = 12;
                    break;
            }
        }
    }
}
