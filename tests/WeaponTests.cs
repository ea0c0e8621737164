/*
 * Checks the player's weapons in two ways. WeaponTests runs scripts through the host and reads the
 * printed objects and screens. WeaponEngineTests drives Host.Program in this process, so it can
 * switch components, spawn enemy bullets, broadcast Messenger messages and read fields directly.
 * Both begin with the shared Start script, which leaves the pointer on the enemy. The in-process
 * tests share the engine collection, and each one resets the game manager's level data.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Program = Host.Program;

namespace Tests
{
    /// <summary>The player's weapons in "SS Barracks-1", through the host, aimed at the enemy 12 units ahead.</summary>
    public class WeaponTests
    {
        // After the briefing, the camera's opening move, then the pointer on the enemy.
        internal static readonly string[] Start = HostRun.Briefing.Concat(new[] { "wait 6", "mouse 512 177" }).ToArray();

        /// <summary>
        /// Splitting on the "&gt; " echo gives one element per command, so o[^1] is the last
        /// command's output, and counting back from the end finds a given objects or screen dump.
        /// </summary>
        static string[] Run(params string[] commands) =>
            HostRun.Run("SS Barracks-1", HostRun.NewDocuments(), Start.Concat(commands).ToArray()).Split("> ");

        /// <summary>
        /// Takes the value after hp on the Basic Enemy line of an objects dump, or an empty string
        /// when the enemy is gone.
        /// </summary>
        static string Hp(string objects) => Regex.Match(objects, "Basic Enemy \\[Enemy\\] .* hp (\\S+)").Groups[1].Value;

        [Fact]
        public void HoldingFire1FiresTheBeamThatKillsTheEnemyWhileItsHUDDraws()
        {
            // o[^6] is the objects dump after one second of firing, o[^5] the screen while the
            // beam is on and o[^1] the final objects dump.
            string[] o = Run("hold Mouse0", "wait 1", "objects", "screen", "wait 1.5", "release Mouse0", "wait 1", "objects");
            // One second of beam leaves 40 to 60 hp, and 2.5 seconds remove the enemy.
            Assert.InRange(float.Parse(Hp(o[^6])), 40, 60);
            Assert.Contains("texture \"ammoicon alpha 0.50\" (x:195.00, y:704.00", o[^5]);
            Assert.Contains("texture \"glowblue alpha 0.50\" (x:180.00", o[^5]);
            Assert.DoesNotContain("Basic Enemy", o[^1]);
        }

        [Fact]
        public void AGrenadeThrownAtThePointerBurstsOnTheEnemyAndTheCountGoesDown()
        {
            // o[^5] is the screen before the throw showing 3 grenades, o[^3] the wait in which the
            // grenade bursts, o[^2] the objects after it and o[^1] the screen showing 2.
            string[] o = Run("screen", "key E", "wait 2", "objects", "screen");
            Assert.Contains("label \"3\" (x:785.00", o[^5]);
            Assert.Contains("Grenade took too long to hit an enemy, explode!", o[^3]);
            Assert.Equal("50", Hp(o[^2]));
            Assert.Contains("label \"2\" (x:785.00", o[^1]);
        }

        [Fact]
        public void Fire2FiresAVolleyWhoseRocketHitsTheEnemyAndThePodReloads()
        {
            // o[^6] is the dump five frames after the volley, with three rockets; o[^4] is after
            // the hit, o[^3] the screen mid-reload showing 3, and o[^1] the screen after the
            // reload showing 4.
            string[] o = Run("key Mouse1", "frames 5", "objects", "wait 1", "objects", "screen", "wait 1.5", "screen");
            Assert.Equal(3, Regex.Matches(o[^6], "Rocket\\(Clone\\)").Count);
            Assert.Equal("60", Hp(o[^4]));
            Assert.Contains("label \"3\" (x:935.00", o[^3]);
            Assert.Contains("rocketiconflat part 0.", o[^3]);
            Assert.Contains("label \"4\" (x:935.00", o[^1]);
        }
    }

    /// <summary>The weapons and abilities the host's scene holds switched off or that wait for messages, in this process.</summary>
    [Collection("engine")]
    public class WeaponEngineTests
    {
        /// <summary>
        /// Restarts the scene in this process on a new documents folder, then plays the same Start
        /// script as the host tests.
        /// </summary>
        static GameObject Level()
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", HostRun.NewDocuments());
            Program.Start("SS Barracks-1");
            // The game manager stays from the last test's level: reset as a change of level does.
            GameManager.instance.ResetLevelData();
            Do(WeaponTests.Start);
            return GameObject.FindGameObjectWithTag("Player");
        }

        static void Do(params string[] commands)
        {
            // Each line goes to Program.Execute in order, so waits advance the in-process game.
            foreach (string c in commands) Program.Execute(c);
        }

        static GameObject Enemy => GameObject.Find("Basic Enemy");
        /// <summary>
        /// Matches whole names only, so clones are counted under their "(Clone)" names.
        /// </summary>
        static int Count(string name) => UnityEngine.Hosting.Engine.ActiveObjects.Count(g => g.name == name);
        static string[] Drawn() => GUI.LastDrawn.Select(d => d.ToString()).ToArray();

        static GameObject EnemyBullet(Vector3 at, Vector3 velocity)
        {
            // A trigger collider on a gravity-free Rigidbody, tagged EnemyBullet, which is what
            // the reflection and force field tests act on.
            var bullet = new GameObject("Enemy Bullet") { tag = "EnemyBullet" };
            bullet.transform.position = at;
            bullet.AddComponent<Collider>().isTrigger = true;
            Rigidbody body = bullet.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.velocity = velocity;
            return bullet;
        }

        [Fact]
        public void ThePlainGunFiresBulletsEveryFireDelayAndFire2HoldsIt()
        {
            GameObject player = Level();
            // With the beam off and the plain Gun on, Mouse0 fires bullets.
            player.GetComponent<InstantGun>().enabled = false;
            player.GetComponent<Gun>().enabled = true;
            Do("hold Mouse0", "frames 1");
            // One frame is enough for the first bullet.
            Assert.Equal(1, Count("Bullet(Clone)"));
            Do("wait 1", "release Mouse0", "wait 1");
            Assert.InRange(Enemy.GetComponent<EnemyHealth>().GetHP(), 40, 50);
            // With Mouse1 held, Mouse0 fires nothing, and the earlier bullets are gone by now.
            Do("hold Mouse1", "hold Mouse0", "wait 0.5");
            Assert.Equal(0, Count("Bullet(Clone)"));
            Do("release Mouse0", "release Mouse1");
        }

        [Fact]
        public void TheAbilityButtonSendsEnemyBulletsBackThenTheRingFillsDuringTheCooldown()
        {
            GameObject player = Level();
            // Q is pressed before either bullet exists, and both are still turned within two
            // frames.
            Do("key Q");
            GameObject bullet = EnemyBullet(new Vector3(0, 1, 4.5f), new Vector3(0, 0, -2));
            GameObject missile = EnemyBullet(new Vector3(1, 1, 4), Vector3.zero);
            missile.AddComponent<eMissile>();
            Do("frames 2");
            Assert.Equal(("PlayerBullet", "PlayerBullet", "Player"), (bullet.tag, missile.tag, player.tag));
            // The missile turns on the enemies by itself: it is not pushed, so no shockwave of its own.
            Assert.Equal(1, Count("ReflectionShockwave(Clone)"));
            // The bullet that flew at -2 in Z now moves away from the player.
            Assert.True(bullet.rigidbody.velocity.z > 0);
            // Mid-cooldown the ring icon is drawn partly filled and the ability is not ready;
            // after 15.5 seconds in all the icon is full and the ability is ready.
            Do("wait 6.5");
            Assert.Contains(Drawn(), d => d.StartsWith("texture \"reflectoricon part 0.1"));
            Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<DamageReflection>().IsAbilityReady());
            Do("wait 4");
            Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<DamageReflection>().IsAbilityReady());
            Do("wait 5");
            Assert.Contains(Drawn(), d => d.StartsWith("texture \"reflectoricon alpha 1.00\""));
            Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<DamageReflection>().IsAbilityReady());
        }

        [Fact]
        public void TheForceFieldAtThePointerPushesEnemiesBackAndRemovesBulletsUntilItsTimeRunsOut()
        {
            GameObject player = Level();
            player.GetComponent<InstantGun>().enabled = false;
            player.GetComponent<ABL_ForceField>().enabled = true;
            // The enemy gets target movement at speed 3 and is started, so the push has to beat
            // its walk.
            Enemy.AddComponent<AIMovement_Target>().m_moveSpeed = 3;
            Enemy.SendMessage("Move", false);
            Do("wait 1");
            GameObject bullet = EnemyBullet(new Vector3(1, 1, 12), Vector3.zero);
            // Past the ground's edge first: nothing within 100 units, so no field and no cooldown.
            Do("click 1023 0", "frames 1");
            Assert.Equal(0, Count("Force Field(Clone)"));
            // With the pointer back on the enemy, the field appears there; within 2 seconds the
            // bullet is destroyed and the enemy is past z 14.
            Do("click 512 177", "wait 2");
            // A destroyed Unity object converts to false.
            Assert.False(bullet);
            Assert.True(Enemy.transform.position.z > 14);
            Assert.Equal(1, Count("Force Field(Clone)"));
            // The field is gone 4.5 seconds after it appeared.
            Do("wait 2.5");
            Assert.Equal(0, Count("Force Field(Clone)"));
        }

        [Fact]
        public void TheBlackHoleHUDShowsCountsAndHidesOnItsMessages()
        {
            Level();
            // The black hole HUD is hidden until its visible message arrives.
            Assert.DoesNotContain(Drawn(), d => d.Contains("question"));
            Messenger<bool>.Broadcast("blackhole ability hud visible", true);
            // With 5 of 10 seconds left, the icon is drawn half filled, as part 0.50.
            Messenger<float, float>.Broadcast("blackhole ability hud time left", 5f, 10f);
            Do("frames 1");
            Assert.Contains("texture \"question part 0.50 alpha 1.00\" (x:940.00, y:100.00, width:32.00, height:64.00)", Drawn());
            Messenger<bool>.Broadcast("blackhole ability hud visible", false);
            Do("frames 1");
            Assert.DoesNotContain(Drawn(), d => d.Contains("question"));
        }

        [Fact]
        public void BoostsChangeTheWeaponsAndUnboostAllOrTheirTimeRestoresThem()
        {
            GameObject player = Level();
            InstantGun beam = player.GetComponent<InstantGun>();
            GrenadeGun thrower = player.GetComponent<GrenadeGun>();
            RocketPod pod = player.GetComponentInChildren<RocketPod>();
            // The last float is the boost's duration, so the beam's 1-second boost has ended by
            // the 1.5-second wait.
            Messenger<float, float>.Broadcast("instantgun boost", 2f, 1f);
            Messenger<float, int, float>.Broadcast("grenade boost", 2f, 2, 30f);
            Messenger<float, float>.Broadcast("rocket boost", 2f, 30f);
            // Beam range doubles from 15 to 30, the grenade multiplier becomes 2 and ammo 3+2=5,
            // and rocket reload halves from 2 to 1.
            Assert.Equal((30f, 2f, 5, 1f), (beam.range, thrower.multiplier, thrower.ammo, pod.reloadTime));
            // A boost while boosted scales from the unboosted values, which the end restores.
            Messenger<float, float>.Broadcast("instantgun boost", 2f, 1f);
            Messenger<float, float>.Broadcast("rocket boost", 2f, 30f);
            Assert.Equal((30f, 1f), (beam.range, pod.reloadTime));
            Do("wait 1.5");
            Assert.Equal(15f, beam.range);
            // The yellow glow at x 865 is still drawn while the grenade and rocket boosts run.
            Assert.Contains(Drawn(), d => d.StartsWith("texture \"glowyellow") && d.Contains("(x:865.00"));
            // Ending every boost at once restores the multiplier and reload time, while the added
            // grenades stay at 5.
            Messenger.Broadcast("unboost all");
            Assert.Equal((15f, 1f, 5, 2f), (beam.range, thrower.multiplier, thrower.ammo, pod.reloadTime));
        }

        [Fact]
        public void RocketsAndGrenadesRunOutRefillAndAPickupAddsGrenades()
        {
            GameObject player = Level();
            RocketPod pod = player.GetComponentInChildren<RocketPod>();
            GrenadeGun thrower = player.GetComponent<GrenadeGun>();
            // Four shots 0.4 seconds apart empty the pod of its four rockets.
            Do("key Mouse1", "wait 0.4", "key Mouse1", "wait 0.4", "key Mouse1", "wait 0.4", "key Mouse1", "wait 0.4");
            Assert.Equal(0, pod.GetAmmoLeft());
            int flying = Count("Rocket(Clone)");
            // A fifth press with none left adds no rocket.
            Do("key Mouse1");
            Assert.True(Count("Rocket(Clone)") <= flying);
            Do("wait 1.5");
            // Reloading brings back one rocket within 1.5 seconds and all four after 9.5 seconds.
            Assert.Equal(1, pod.GetAmmoLeft());
            Do("wait 8");
            Assert.Equal(4, pod.GetAmmoLeft());
            // With three grenades, the fourth press throws nothing, and by then no grenade is left
            // in the scene.
            Do("key E", "wait 1.1", "key E", "wait 1.1", "key E", "wait 1.1", "key E", "frames 1");
            Assert.Equal(0, thrower.ammo);
            Assert.Equal(0, Count("Grenade(Clone)"));
            // A pickup of 2 raises ammo from 0 to 2 and shows a green + on the HUD.
            Messenger<int>.Broadcast("grenade ammo pickup", 2);
            Do("frames 2");
            Assert.Equal(2, thrower.ammo);
            Assert.Contains(Drawn(), d => d.StartsWith("label \"<color=#00ff00ff>+</color>\""));
            Assert.Contains(Drawn(), d => d.StartsWith("label \"2\" (x:785.00"));
        }
    }
}
