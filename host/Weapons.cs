// The player's weapons and abilities, with their inspector values and prefabs (templates copied
// by Instantiate), as the player prefab of a level scene would hold them.
//
// The player carries the beam gun (InstantGun, Fire1), the rocket pod (RocketPod, Fire2, which
// also halts the beam for its stopTime), the grenade gun (GrenadeGun, "Grenade") and damage
// reflection (DamageReflection, "Ability"): their HUD places (x 180, 865, 720, 40) make one set.
// The plain gun (Gun) and the force field (ABL_ForceField) read Fire1 as well, so the scene holds
// them switched off: a player who switches one on uses it in place of the beam gun.
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class Weapons
    {
        /// <summary>The player's own layer (a user layer), kept apart from its weapons.</summary>
        const int PlayerLayer = 8;

        /// <summary>A shot of the player's: a template on the player's weapon layer.</summary>
        static GameObject Projectile(string name, float size)
        {
            GameObject go = Levels.Template(name, "PlayerBullet", new Vector3(size, size, size), trigger: true);
            go.layer = LayerMask.NameToLayer("Player Weapon");
            return go;
        }

        static T HUD<T>(string name, Vector2 position, string image) where T : AbilityHUD
        {
            T hud = new GameObject(name).AddComponent<T>();
            hud.tilePosition = position;
            hud.tileSize = 64;
            hud.image = Resources.Load(image) as Texture2D;
            return hud;
        }

        public static void Equip(GameObject player, GameObject camera)
        {
            // The project's layer collision matrix: the player's shots pass through the player and
            // through each other (a rocket volley leaves from one point).
            int weaponLayer = LayerMask.NameToLayer("Player Weapon");
            player.layer = PlayerLayer;
            Physics.IgnoreLayerCollision(PlayerLayer, weaponLayer);
            Physics.IgnoreLayerCollision(weaponLayer, weaponLayer);

            AudioClip sound = Resources.Load("Audio/clicked") as AudioClip;
            AudioSource audio = player.AddComponent<AudioSource>();
            audio.playOnAwake = false;
            audio.clip = sound;

            InstantGun beam = player.AddComponent<InstantGun>();
            beam.damage = 5;
            beam.procPerSec = 10;
            beam.range = 15;
            beam.angle = 15;
            beam.radius = 1;
            beam.impact = Levels.Effect("Beam Impact");
            beam.explosion = Levels.Effect("Beam Explosion");
            beam.unboost = Levels.Effect("Beam Glow");
            beam.boosted = Levels.Effect("Beam Glow Boosted");

            GameObject grenade = Projectile("Grenade", 0.5f);
            Grenade g = grenade.AddComponent<Grenade>();
            g.damage = 50;
            g.explodeRadius = 5;
            g.speed = 15;
            g.hitSound = sound;
            g.hitParticle = Levels.Effect("Grenade Explosion");
            GrenadeGun thrower = player.AddComponent<GrenadeGun>();
            thrower.grenade = grenade;
            thrower.ammo = 3;
            thrower.delay = 1;

            // The pod hangs at the player's hip: its centre rocket leaves 1.7 higher, at an
            // enemy's head height, the side rockets from the pod itself.
            GameObject rocket = Projectile("Rocket", 0.8f);
            rocket.AddComponent<TrailRenderer>().time = 0.5f;
            Rocket r = rocket.AddComponent<Rocket>();
            r.explosion = Levels.Effect("Rocket Explosion");
            r.hit = sound;
            r.range = 30;
            r.speed = 20;
            r.damage = 40;
            var mount = new GameObject("Rocket Pod");
            mount.transform.parent = player.transform;
            mount.transform.localPosition = new Vector3(0, -0.5f, 0);
            RocketPod pod = mount.AddComponent<RocketPod>();
            pod.rocket = rocket;
            pod.noAmmo = sound;
            pod.clipSize = 4;
            pod.vollySize = 2;
            pod.reloadTime = 2;
            pod.angle = 10;

            GameObject bullet = Projectile("Bullet", 0.3f);
            EnemyBullet shot = bullet.AddComponent<EnemyBullet>();
            shot.damage = 10;
            shot.speed = 30;
            shot.hitSound = sound;
            shot.hitParticle = Levels.Effect("Bullet Impact");
            bullet.AddComponent<TimedLife>().lifetime = 2;
            Gun gun = player.AddComponent<Gun>();
            gun.bullet = bullet;
            gun.fireDelay = 0.2f;
            gun.enabled = false;

            // The field's x scale is its radius.
            GameObject field = Levels.Effect("Force Field");
            field.tag = "ForceField";
            field.transform.localScale = new Vector3(5, 1, 5);
            ABL_ForceField forceField = player.AddComponent<ABL_ForceField>();
            forceField.m_forcefield = field;
            forceField.enabled = false;

            // DamageReflection loads its aura and its shockwave from Resources when none is given.
            Resources.Registered["DamageReflection"] = Levels.Effect("DamageReflection");
            Resources.Registered["ReflectionShockwave"] = Levels.Effect("ReflectionShockwave");
            DamageReflection reflection = player.AddComponent<DamageReflection>();
            reflection.particleObjectShield = Levels.Effect("Reflection Shield");
            reflection.abilityDuration = 5;
            reflection.cooldownTime = 10;
            reflection.m_reflectSound1 = sound;
            reflection.m_reflectSound2 = sound;

            HUD<ReflectionHUD>("Reflection HUD", new Vector2(940, 20), "HUD/reflectoricon");
            HUD<BlackHoleHUD>("Black Hole HUD", new Vector2(940, 100), "question");
        }
    }
}
