// The events and moving parts of each level, where the scene files would have them, with the
// inspector values the scripts need: in every level the ground's tint, the player's shadow, the
// turning point and the exit's orbiting particles and light; in "SS Barracks-1" the tutorial and
// the moving pieces; in "SS Barracks-2" the door, the wall, the glass, the barrel and the
// clear-all event; in "Bonus" the survive event and its spawners.
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class LevelParts
    {
        /// <summary>An empty object (a marker, a holder) at that place, a child of parent when one is given.</summary>
        static GameObject Empty(string name, Vector3 position, GameObject parent = null)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            if (parent != null) go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>A prefab that lives a while, with a particle system (effects, shards).</summary>
        static GameObject Effect(string name, float lifetime)
        {
            GameObject effect = Levels.Effect(name);
            effect.AddComponent<TimedLife>().lifetime = lifetime;
            return effect;
        }

        /// <summary>A named path of two points, as iTweenPath holds it in the scene.</summary>
        static void Path(string name, Vector3 from, Vector3 to)
        {
            iTweenPath path = Empty(name + " Path", from).AddComponent<iTweenPath>();
            path.pathName = name;
            path.nodes.AddRange(new[] { from, to });
        }

        /// <summary>An Event object: FollowPlayer, GameManager and starfiled read both scripts on it.</summary>
        static GameObject Event(string name, Vector3 position, Vector3 scale, float surviveRange, float surviveTime, bool survives)
        {
            GameObject go = Empty(name, position);
            go.tag = "Event";
            go.transform.localScale = scale;
            surviveEvent survive = go.AddComponent<surviveEvent>();
            survive.eventTriggerRange = surviveRange;
            survive.surviveTime = surviveTime;
            survive.isWinningEvent = survives;
            ClearAll clear = go.AddComponent<ClearAll>();
            clear.isWinningEvent = !survives;
            clear.m_zoomValue = 1.2f;
            return go;
        }

        /// <summary>A tile at `from`, with markers at `from` and `to` for the script that moves it between them.</summary>
        static GameObject Tile(string name, Vector3 from, Vector3 to, out Transform origin, out Transform destination)
        {
            GameObject tile = Empty(name, from);
            origin = Empty(name + " Origin", from).transform;
            destination = Empty(name + " Destination", to).transform;
            return tile;
        }

        public static void Build(string level, GameObject player)
        {
            GameObject ground = GameObject.Find("Ground");
            ground.AddComponent<Renderer>();
            ground.AddComponent<Ground>();
            Empty("Player Shadow", player.transform.position - new Vector3(0, 0.99f, 0)).AddComponent<FollowPlayerShadow>().whoToTrack = player;

            GameObject turn = Empty("TurningPoint", new Vector3(0, 0, 40));
            turn.tag = "TurningPoint";
            turn.transform.localScale = new Vector3(60, 1, 140);
            turn.AddComponent<TurningPoint>();
            turn.AddComponent<NewBehaviourScript>();

            GameObject exit = GameObject.Find("Exit");
            if (exit != null) Teleporter(exit);

            if (level == "SS Barracks-Boss") return;
            Empty("Starfield", Vector3.zero).AddComponent<starfiled>();
            if (level == "SS Barracks-1") Barracks1(player);
            else if (level == "SS Barracks-2") Barracks2();
            else if (level == "Bonus") Bonus();
        }

        /// <summary>The exit is the teleporter: three particles orbit it under a light of changing colour.</summary>
        static void Teleporter(GameObject exit)
        {
            Vector3[] orbits = { new Vector3(1.5f, 1.5f, 0), new Vector3(0, 2, 0), new Vector3(-1.5f, 1.5f, 0) };
            for (int i = 0; i < 3; i++)
            {
                GameObject particle = Empty("Particle " + (i + 1), exit.transform.position + orbits[i], exit);
                particle.AddComponent<ParticleSystem>();
                particle.AddComponent<Orbit>();
                particle.AddComponent<ChangeParticleColorsOverTime>();
            }
            GameObject light = Empty("Exit Light", exit.transform.position + new Vector3(0, 3, 0), exit);
            light.AddComponent<Light>();
            light.AddComponent<ChangeColor>();
        }

        static void Barracks1(GameObject player)
        {
            // The tutorial: a message on the way in (a trigger tagged Probe, which shots pass
            // through), then a zone whose bridge blocks move away
            // while its enemies stand and come back once they are cleared.
            MessagePopup popup = Levels.Box("Tutorial Message", "Probe", new Vector3(0, 1, 4), new Vector3(30, 2, 1), trigger: true).AddComponent<MessagePopup>();
            popup.guiSkin = Resources.Load("customSpaceDSkin") as GUISkin;
            popup.messageText = "The bridge is out! Clear the enemies ahead to bring it back.";
            GameObject zone = Empty("Tutorial Event", new Vector3(0, 0.5f, 10));
            zone.transform.localScale = new Vector3(16, 1, 8);
            zone.AddComponent<mg1s>();
            MGTutEvent tutorial = zone.AddComponent<MGTutEvent>();
            tutorial.bridges = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                float side = i == 0 ? -1 : 1;
                GameObject block = Tile("Bridge Block " + (i + 1), new Vector3(2 * side, -0.4f, 18), new Vector3(8 * side, -0.4f, 18), out Transform origin, out Transform away);
                moveBlock move = block.AddComponent<moveBlock>();
                move.origin = origin;
                move.dest = away;
                move.speed = 0.1f;
                tutorial.bridges[i] = block;
            }

            // Moving pieces beside the way: a bridge and a block going back and forth, a crate
            // held in the air, and a sign turned toward the start.
            bridgeMove bridge = Tile("Moving Bridge", new Vector3(-20, -0.4f, 26), new Vector3(-20, -0.4f, 34), out Transform b0, out Transform b1).AddComponent<bridgeMove>();
            bridge.origin = b0;
            bridge.destination = b1;
            bridge.speed = 0.1f;
            movingBlkTest shuttle = Tile("Moving Block", new Vector3(20, 0.5f, 26), new Vector3(20, 0.5f, 34), out Transform s0, out Transform s1).AddComponent<movingBlkTest>();
            shuttle.origin = s0;
            shuttle.dest = s1;
            shuttle.speed = 0.05f;
            GameObject crate = Levels.Box("Hover Crate", "Untagged", new Vector3(-20, 2, 10), new Vector3(1, 1, 1));
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<lockMovement>();
            Empty("Sign", new Vector3(-6, 1, 2)).AddComponent<test>().lookAtPoint = player.transform.position;

            // Two drones that move by the axes as the player does, each with a camera following it,
            // and the detonator set off where the player clicks.
            GameObject hover = Empty("Hover Drone", new Vector3(-4, 1, -4));
            hover.AddComponent<Renderer>();
            hover.AddComponent<PlayerMovement>().speed = 10;
            GameObject walker = Empty("Walker Drone", new Vector3(4, 1, -4));
            walker.AddComponent<Renderer>();
            Player walk = walker.AddComponent<Player>();
            walk.movementSpeed = 10;
            walk.runningSpeed = 5;
            GameObject dungeon = Empty("Drone Camera", new Vector3(-4, 9, -10));
            dungeon.AddComponent<Camera>();
            dungeon.AddComponent<DungeonCamera>().target = hover;
            GameObject aim = Empty("Aim Camera", new Vector3(4, 9, -10));
            aim.AddComponent<Camera>();
            aim.AddComponent<MouseAimCamera>().target = walker;
            GameObject detonator = Engine.NewPrefab("Detonator");
            detonator.AddComponent<Detonator>();
            Empty("Detonator Launcher", Vector3.zero).AddComponent<ClickToDetonate>().currentDetonator = detonator;
        }

        static void Barracks2()
        {
            // Spawner 1 opens the door; breaking the glass turns it off again (the door closes)
            // and lets out what the glass held. The barrel beside them can break the glass.
            Enemies.Spawner(1, Enemies.BasicEnemy(), new Vector3(-14, 1, 16), 8, 2, 2);
            GameObject door = Levels.Box("Door", "Untagged", new Vector3(-14, 1, 20), new Vector3(4, 2, 0.5f));
            door.AddComponent<OpenDoor>().triggerID = 1;
            Path("openDoor", door.transform.position, door.transform.position + new Vector3(0, 3.5f, 0));

            GameObject glass = Levels.Box("Glass", "Destructible Environment", new Vector3(-20, 1, 16), new Vector3(2, 2, 0.2f));
            glass.AddComponent<Rigidbody>().isKinematic = true;
            // Not a multiple of the weapons' damage (5, 40, 50), so the last hit leaves it below 0.
            glass.AddComponent<BasicHealth>().hp = 21;
            GlassDestory destroy = glass.AddComponent<GlassDestory>();
            destroy.target = Engine.NewPrefab("Target");
            destroy.particles = Effect("Glass Shards", 2);

            GameObject barrel = Levels.Box("Barrel", "Destructible Environment", new Vector3(-18, 1, 12), new Vector3(1, 2, 1));
            barrel.AddComponent<ParticleSystem>();
            BasicHealth barrelHealth = barrel.AddComponent<BasicHealth>();
            barrelHealth.hp = 10;
            barrelHealth.destroyObject = false;
            Explode explode = barrel.AddComponent<Explode>();
            explode.explodeSound = new AudioClip { name = "explosion" };
            explode.explosionEffect = Effect("Barrel Explosion", 2);
            explode.explosionRadius = 8;
            explode.damageToOthers = 60;
            // A loose crate the blast throws, and one bolted down.
            GameObject crate = Levels.Box("Crate", "Untagged", new Vector3(-15, 0.5f, 12), new Vector3(1, 1, 1));
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<BasicHealth>().hp = 50;
            GameObject bolted = Levels.Box("Bolted Crate", "Untagged", new Vector3(-21, 0.5f, 12), new Vector3(1, 1, 1));
            bolted.AddComponent<Rigidbody>();
            bolted.AddComponent<lockMovement>();

            // Spawner 2 raises the wall; WallUp turns it off 10 s after no enemy is near, and
            // the wall goes down again.
            Enemies.Spawner(2, Enemies.BasicEnemy(), new Vector3(16, 1, 16), 8, 1, 2);
            GameObject wall = Levels.Box("Wall", "Untagged", new Vector3(16, -2, 20), new Vector3(6, 3, 0.5f));
            WallUp up = wall.AddComponent<WallUp>();
            up.triggerID = 2;
            up.pathname = "wallUp";
            Path("wallUp", wall.transform.position, wall.transform.position + new Vector3(0, 3.5f, 0));

            // The clear-all event before the exit, with the spawner of its enemies.
            Event("EventTrigger4_level2", new Vector3(0, 0.5f, 30), new Vector3(12, 1, 6), 0, 5, false);
            Enemies.Spawner(3, Enemies.BasicEnemy(), new Vector3(0, 1, 35), 10, 2, 0.5f);
        }

        static void Bonus()
        {
            // Survive the waves of the two spawners to win: two armed enemies each, 2 s apart.
            Event("Survive Event", new Vector3(0, 0.5f, 15), new Vector3(1, 1, 1), 5, 20, true);
            Enemies.Spawner(4, Enemies.BasicEnemy(), new Vector3(-10, 1, 24), 20, 2, 2);
            Enemies.Spawner(5, Enemies.BasicEnemy(), new Vector3(10, 1, 24), 20, 2, 2);
        }
    }
}
