/*
 * Exercises level events and moving parts in two ways. LevelPartsTests drives the host process
 * with scripted input and reads printed screens and object listings, cut at each screen command.
 * LevelPartsRulesTests loads scenes in this process, moves the player, sets input directly and
 * steps frames one at a time. The in-process class keeps the current player in a static field set
 * by Load, so each test loads a scene before touching it. Its Beam and PressM helpers hold an
 * input for a span of frames and always release it afterward.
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
    /// <summary>The levels' events and moving parts as a player meets them, through the host.</summary>
    public class LevelPartsTests
    {
        // The briefing clicked through, then the camera's opening move.
        static string[] Level(string scene, params string[] commands) =>
            HostRun.RunLevel(scene, new[] { "wait 6" }.Concat(commands).ToArray()).Split("> screen");

        [Fact]
        public void BonusBriefsItsSpawnersBringEnemiesAndAPlayerWhoFightsSurvivesItsEvent()
        {
            // The player beams the dropped enemies as they come to its start point, walks up into the
            // event, turns the reflector on (Q) and beams and throws grenades (E) at the spawners' enemies,
            // left (337 268) and right (690 266).
            string[] screens = HostRun.Screens("Bonus", HostRun.NewDocuments(), "wait 1", "screen", "click 500 400", "click 500 400", "wait 20",
                "mouse 512 337", "hold Mouse0", "wait 10", "release Mouse0", "hold W", "frames 14", "release W", "key Q",
                "mouse 337 268", "hold Mouse0", "wait 2.5", "mouse 690 266", "wait 2.5", "screen", "objects",
                "mouse 337 268", "key E", "wait 2.5", "mouse 690 266", "key E", "wait 2.5", "release Mouse0", "objects", "wait 12", "screen");
            // screens[1] is taken before the briefing clicks.
            Assert.Contains("Bonus Level.", screens[1]);
            // screens[2] is taken during the event. It also holds the first objects listing, since
            // the split is only on screen.
            Assert.Contains("SURVIVE EVENT!", screens[2]);
            Assert.Contains("Survive for 20 seconds", screens[2]);
            Assert.Contains("Basic Enemy(Clone) [Enemy]", screens[2]);
            // The starfield follows the camera while the event runs.
            Assert.Equal(HostRun.Obj(screens[2], "Main Camera").X - 16, HostRun.Obj(screens[2], "Starfield").X, 1);
            // The player is hurt but alive.
            Assert.InRange(int.Parse(HostRun.Obj(screens[2], "Player").Hp), 1, 99);
            // No output, from any part of the run, names the lose scene.
            Assert.DoesNotContain("LoseLevel", string.Concat(screens));
            // screens[3], taken after the event's 20 s, shows the win dialog's buttons.
            Assert.Contains("\"View score board!\"", screens[3]);
            Assert.Contains("\"View credits!\"", screens[3]);
        }

        [Fact]
        public void ClearAllWinsOnlyOnceTheEnemiesInItAreGone()
        {
            // The reflector (Q) sends the fire of the zone's spawned enemies back while the player waits in it.
            string[] screens = Level("SS Barracks-2", "key Q", "hold W", "wait 0.6", "release W", "wait 5", "screen", "key M", "frames 2", "screen");
            // After 5 s in the zone the level is still incomplete. The dialog appears within two
            // frames of the M key.
            Assert.DoesNotContain("Level Complete!", screens[1]);
            Assert.Contains("\"Level Complete!\"", screens[2]);
        }

        [Fact]
        public void TutorialShowsItsMessageAndMovesTheBridgeAwayUntilItsEnemiesAreCleared()
        {
            // screens[1] holds the message and both objects listings, since no later screen
            // command cuts it.
            string[] screens = Level("SS Barracks-1", "hold W", "wait 0.2", "release W", "wait 1", "screen", "wait 3", "objects", "key M", "wait 2", "objects");
            Assert.Contains("The bridge is out!", screens[1]);
            string[] parts = screens[1].Split("> objects");
            // Before M the blocks sit apart at x −8 and 8. After M and 2 s, block 1 has moved in
            // to −2.
            Assert.Equal(-8f, HostRun.Obj(parts[1], "Bridge Block 1").X);
            Assert.Equal(8f, HostRun.Obj(parts[1], "Bridge Block 2").X);
            Assert.Equal(-2f, HostRun.Obj(parts[2], "Bridge Block 1").X);
        }
    }

    /// <summary>The levels' parts and the events' rules, in this process, on the host's level scenes.</summary>
    [Collection("engine")]
    public class LevelPartsRulesTests
    {
        /// <summary>
        /// The player of the last Load, shared by the tests in this class, which run one at a time
        /// in the engine collection.
        /// </summary>
        static GameObject player;

        static void Load(string scene)
        {
            player = HostRun.StartLevel(scene);
        }

        /// <summary>
        /// Steps an exact number of frames, unlike HostRun.Frames, which converts seconds.
        /// </summary>
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        static Vector3 At(string name) => GameObject.Find(name).transform.position;

        /// <summary>Fires the player's beam at the object for that many frames, the pointer on it.</summary>
        static void Beam(string name, int frames)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(At(name));
            // WorldToScreenPoint counts y from the bottom, so it is flipped for SetMousePosition,
            // which takes y from the top.
            Input.SetMousePosition(at.x, Screen.height - at.y);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(frames);
            Input.SetKey(KeyCode.Mouse0, false);
        }

        static void PressM()
        {
            // Held for a single frame, so the press is seen once.
            Input.SetKey(KeyCode.M, true);
            Frames(1);
            Input.SetKey(KeyCode.M, false);
        }

        [Fact]
        public void DoorOpensWithItsSpawnerAndTheBrokenGlassClosesItWallRisesThenFallsWhenNoEnemyIsNear()
        {
            Load("SS Barracks-2");
            player.SendMessage("SetInvulnerable", true);
            // Near the door's spawner. Invulnerability keeps the spawned enemies' fire from ending
            // the run.
            player.transform.position = new Vector3(-14, 1, 12);
            Frames(150);
            // After 150 frames with the spawner running, the door is open at y 4.5.
            Assert.Equal(4.5f, At("Door").y, 2);
            Beam("Glass", 60);
            Frames(150);
            // Breaking the glass closes the door to y 1 and stops the spawner, leaving a single
            // Target clone.
            Assert.Equal(1f, At("Door").y, 2);
            Assert.False(GameObject.Find("Spawner 1").GetComponent<Spawner>().IsActive());
            Assert.Equal(1, Engine.ActiveObjects.Count(g => g.name == "Target(Clone)"));
            Assert.Null(GameObject.Find("Glass"));

            player.transform.position = new Vector3(16, 1, 12);
            Frames(150);
            // Near the wall, with enemies about, the wall has risen to 1.5.
            Assert.Equal(1.5f, At("Wall").y, 2);
            PressM();
            // After M and 12 s of frames with no enemy near, the wall has fallen to −2.
            Frames(60 * 12);
            Assert.Equal(-2f, At("Wall").y, 2);
        }

        [Fact]
        public void BarrelBurnsThenExplodesHurtingThePlayerAndPushingAndHurtingWhatIsNear()
        {
            Load("SS Barracks-2");
            // The raised pop-up turret would fire at the player here and blur the blast's damage.
            UnityEngine.Object.DestroyImmediate(GameObject.Find("Pop-up Turret"));
            // 6 units south-west of the barrel, the glass out of the beam's cone.
            player.transform.position = new Vector3(-18 - 6 * Mathf.Sqrt(0.5f), 1, 12 - 6 * Mathf.Sqrt(0.5f));
            Vector3 crate = At("Crate"), bolted = At("Bolted Crate");
            GameObject barrel = GameObject.Find("Barrel");
            // Counts log lines equal to the explosion message. The before value excludes
            // explosions already in the shared log.
            int Explosions() => UnityEngine.Debug.History.Count(line => line == "barrel exploded");
            int before = Explosions();
            Frames(400);
            Beam("Barrel", 30);
            Assert.True(barrel.GetComponent<ParticleSystem>().isPlaying);
            // The beam sets the barrel burning, but it has not exploded yet.
            Assert.Equal(before, Explosions());
            Frames(200);
            // It explodes once within the next 200 frames and is replaced by its explosion clone.
            Assert.Equal(before + 1, Explosions());
            Assert.Null(GameObject.Find("Barrel"));
            Assert.NotNull(GameObject.Find("Barrel Explosion(Clone)"));
            // The damage falls off from the barrel: 60 x (1 - 6/8) to the player, 60 x (1 - 3/8) to the crate.
            Assert.Equal(85, player.GetComponent<PlayerHP>().GetCurrentHp());
            // The loose crate is pushed more than 0.1 east, while the bolted crate stays exactly
            // in place.
            Assert.True(At("Crate").x > crate.x + 0.1f);
            Assert.Equal(13, GameObject.Find("Crate").GetComponent<BasicHealth>().hp);
            Assert.Equal(bolted, At("Bolted Crate"));
            Assert.False(GameObject.Find("Spawner 1").GetComponent<Spawner>().IsActive());
        }

        [Fact]
        public void SurviveEventStartsStrictlyInsideItsRangeAndWinsOnceAfterItsTime()
        {
            Load("Bonus");
            surviveEvent survive = GameObject.Find("Survive Event").GetComponent<surviveEvent>();
            player.transform.position = new Vector3(3, 1, 11);
            Frames(1);
            // At z 11 exactly the event stays untriggered, because the range check is strict.
            Assert.Equal(0, survive.isTriggered());
            // 0.01 further in is inside the range.
            player.transform.position = new Vector3(3, 1, 11.01f);
            int wins = 0;
            Callback won = () => wins++;
            Messenger.AddListener("game state level won", won);
            Frames(1194);
            // After 1194 frames the event is triggered (state 1), no win has come yet, and enemies
            // are present.
            Assert.Equal((1, 0), (survive.isTriggered(), wins));
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
            Frames(120);
            Messenger.RemoveListener("game state level won", won);
            // After 120 more frames the event is in state 2, there is exactly one win, and no
            // Enemy-tagged objects remain.
            Assert.Equal((2, 1), (survive.isTriggered(), wins));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        }

        [Fact]
        public void ThePlayerWalksAndTheCameraFollowsWithOneOfTheirComponentsMissing()
        {
            Load("SS Barracks-1");
            HostRun.Frames(6);
            // Without the controls component, moving the player still makes the camera follow.
            UnityEngine.Object.Destroy(player.GetComponent<Character_Controls>());
            float x = Camera.main.transform.position.x;
            player.transform.position = new Vector3(5, 1, 2);
            HostRun.Frames(1);
            Assert.True(Camera.main.transform.position.x > x + 1);

            Load("SS Barracks-1");
            HostRun.Frames(6);
            // After a fresh load without the follow component, W still walks the player forward.
            UnityEngine.Object.Destroy(Camera.main.GetComponent<FollowPlayer>());
            Input.SetKey(KeyCode.W, true);
            Frames(10);
            Input.SetKey(KeyCode.W, false);
            Assert.True(player.transform.position.z > 1);
        }

        [Fact]
        public void MovingPartsMoveAndTheLooksChange()
        {
            Load("SS Barracks-1");
            // Starting positions, the aim camera's distance to the walker, and the exit light's
            // color, all taken before any frame runs.
            Vector3 bridge = At("Moving Bridge"), block = At("Moving Block"), particle = At("Particle 1"), hover = At("Hover Drone"), dungeon = At("Drone Camera");
            float aim = Vector3.Distance(At("Aim Camera"), At("Walker Drone"));
            Color light = GameObject.Find("Exit Light").GetComponent<Light>().color;
            Input.SetKey(KeyCode.W, true);
            Frames(30);
            Input.SetKey(KeyCode.W, false);
            player.transform.position = new Vector3(3, 1, 5);
            Input.SetMousePosition(512, 500);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            // A one-frame click with the player at (3, 1, 5) and the pointer at (512, 500).
            Input.SetKey(KeyCode.Mouse0, false);
            Vector3 walker = At("Walker Drone");
            Frames(10);
            // Over the next 10 frames the walker drone stays exactly where it was.
            Assert.Equal(walker, At("Walker Drone"));

            Assert.NotEqual(bridge, At("Moving Bridge"));
            Assert.NotEqual(block, At("Moving Block"));
            Assert.Equal(2f, At("Hover Crate").y);
            Assert.NotEqual(particle, At("Particle 1"));
            // Particle 1 moves but keeps its distance to the exit, to 3 decimals.
            Assert.Equal(Vector3.Distance(particle, At("Exit")), Vector3.Distance(At("Particle 1"), At("Exit")), 3);
            Assert.NotEqual(light, GameObject.Find("Exit Light").GetComponent<Light>().color);
            Assert.Equal(Color.green, GameObject.Find("Ground").GetComponent<Renderer>().material.color);
            Assert.Equal(Color.blue, GameObject.Find("Hover Drone").GetComponent<Renderer>().material.color);
            Assert.Equal(108.4f, GameObject.Find("Sign").transform.eulerAngles.y, 1);
            // The shadow sits 0.99 directly below the player.
            Assert.Equal(At("Player") - new Vector3(0, 0.99f, 0), At("Player Shadow"));
            // The hover drone has moved 5 along z.
            Assert.Equal(hover.z + 5, At("Hover Drone").z, 1);
            Assert.True(At("Drone Camera").z > dungeon.z + 0.5f);
            Assert.True(At("Walker Drone").z > -4f);
            // The aim camera keeps its distance to the walker drone.
            Assert.Equal(aim, Vector3.Distance(At("Aim Camera"), At("Walker Drone")), 3);
            Assert.NotNull(GameObject.Find("Detonator(Clone)"));

            // Loads Menus in the same process. After 60 frames its camera's yaw lies between 10
            // and 40 degrees.
            Host.Program.Start("Menus");
            Frames(60);
            Assert.InRange(Camera.main.transform.eulerAngles.y, 10f, 40f);
        }
    }
}
