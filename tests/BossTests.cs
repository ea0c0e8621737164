/*
 * Tests the boss level in two ways: by feeding command scripts to the host and matching the text
 * it prints, and by setting up the level in this process and then sending the game's "Hit" and
 * wake messages straight to named objects and reading their health and gun components. Arena
 * starts the level and places the player, and DownParts destroys the four pylons; most tests build
 * on these two helpers. Every test belongs to the "engine" xUnit collection, so none of them run
 * in parallel. This matters because the engine's time, input and object lists are static and
 * shared.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>The boss level: through the host as a player goes through it, and in this process with the game's own Hit and wake messages.</summary>
    [Collection("engine")]
    public class BossTests
    {
        static GameObject Find(string name) => GameObject.Find(name);
        static void Hit(string name, int damage) => Find(name).SendMessage("Hit", damage);
        static int Hp(GameObject player) => player.GetComponent<PlayerHP>().GetCurrentHp();
        /// <summary>
        /// Matches exact names among the engine's active objects, so spawned copies are counted by
        /// their "(Clone)" names.
        /// </summary>
        static int Count(string name) => Engine.ActiveObjects.Count(g => g.name == name);

        /// <summary>The boss level started, the player put where it stands in the arena (the alarm is then on).</summary>
        static GameObject Arena(float x = 10, float z = 40)
        {
            GameObject player = HostRun.StartLevel("SS Barracks-Boss");
            player.transform.position = new Vector3(x, 1, z);
            HostRun.Frames(1.2f);
            return player;
        }

        static void DownParts()
        {
            // Each pylon takes 100 damage, and the half second that follows lets the destruction
            // take effect before a test hits the core.
            for (int i = 1; i <= 4; i++) Hit("Pylon " + i, 100);
            HostRun.Frames(0.5f);
        }


        [Fact]
        public void ReachingTheArenaSoundsTheAlarmAndTheWokenBossComesFiring()
        {
            // Splitting on "> objects" gives parts[0] as the output before the first listing, and
            // parts[1] to parts[3] as each listing together with the output that follows it. That
            // covers the wait, the walk forward, and the wait after the Comma key.
            string[] parts = HostRun.RunLevel("SS Barracks-Boss", "wait 6",
                "objects", "hold W", "wait 0.9", "release W", "wait 4", "objects", "key Comma", "wait 4", "objects").Split("> objects");
            Assert.DoesNotContain("CALLBEACONFLAG", parts[0]);
            Assert.Matches("reflektor \\[Untagged\\] \\(-12.0, 3.0, 40.0\\) facing 0\\n", parts[1]);
            Assert.Contains("CALLBEACONFLAG", parts[1]);
            Assert.DoesNotMatch("reflektor \\[Untagged\\] \\(-12.0, 3.0, 40.0\\) facing 0\\n", parts[2]);
            Assert.Equal(95f, HostRun.Obj(parts[2], "Boss").Z);
            Assert.Matches("Player \\[Player\\] \\(0.0, 1.0, 45.8\\) facing \\d+ hp 100\\n", parts[2]);
            Assert.True(HostRun.Obj(parts[3], "Boss").Z < 85f);
            // The pattern "hp [1-9]\d" accepts only 10 to 99, so the player must have been hit but
            // lost no more than 90.
            Assert.Matches("Player \\[Player\\] \\(0.0, 1.0, 45.8\\) facing \\d+ hp [1-9]\\d\\n", parts[3]);
        }

        [Fact]
        public void TheBossesShootDropBombsAndSendMinionsAndTheBeamsSpareThePlayerInTheirLineUntilTheCoreFires()
        {
            GameObject player = Arena(0, 50);
            HostRun.Frames(3f);
            // After three seconds in the arena there are exactly four bombs, so this count also
            // catches a bomb dropper that fires too often.
            Assert.Equal(4, Count("Boss Bomb(Clone)"));
            Assert.True(Count("Beam Shot(Clone)") >= 8 && Count("Boss Bullet(Clone)") > 0 && Count("Orb(Clone)") >= 2);
            GameObject orbBoss = Find("Orb Boss");
            // Three hundred damage on the orb boss is followed, four seconds later, by a volley
            // size of 3 and the "Berserk" material.
            Hit("Orb Boss", 300);
            HostRun.Frames(4f);
            Assert.Equal(3, orbBoss.GetComponent<Enemy_Gun>().m_vollysize);
            Assert.Equal("Berserk", orbBoss.GetComponent<Renderer>().material.name);
            int hp = Hp(player);
            // At (15, 1, 60) the player stands in a beam's line, and 0.1 seconds there must cost
            // no hp while the core has not fired.
            player.transform.position = new Vector3(15, 1, 60);
            HostRun.Frames(0.1f);
            Assert.Equal(hp, Hp(player));
            // In view of the core and within its range: the middle shot of its volley flies straight at the player.
            player.transform.position = new Vector3(0, 1, 58);
            HostRun.Frames(1.5f);
            // Normalising the velocity makes the sideways check independent of the bullet's speed.
            // Negative z means the bullet flies toward the player at z 58.
            Assert.Contains(Engine.ActiveObjects, b => b.name == "Boss Heavy Bullet(Clone)" && Mathf.Abs(b.transform.position.x) < 0.1f && Mathf.Abs(b.rigidbody.velocity.normalized.x) < 0.01f && b.rigidbody.velocity.z < 0);
        }

        [Fact]
        public void ThePartsFallThenTheHurtCoreSpinsItsLasersAndItsDeathWakesTheBoss()
        {
            GameObject player = Arena();
            DownParts();
            Assert.Null(Find("Pylon 1"));
            // With the pylons gone, the first beam's end has moved above a height of 20.
            Assert.True(Find("Beam End 1").transform.position.y > 20);
            BossHealth core = Find("Boss Core").GetComponent<BossHealth>();
            Hit("Boss Core", 300);
            // After the fourth pylon falls, a hit of 300 leaves the core at 200.
            Assert.Equal(200, core.GetHp());
            HostRun.Frames(2.5f);
            Assert.NotEqual(0f, core.transform.eulerAngles.y);
            // Once the core fires, the first pylon's beam hurts between its pylon's place and the core, and reaches no further.
            Transform spin = core.transform;
            int hp = Hp(player);
            // Offsets are turned by the core's current rotation, so each test point stays in the
            // same place relative to the spinning lasers whatever angle the core has reached. The
            // point at (10, 0, 10) costs nothing, while the point at (-3, 0, -3) must cost at
            // least 15 hp in 0.1 seconds.
            player.transform.position = spin.position + spin.rotation * new Vector3(10, 0, 10);
            HostRun.Frames(0.1f);
            Assert.Equal(hp, Hp(player));
            player.transform.position = spin.position + spin.rotation * new Vector3(-3, 0, -3);
            HostRun.Frames(0.1f);
            Assert.True(Hp(player) <= hp - 15);
            // Moving the player back to the arena spot keeps the lasers from draining hp during
            // the checks on the generator and the switch.
            player.transform.position = new Vector3(10, 1, 40);

            Assert.False(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
            Hit("Generator", 300);
            HostRun.Frames(0.1f);
            Assert.True(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
            BH_BombSwitch bombSwitch = Find("Bomb Switch").GetComponent<BH_BombSwitch>();
            Hit("Bomb Switch", 100);
            // While the switch is disabled, the 100 damage leaves its m_hp at 100; once
            // SetEnabled(true) is called, the same hit destroys it within half a second.
            Assert.Equal(100, bombSwitch.m_hp);
            bombSwitch.SetEnabled(true);
            Hit("Bomb Switch", 100);
            HostRun.Frames(0.5f);
            Assert.Null(Find("Bomb Switch"));

            // Turret 1 reports out of range while the core lives and in range once the core's
            // death has woken the boss.
            Assert.False(Find("Turret 1").GetComponent<Boss_Turret_Gun>().IsInRange());
            Hit("Boss Core", 200);
            HostRun.Frames(0.5f);
            Assert.Null(Find("Boss Core"));
            Assert.True(Find("Turret 1").GetComponent<Boss_Turret_Gun>().IsInRange());
        }

        [Fact]
        public void TheBossDiesInExplosionsLeavesWreckageAndTheShipTakesThePlayerToTheWinAndOnToBonus()
        {
            GameObject player = Arena();
            DownParts();
            Hit("Boss Core", 500);
            HostRun.Frames(0.5f);
            Hit("Boss", 1000);
            HostRun.Frames(0.2f);
            // The explosions are staggered. At 0.2 seconds Explosion 1 is active but Explosion 4
            // cannot yet be found; by 1.0 seconds it is active and three wreckage clones exist.
            Assert.True(Find("Explosion 1").activeSelf);
            Assert.Null(Find("Explosion 4"));
            HostRun.Frames(0.8f);
            Assert.True(Find("Explosion 4").activeSelf);
            Assert.Equal(3, Count("Boss Wreckage(Clone)"));
            HostRun.Frames(2f);
            Assert.Null(Find("Boss"));
            // Once the boss is gone, the trigger's isTriggered returns 2.
            Assert.Equal(2, Find("BossTrigger").GetComponent<BossLevel>().isTriggered());
            Vector3 view = Camera.main.transform.position;
            HostRun.Frames(12f);
            // The camera holds where the boss fell and zooms out while the ship carries the player off.
            Assert.Equal(view.x, Camera.main.transform.position.x, 1);
            Assert.InRange(Camera.main.transform.position.z, view.z - 5, view.z);
            // The player's position equals the ship's exactly, which shows the ship is carrying
            // the player.
            Assert.Equal(Find("Escape Ship").transform.position, player.transform.position);
            Assert.Equal(GameManager.GAMELEVELSTATUS.LEVELNA, GameManager.instance.GetGameLevelStatus());
            // The status stays LEVELNA after the first 12 seconds and turns to LEVELWON only
            // within the 6 seconds after that.
            HostRun.Frames(6f);
            Assert.Equal(GameManager.GAMELEVELSTATUS.LEVELWON, GameManager.instance.GetGameLevelStatus());
            // The "press" command is given the button's label. Three seconds later the Bonus level
            // must be loaded, drawing its own text and not the "Level Complete!" screen.
            Host.Program.Execute("press Soldier on!");
            Host.Program.Execute("wait 3");
            Assert.Equal("Bonus", Application.loadedLevelName);
            Assert.Contains(GUI.LastDrawn, d => d.Text.Contains("Bonus Level."));
            Assert.DoesNotContain(GUI.LastDrawn, d => d.Text == "Level Complete!");
        }

        /// <summary>The game's own keys, no debug key: walk up, grenades on the pylons, the reflector when ready, the beam on the core while stepping from side to side, then on the boss as it comes.</summary>
        [Fact]
        public void APlayerWhoBeamsTheCoreWhileSteppingAsideThenBeamsTheBossWinsTheLevel()
        {
            GameObject player = HostRun.StartLevel("SS Barracks-Boss");
            // The opening script waits, walks forward for 70 frames and aims at (512, 150). It
            // then presses E three times, 1.2 seconds apart, before pressing Q and holding fire.
            foreach (string command in new[] { "wait 8", "hold W", "frames 70", "release W", "mouse 512 150",
                "key E", "wait 1.2", "key E", "wait 1.2", "key E", "wait 1.2", "key Q", "hold Mouse0" })
                Host.Program.Execute(command);
            string held = null;
            // The loop stops after 1500 steps of 3 frames each, or sooner when the player dies or
            // the level is won.
            for (int step = 0; step < 1500 && Hp(player) > 0 && GameManager.instance.GetGameLevelStatus() != GameManager.GAMELEVELSTATUS.LEVELWON; step++)
            {
                // The aim stays on the core while the core exists and then moves to the boss; the
                // target is null once both are gone.
                GameObject core = Find("Boss Core"), target = core ?? Find("Boss");
                Vector3 at = player.transform.position, screen = target == null ? Vector3.zero : Camera.main.WorldToScreenPoint(target.transform.position + Vector3.up);
                // The host's mouse command counts y from the top, so the value is 768 minus the
                // screen y. Both values are clamped to the 1024 by 768 screen.
                if (target != null) Host.Program.Execute($"mouse {Math.Round(Mathf.Clamp(screen.x, 0, 1023))} {Math.Round(Mathf.Clamp(768 - screen.y, 0, 767))}");
                if (step % 20 == 0) Host.Program.Execute("key Q");
                // This vector stays zero while the core lives, which sends the key choice into the
                // side-stepping branch.
                Vector3 toBoss = core == null && target != null ? target.transform.position - at : Vector3.zero;
                // When the boss is farther than 13, the player walks along the larger axis toward
                // it; for example, (4, 0, -20) gives S. When it is within 13 and less than 6 away
                // sideways, the player steps aside away from it, so x = 2 gives A. Otherwise the
                // player switches every 10 steps between D, held while x is below 3, and A, held
                // while x is above -3.
                string key = toBoss.magnitude > 13 ? (Mathf.Abs(toBoss.z) > Mathf.Abs(toBoss.x) ? (toBoss.z > 0 ? "W" : "S") : (toBoss.x > 0 ? "D" : "A"))
                    : target != null && core == null && Mathf.Abs(toBoss.x) < 6 ? (toBoss.x >= 0 ? "A" : "D")
                    : (step / 10) % 2 == 0 ? (at.x < 3 ? "D" : null) : (at.x > -3 ? "A" : null);
                // Hold and release are sent only when the chosen key changes, so a held key is
                // never pressed again.
                if (key != held)
                {
                    if (held != null) Host.Program.Execute("release " + held);
                    if (key != null) Host.Program.Execute("hold " + key);
                    held = key;
                }
                Host.Program.Execute("frames 3");
            }
            // Releasing fire and any held key keeps them from staying pressed in the static input
            // state that later tests share.
            Host.Program.Execute("release Mouse0");
            if (held != null) Host.Program.Execute("release " + held);
            Assert.Equal(GameManager.GAMELEVELSTATUS.LEVELWON, GameManager.instance.GetGameLevelStatus());
            // An hp from 1 to 99 means the player won but was hit on the way.
            Assert.InRange(Hp(player), 1, 99);
        }

        [Fact]
        public void TheCoreIgnoresHitsUntilItsFourthPartIsDown()
        {
            Arena();
            for (int i = 1; i <= 3; i++) Hit("Pylon " + i, 100);
            HostRun.Frames(0.5f);
            Hit("Boss Core", 100);
            // With one pylon still standing, the hit of 100 leaves the core at 600; once the
            // fourth pylon is down, the same hit leaves it at 400.
            Assert.Equal(600, Find("Boss Core").GetComponent<BossHealth>().GetHp());
            Hit("Pylon 4", 100);
            HostRun.Frames(0.5f);
            Hit("Boss Core", 100);
            Assert.Equal(400, Find("Boss Core").GetComponent<BossHealth>().GetHp());
        }

        [Fact]
        public void TheBossIsInvulnerableAsleepAndAtZeroItIsDyingUntilItsDetonationEnds()
        {
            Arena();
            GameObject boss = Find("Boss");
            Stage2_BossHealth health = boss.GetComponent<Stage2_BossHealth>();
            Hit("Boss", 500);
            // While the boss sleeps, 500 damage leaves it at 1000.
            Assert.Equal(1000, health.GetHp());
            Host.Program.Execute("key Comma");
            Hit("Boss", 1000);
            HostRun.Frames(0.5f);
            Assert.Equal(0, health.GetHp());
            // At zero hp the boss stops moving. Its three wreckage pieces appear between 0.5 and
            // 1.5 seconds, and it is removed by 3 seconds.
            Assert.Equal(0f, boss.GetComponent<AIMovement_Boss>().GetMoveSpeed());
            Assert.Equal(0, Count("Boss Wreckage(Clone)"));
            HostRun.Frames(1f);
            Assert.NotNull(Find("Boss"));
            Assert.Equal(3, Count("Boss Wreckage(Clone)"));
            HostRun.Frames(1.5f);
            Assert.Null(Find("Boss"));
        }

        [Fact]
        public void AwakeTheBossFiresTurret1ThenTurret2ThenChargesThenFiresTheCannonWhileSpeedingThenTurret1Again()
        {
            GameObject player = Arena();
            GameObject boss = Find("Boss");
            Boss_Turret_Gun left = Find("Turret 1").GetComponent<Boss_Turret_Gun>(), right = Find("Turret 2").GetComponent<Boss_Turret_Gun>();
            Boss_Laser_Gun cannon = Find("Cannon").GetComponent<Boss_Laser_Gun>();
            AIMovement_Boss movement = boss.GetComponent<AIMovement_Boss>();
            AI_StateManager_Boss states = boss.GetComponent<AI_StateManager_Boss>();
            // Sending the wake message directly skips the Comma key used in the first test.
            boss.SendMessage("SetAwake", true);
            HostRun.Frames(1f);
            Hit("Boss", 100);
            Assert.Equal(900, boss.GetComponent<Stage2_BossHealth>().GetHp());
            Assert.True(left.IsInRange() && !right.IsInRange());
            Assert.Equal(5f, movement.GetMoveSpeed());
            HostRun.Frames(3f);
            Assert.True(!left.IsInRange() && right.IsInRange());
            // What walks the boss from node to node is not in the game's scripts: the test gives the node counts.
            states.SetCurrentNumNodesReached(2);
            HostRun.Frames(0.7f);
            Assert.True(!right.IsInRange() && !cannon.IsInRange());
            // Two nodes reached puts the boss into its charge, with speed 0 and no gun in range.
            // Zero nodes brings the cannon into range at speed 15, and one node returns the boss
            // to turret 1.
            Assert.Equal(0f, movement.GetMoveSpeed());
            states.SetCurrentNumNodesReached(0);
            HostRun.Frames(1.5f);
            Assert.True(cannon.IsInRange());
            Assert.Equal(15f, movement.GetMoveSpeed());
            int hp = Hp(player);
            player.transform.position = Find("Cannon").transform.position + new Vector3(0, 0, -10);
            HostRun.Frames(0.1f);
            // Ten units in front of the cannon, the player must lose at least 30 hp in 0.1
            // seconds.
            Assert.True(Hp(player) <= hp - 30);
            states.SetCurrentNumNodesReached(1);
            HostRun.Frames(0.1f);
            Assert.True(left.IsInRange() && !cannon.IsInRange());
        }
    }
}
