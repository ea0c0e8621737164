/*
 * Checks enemy movement, guns, spawners and health and the player's health in two ways. EnemyTests
 * drives the host in a separate process with scripted input and reads the screen and object
 * listings it prints. EnemyRuleTests loads levels in this process through HostRun.StartLevel,
 * steps frames and sends messages such as Hit and SetInvulnerable straight to objects. Each
 * out-of-process test cuts the output at a marker command: element 0 is what came before the first
 * marker, and each later element is one capture, in command order. The in-process class shares the
 * engine collection, so its tests run one at a time against the same engine state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>The enemies, their guns and health, and the player's health, through the host (a player's run).</summary>
    public class EnemyTests
    {
        /// <summary>
        /// Clicks through the briefing and cuts the output at every occurrence of split. Element i
        /// (i ≥ 1) holds everything printed after the i-th marker, including any other kind of
        /// listing printed before the next marker.
        /// </summary>
        static string[] Run(string scene, string split, params string[] commands) => HostRun.RunLevel(scene, commands).Split(split);

        /// <summary>
        /// The text is escaped so that brackets and parentheses, as in "[EnemyBullet]" or
        /// "(Clone)", match literally. Matches do not overlap.
        /// </summary>
        static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

        [Fact]
        public void TheTankDrivesToItsWaypointAndStopsTheTurretAndTheMissileEnemyTurnToThePlayerInRange()
        {
            // Four listings: o[1] at the level start, o[2] after 6 s, o[3] after 2 s more, and
            // o[4] after the player walks forward for 0.3 s and waits 0.5 s.
            string[] o = Run("SS Barracks-2", "> objects", "objects", "wait 6", "objects", "wait 2", "objects",
                "hold W", "wait 0.3", "release W", "wait 0.5", "objects");
            // At the start the tank is still on its way, with z between 33 and 37.9.
            Assert.InRange(HostRun.Obj(o[1], "Tank").Z, 33f, 37.9f);
            var (x, z, _, _) = HostRun.Obj(o[2], "Tank");
            // After 6 s it is within 1.2 units of (16, 30) on both axes.
            Assert.True(Math.Abs(x - 16) < 1.2f && Math.Abs(z - 30) < 1.2f);
            // The same z two seconds later shows that it stopped there.
            Assert.Equal(z, HostRun.Obj(o[3], "Tank").Z);
            // Before the player comes forward, both guns still face 0 degrees.
            Assert.Equal(0f, HostRun.Obj(o[3], "Turret Gun").Facing);
            Assert.Equal(0f, HostRun.Obj(o[3], "Enemy Homing Missile").Facing);
            // After the step forward, each gun has turned toward the player from its own position,
            // so their headings differ.
            Assert.InRange(HostRun.Obj(o[4], "Turret Gun").Facing, 250f, 300f);
            Assert.InRange(HostRun.Obj(o[4], "Enemy Homing Missile").Facing, 100f, 140f);
        }

        [Fact]
        public void TurretShellsAndAHomingMissileFlyAtThePlayerInRangeAndHurtIt()
        {
            // o[1] follows the opening 6 s, o[2] follows the player's step into range, and o[3]
            // comes 3 s after that.
            string[] o = Run("SS Barracks-2", "> objects", "wait 6", "objects", "hold W", "wait 0.3", "release W",
                "wait 0.5", "objects", "wait 3", "objects");
            Assert.Equal(0, Count(o[1], "[EnemyBullet]"));
            // The two leading spaces keep names that merely end in "Turret Shell(Clone)", such as
            // the pop-up turret's shell, out of the count.
            Assert.Equal(3, Count(o[2], "  Turret Shell(Clone) [EnemyBullet]"));
            Assert.Contains("Enemy Missile(Clone) [EnemyBullet]", o[2]);
            // By then the shells and missile have cost the player at least 20 hit points.
            Assert.InRange(int.Parse(HostRun.Obj(o[3], "Player").Hp), 0, 80);
        }

        [Fact]
        public void ASpawnerPutsItsEnemiesInWhenThePlayerComesNearTheyComeAtItFiringAndTheDropFromTheSkyEnds()
        {
            // The player comes within 12 units of spawner 6 at (14, 30), then steps back.
            string[] o = Run("SS Barracks-1", "> objects", "wait 6", "objects", "hold W", "wait 0.45", "release W",
                "hold D", "frames 4", "release D", "hold S", "frames 5", "release S", "wait 7", "objects");
            // Before the approach, no spawned clones are listed.
            Assert.Equal(0, Count(o[1], "Basic Enemy(Clone)"));
            Assert.Equal(3, Count(o[2], "Basic Enemy(Clone)"));
            // Obj reads the last listed clone. It has already moved west of x 13, past the spawner
            // at x 14, toward the player.
            Assert.True(HostRun.Obj(o[2], "Basic Enemy(Clone)").X < 13f);
            // Their fire has cost the player at least 10 hit points.
            Assert.InRange(int.Parse(HostRun.Obj(o[2], "Player").Hp), 0, 90);
            // Bonus runs without the briefing clicks that RunLevel adds. bonus[1] is the listing
            // after 4 s and bonus[2] the one 10 s later.
            string[] bonus = HostRun.Run("Bonus", HostRun.NewDocuments(), "wait 4", "objects", "wait 10", "objects").Split("> objects");
            Assert.Contains("Enemy Drop", bonus[1]);
            Assert.Equal(1, Count(bonus[1], "Basic Enemy(Clone)"));
            // By 14 s the drop object is gone and three or four enemies are present.
            Assert.DoesNotContain("Enemy Drop", bonus[2]);
            Assert.InRange(Count(bonus[2], "Basic Enemy(Clone)"), 3, 4);
        }

        [Fact]
        public void HitsShrinkTheHealthBarAHealthPackHealsAndTheBomberKillsThePlayerIntoTheLoseDialog()
        {
            // s[1] follows the first F12 and s[2] follows the second. s[3] comes ten frames later
            // and, because the split is only on screen, also holds the two object listings printed
            // after it. s[4] is the final screen, 3 s later.
            string[] s = Run("SS Barracks-1", "> screen", "wait 6", "key F12", "wait 0.5", "screen",
                "key F12", "frames 10", "screen", "frames 10", "screen",
                "hold D", "wait 0.12", "release D", "hold W", "wait 0.09", "release W", "wait 0.5", "objects",
                "hold W", "release W", "hold A", "wait 0.27", "release A", "wait 0.2", "objects", "wait 3", "screen");
            // At full health the bar is drawn fully opaque at width 35.20, with a half-transparent
            // blue glow.
            Assert.Contains("texture \"healthbar alpha 1.00\" (x:480.00, y:699.00, width:35.20", s[1]);
            Assert.Contains("texture \"healthglowblue alpha 0.50\"", s[1]);
            // Joining s[2] and s[3] accepts the danger texture in either of the two captures.
            Assert.Contains("\"danger alpha", s[2] + s[3]);
            // Cutting s[3] again yields o[1], taken after the walk right and then up, and o[2],
            // taken after the walk left.
            string[] o = s[3].Split("> objects");
            // Hit points of 35, together with the health pack missing from the listing, are how
            // the test sees that the pack was picked up.
            Assert.Equal("35", HostRun.Obj(o[1], "Player").Hp);
            Assert.DoesNotContain("Health Pack", o[1]);
            // The walk left reaches the bomber. The player is at 0, the bomber is gone and an
            // explosion clone is present.
            Assert.Equal("0", HostRun.Obj(o[2], "Player").Hp);
            Assert.DoesNotContain("Suicide_Bomber", o[2]);
            Assert.Contains("Explosion(Clone)", o[2]);
            Assert.Contains("Game over! You died.", s[4]);
        }

        [Fact]
        public void AnArrowAtTheScreensEdgePointsToEnemiesOutOfView()
        {
            // s[1] is taken after the opening 6 s wait, and s[2] after walking forward for 0.45 s.
            string[] s = Run("SS Barracks-1", "> screen", "wait 6", "screen", "hold W", "wait 0.45", "release W", "wait 0.2", "screen");
            Assert.DoesNotContain("\"indicator", s[1]);
            // Exactly two half-transparent arrows appear once enemies are out of view.
            Assert.Equal(2, Count(s[2], "texture \"indicator alpha 0.50\" (x:"));
            Assert.Contains("y:744.00", s[2]);
        }
    }

    /// <summary>The rules the enemies and the player's health rest on, in this process, on the host's level scenes.</summary>
    [Collection("engine")]
    public class EnemyRuleTests
    {
        /// <summary>
        /// Runs 0.1 s of frames after the start, so the level's objects have updated before the
        /// test acts on them.
        /// </summary>
        static GameObject Level(string scene)
        {
            GameObject player = HostRun.StartLevel(scene);
            HostRun.Frames(0.1f);
            return player;
        }

        /// <summary>
        /// This is the raw score, not the time-scaled level score that GameManagerTests checks.
        /// </summary>
        static int Score(GameObject player) => player.GetComponent<Character_Controls>().GetRawScore();

        /// <summary>Kills the enemy with one hit of its hit points; the score it brings.</summary>
        static int Kill(GameObject player, string name, int hp)
        {
            int before = Score(player);
            // A single Hit of exactly the remaining hit points is enough to kill.
            GameObject.Find(name).SendMessage("Hit", hp);
            // A full second of frames lets the death and its score land before the score is read
            // again.
            HostRun.Frames(1);
            return Score(player) - before;
        }

        [Fact]
        public void AHitLowersHealthAndFlashesAndADeathScoresOnceByTheEnemysName()
        {
            GameObject player = Level("SS Barracks-1");
            GameObject enemy = GameObject.Find("Basic Enemy");
            // 40 of 100 hit points. The flash material is in place right after the Hit call,
            // before any frame runs.
            enemy.SendMessage("Hit", 40);
            Assert.Equal("Flash White", enemy.renderer.material.name);
            HostRun.Frames(0.2f);
            // After 0.2 s the hit points read 60 and the flash has reverted.
            Assert.Equal(60f, enemy.GetComponent<EnemyHealth>().GetHP());
            Assert.NotEqual("Flash White", enemy.renderer.material.name);
            // The remaining 60 kills it. Scores go by name: 100 for the basic enemy, 150 for the
            // bomber, 200 for the homing missile enemy and 300 for the tank.
            Assert.Equal(100, Kill(player, "Basic Enemy", 60));
            // A destroyed Unity object compares as false, so this asserts that the enemy is gone.
            Assert.False(enemy);
            Assert.Equal(150, Kill(player, "Suicide_Bomber", 50));

            // Reloading replaces the scene's objects, so the player is fetched again.
            player = Level("SS Barracks-2");
            GameObject tank = GameObject.Find("Tank");
            Assert.Equal(200, Kill(player, "Enemy Homing Missile", 150));
            // After that kill, exactly two bomber clones tagged Enemy are present.
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(g => g.name == "Suicide_Bomber(Clone)"));
            // A killed tank scores 300 and leaves the level, so a clear-all zone no longer counts it.
            Assert.Equal(300, Kill(player, "Tank", 300));
            Assert.False(tank);
        }

        [Fact]
        public void GunsFireOnlyInRangeAndOnScreenAReflectedMissileHomesOnAnEnemyAndTheRaisedPopUpTurretFiresSinksAndDies()
        {
            GameObject player = Level("SS Barracks-2");
            // Invulnerability keeps the 7 s of frames and the gun tests from ending the run.
            player.SendMessage("SetInvulnerable", true);
            HostRun.Frames(7);
            // Picks the first Basic Enemy whose gun component is enabled.
            GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").First(e => e.name == "Basic Enemy" && e.GetComponent<Enemy_Gun>().enabled);
            // The bullets fired over 2.6 s (a volley and its delay), once the camera has followed the player there.
            int Shots(Vector3 offset)
            {
                player.transform.position = enemy.transform.position + offset;
                HostRun.Frames(1);
                // DestroyImmediate clears earlier bullets before the counting window starts, so
                // only new shots are counted.
                foreach (GameObject b in GameObject.FindGameObjectsWithTag("EnemyBullet")) UnityEngine.Object.DestroyImmediate(b);
                HostRun.Frames(2.6f);
                return GameObject.FindGameObjectsWithTag("EnemyBullet").Count(b => b.name == "Enemy Bullet(Clone)");
            }
            // At 10.5 units the enemy is out of range and fires nothing.
            Assert.Equal(0, Shots(new Vector3(-10.5f, 0, 0)));
            // In range with the camera turned away (its follow off, moved 40 units aside), then back.
            FollowPlayer follow = Camera.main.GetComponent<FollowPlayer>();
            follow.enabled = false;
            follow.transform.position += new Vector3(40, 0, 0);
            // At 9 units it is in range, but the camera is 40 units aside, so the enemy is off
            // screen and does not fire.
            Assert.Equal(0, Shots(new Vector3(-9, 0, 0)));
            follow.enabled = true;
            // With follow back on, the camera returns and the same spot draws fire.
            Assert.True(Shots(new Vector3(-9, 0, 0)) > 0);

            player = Level("SS Barracks-2");
            GameObject sentry = GameObject.Find("Basic Enemy");
            // Spawns the missile enemy's bullet at (6, 1, 6), tagged as a player's bullet.
            var missile = (GameObject)UnityEngine.Object.Instantiate(GameObject.Find("Enemy Homing Missile").GetComponent<Enemy_Gun>().m_bullet, new Vector3(6, 1, 6), Quaternion.identity);
            missile.tag = "PlayerBullet";
            HostRun.Frames(3);
            // Within 3 s it has homed onto the sentry and been destroyed, costing the sentry 20
            // hit points (100 → 80).
            Assert.False(missile);
            Assert.Equal(80f, sentry.GetComponent<EnemyHealth>().GetHP());

            // The level has raised the pop-up turret; it fires at the player within 12 units.
            GameObject turret = GameObject.Find("Pop-up Turret");
            // Raised, the turret sits close to y 1.
            Assert.InRange(turret.transform.position.y, 0.9f, 1.01f);
            player.transform.position = new Vector3(-12, 1, 2);
            HostRun.Frames(3);
            Assert.Contains(GameObject.FindGameObjectsWithTag("EnemyBullet"), b => b.name == "Pop-up Turret Shell(Clone)");
            // Lowered, it sinks to about y −1 within one frame.
            turret.SendMessage("SetPopUp", false);
            HostRun.Frames(1);
            Assert.InRange(turret.transform.position.y, -1.01f, -0.9f);
            // 100 hit points kill it while it is sunk.
            turret.SendMessage("Hit", 100);
            HostRun.Frames(1);
            Assert.False(turret);
        }

        [Fact]
        public void TheInvulnerablePlayerTakesNoDamageAHitFlashesRedAndTheLossComesOnce()
        {
            GameObject player = Level("SS Barracks-1");
            PlayerHP hp = player.GetComponent<PlayerHP>();
            int losses = 0;
            // Counts broadcasts of the loss event, so the test can check that the loss is raised
            // only once.
            Callback lost = () => losses++;
            Messenger.AddListener("game state level lost", lost);
            player.SendMessage("SetInvulnerable", true);
            player.SendMessage("Hit", 30);
            HostRun.Frames(0.1f);
            // Invulnerable, a hit of 30 leaves the player at 100, and the HUD draws God Mode.
            Assert.Equal(100, hp.GetCurrentHp());
            Assert.Contains(GUI.LastDrawn, d => d.Text == "God Mode");
            player.SendMessage("SetInvulnerable", false);
            player.SendMessage("Hit", 30);
            // The red tint is set by the Hit call itself and is back to white by 0.2 s.
            Assert.Equal(Color.red, player.renderer.material.color);
            HostRun.Frames(0.2f);
            Assert.Equal(Color.white, player.renderer.material.color);
            // 30 + 70 takes the player from 100 to 0. The extra hit of 10 neither drops the value
            // below 0 nor raises the loss a second time.
            player.SendMessage("Hit", 70);
            player.SendMessage("Hit", 10);
            // The listener is removed before the asserts, so a failing assert does not leave it
            // registered for later tests.
            Messenger.RemoveListener("game state level lost", lost);
            Assert.Equal(0, hp.GetCurrentHp());
            Assert.Equal(1, losses);
        }
    }
}
