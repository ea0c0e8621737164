// The levels of ProfileManager.levelNames, built as their scene files would hold them: the
// ground, the player, the main camera with its follow, opening and event moves, the HUD manager,
// the timer, the level's event and the exit, with the inspector values the scripts need.
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    public static class Levels
    {
        /// <summary>An object with a box collider of that size (its scale stays 1).</summary>
        public static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool trigger = false)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = position;
            Collider box = go.AddComponent<Collider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>A prefab with a box collider of that size (a trigger when asked), a body flying without gravity when asked, and a renderer.</summary>
        public static GameObject Template(string name, string tag, Vector3 size, bool trigger = false, bool body = true)
        {
            GameObject go = Engine.NewPrefab(name);
            go.tag = tag;
            Collider box = go.AddComponent<Collider>();
            box.size = size;
            box.isTrigger = trigger;
            if (body) go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<Renderer>();
            return go;
        }

        /// <summary>A blank effect prefab: a renderer and a particle system.</summary>
        public static GameObject Effect(string name)
        {
            GameObject go = Engine.NewPrefab(name);
            go.AddComponent<Renderer>();
            go.AddComponent<ParticleSystem>();
            return go;
        }

        public static void Build(string name)
        {
            GUISkin skin = Resources.Load("customSpaceDSkin") as GUISkin;
            Box("Ground", "Terrain", new Vector3(0, -0.5f, 40), new Vector3(60, 1, 140));

            GameObject player = Box("Player", "Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
            player.AddComponent<Rigidbody>().useGravity = false;
            player.AddComponent<Renderer>();
            player.AddComponent<Character_Controls>();
            PlayerHP hp = player.AddComponent<PlayerHP>();
            hp.maxHp = 100;
            hp.materials = new[] { Color.white, Color.red, Color.green };
            player.AddComponent<Danger>().danger = new Texture2D(1024, 768) { name = "danger" };

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 16.7f, -13.2f);
            camera.transform.LookAt(new Vector3(0, 0.5f, 0));
            camera.AddComponent<Camera>();
            FollowPlayer follow = camera.AddComponent<FollowPlayer>();
            follow.isAnimated = true;
            // The camera looks along +z from behind the player, its right along +x (as
            // Character_Controls expects), and keeps up with the player.
            follow.cameraSpeed = 50f;
            follow.angle = Mathf.PI;
            camera.AddComponent<CinematicMovement>().startOffset = new Vector3(0, 35, -30);
            camera.AddComponent<EventCamera>();

            // The scene holds CharacterMovement switched off: it steps the player by its speed
            // every frame, while Character_Controls moves it by time.
            CharacterMovement movement = player.AddComponent<CharacterMovement>();
            movement.Player = player;
            movement.Cam = camera;
            movement.enabled = false;

            new GameObject("HUDManager").AddComponent<HUDManager>().guiSkin = skin;
            new GameObject("Timer") { tag = "Timer" }.AddComponent<SCPT_Timer>();

            // The boss level has its own event (BossLevel) and ends with its escape ship, not an exit.
            if (name != "SS Barracks-Boss")
            {
                var levelEvent = new GameObject("EventTrigger") { tag = "Event" };
                levelEvent.transform.position = new Vector3(25, 0.5f, 20);
                levelEvent.transform.localScale = new Vector3(4, 1, 4);
                levelEvent.AddComponent<surviveEvent>().eventTriggerRange = 4f;
                levelEvent.AddComponent<ClearAll>();

                Box("Exit", "Untagged", new Vector3(0, 1, 40), new Vector3(6, 2, 2), trigger: true).AddComponent<ExitLevel>();
            }

            Weapons.Equip(player, camera);
            Enemies.Populate(name, player);
            LevelParts.Build(name, player);
            if (name == "SS Barracks-Boss") BossArena.Build(player);
        }
    }
}
