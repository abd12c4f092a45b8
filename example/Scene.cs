/*
 * Builds the game by hand in place of a loaded scene: a camera, an inactive player prefab wired to
 * its physics, animation and rope components, an obstacle spawner, the player list, a flash
 * message, music and the player manager, which gets the prefab, the camera control and the key
 * pool. Adding components here runs only OnEnable, and only on active objects; Start and the
 * per-step updates come later from Host.Run, in the order the components were added.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene. Prefabs are inactive; UIManager and MusicPlayer start before PlayerManager.
/// </summary>
public class Scene {
    public WorldManager world;
    public UIManager ui;
    public FlashText flash;
    public MusicPlayer music;
    public PlayerManager manager;

    public Scene() {
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();

        var player = Prefab("Player");
        var joint = player.AddComponent<SpringJoint2D>();
        player.AddComponent<LineRenderer>();
        var mesh = player.AddComponent<Renderer>();
        var animator = player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlayerControls>();
        player.AddComponent<PlayerConnection>().playerColorMesh = new[] { mesh };
        var playerAnimator = player.AddComponent<PlayerAnimator>();
        playerAnimator.rb = player.GetComponent<Rigidbody2D>();
        playerAnimator.animator = animator;
        playerAnimator.joint = joint;

        world = new GameObject("World").AddComponent<WorldManager>();
        world.minSpawnTime = 1;
        world.maxSpwnTime = 3;
        world.spawnArea = 5;
        world.obstacles = new[] {
            new WorldManager.Obstacle { prefab = Prefab("Rock"), minSpeed = 1, maxSpeed = 2, minDrift = -1, maxDrift = 1,
                minScale = 1.5f, maxScale = 2 },
            new WorldManager.Obstacle { prefab = Prefab("Bank"), maxSpeed = 1, isSide = true }
        };

        var list = new GameObject("Player List");
        ui = list.AddComponent<UIManager>();
        ui.playerText = list.AddComponent<Text>();
        var message = new GameObject("Message");
        // Inactive while Text and FlashText are added, so FlashText gets no OnEnable before
        // flash.message is assigned; the SetActive(true) below then calls OnEnable with the
        // reference in place.
        message.SetActive(false);
        message.AddComponent<Text>().text = "Steer with your two keys!";
        flash = message.AddComponent<FlashText>();
        flash.message = message.GetComponent<Text>();
        message.SetActive(true);
        var sound = new GameObject("Music");
        music = sound.AddComponent<MusicPlayer>();
        music.source = sound.AddComponent<AudioSource>();
        music.clips = new[] { new AudioClip { name = "Calm" }, new AudioClip { name = "Busy" }, new AudioClip { name = "Wild" } };

        manager = new GameObject("Players").AddComponent<PlayerManager>();
        manager.boat = new GameObject("Boat");
        manager.boat.AddComponent<Rigidbody2D>();
        manager.playerPrefab = player;
        manager.camControl = camera.AddComponent<CameraControl>();
        // The letter codes are consecutive, so this fills the pool with 26 keys.
        for (var key = KeyCode.A; key <= KeyCode.Z; key++)
            manager.availableKeys.Add(key);
        ui.playerManager = music.manager = manager;
    }

    /// <summary>
    /// Deactivating first means no component added to a prefab gets OnEnable, and Host.Run skips
    /// inactive objects, so prefabs never start or update; copies made by Instantiate are created
    /// active.
    /// </summary>
    static GameObject Prefab(string name) {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<Rigidbody2D>();
        return prefab;
    }
}
