// The start: plays the part that the Unity engine and the Level1 scene would play, then walks the
// player through the level until Level2 loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private const int PlayerLayer = 3;
    private const int GroundLayer = 6;

    /// <summary>
    /// Sample count is seconds × 44100 at 44100 Hz mono, so a 0.1 s clip holds 4410 samples and a
    /// 20 s track holds 882000.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Each GameObject adds itself to the engine's world when constructed, but its components get
    /// Awake and Start only at the next Engine.Step.
    /// </summary>
    private static GameObject Box(string name, Vector3 position, Vector3 scale)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.transform.localScale = scale;
        box.AddComponent<BoxCollider>();
        return box;
    }

    public static void Main()
    {
        // This must run before any object is made, because it empties the world. It also sets the
        // active scene to Level1, the name the loop below waits to see change.
        Engine.Reset("Level1");

        // Ground spans x −10..10 and z −10..50 with its top at y 0. The 2-unit player box centred
        // at y 1 stands on it, and the tile (z 5), checkpoint (z 10), enemy (z 20) and finish (z
        // 30) lie ahead along +z.
        GameObject ground = Box("Ground", new Vector3(0, -0.5f, 20), new Vector3(20, 1, 60));
        ground.layer = GroundLayer;
        var footsteps = ScriptableObject.CreateInstance<FootstepCollection>();
        footsteps.footstepSounds = new List<AudioClip> { Clip("GrassStep1", 0.1f), Clip("GrassStep2", 0.1f) };
        footsteps.sprintingSounds = new List<AudioClip> { Clip("GrassRun1", 0.1f) };
        // These clips reach PlayerMovement only through its SwapFootsteps and SwapSprintingSounds.
        // Until one of those is called, its lists stay empty and no step sound plays.
        ground.AddComponent<SurfaceType>().footstepCollection = footsteps;

        GameObject player = Box("Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        AudioManager audioManager = player.AddComponent<AudioManager>();
        audioManager.checkpoint = Clip("Checkpoint", 0.1f);
        audioManager.finish = Clip("Finish", 0.1f);
        audioManager.bounce = Clip("Bounce", 0.1f);
        audioManager.hit = Clip("Hit", 0.1f);
        audioManager.shoot = Clip("Shoot", 0.1f);
        audioManager.gameWinning = Clip("GameWinning", 0.1f);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // PlayerMovement looks up the AudioSource, AudioManager and this swapper in Start, which
        // runs only at the first Engine.Step, so adding them after it still works.
        player.AddComponent<FootstepSwapper>();

        var orientation = new GameObject("Orientation");
        // A single Orientation transform is shared: PlayerMovement walks along it, and PlayerCam
        // is handed the same one.
        movement.orientation = orientation.transform;

        var playerCamera = new GameObject("PlayerCamera");
        Camera fpsCamera = playerCamera.AddComponent<Camera>();
        PlayerCam playerCam = playerCamera.AddComponent<PlayerCam>();
        playerCam.sensX = 100;
        playerCam.sensY = 100;
        playerCam.orientation = orientation.transform;
        playerCamera.AddComponent<MoveCamera>().cameraPosition = player.transform;

        GameObject playerBullet = Box("PlayerBullet", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
        playerBullet.AddComponent<Rigidbody>();
        playerBullet.AddComponent<PlayerBullet>();
        // Inactive objects are left out of the engine's component list, so this template gets no
        // Awake, Start or Update. The stub's Instantiate makes active copies of it.
        playerBullet.SetActive(false);
        var bulletSpawn = new GameObject("BulletSpawnPoint");
        bulletSpawn.transform.position = new Vector3(0, 1, 1);
        Gun gun = player.AddComponent<Gun>();
        gun.bulletPrefab = playerBullet;
        gun.fpsCamera = fpsCamera;
        gun.bulletSpawnPoint = bulletSpawn.transform;
        gun.bulletSpeed = 40;

        var cutsceneCamera = new GameObject("CutsceneCamera");
        cutsceneCamera.AddComponent<Camera>();
        var intro = new AnimationClip { name = "Level1", length = 3f };
        cutsceneCamera.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { intro } };
        cutsceneCamera.AddComponent<CameraSwitcher>().playerCamera = fpsCamera;

        var sceneName = new GameObject("SceneName");
        Text sceneNameText = sceneName.AddComponent<Text>();
        sceneName.AddComponent<HUDManager>();
        var health = new GameObject("Health");
        HealthText healthText = health.AddComponent<HealthText>();
        healthText.healthText = health.AddComponent<Text>();
        healthText.player = player;

        var music = new GameObject("BackgroundMusic");
        music.AddComponent<AudioSource>();
        music.AddComponent<DontDestroyAudio>();
        music.AddComponent<MusicCollection>().musicTracks = new List<AudioClip> { Clip("Theme1", 20f), Clip("Theme2", 20f) };

        GameObject tile = Box("DisappearingTile", new Vector3(0, -0.5f, 5), new Vector3(2, 1, 2));
        tile.AddComponent<Renderer>();
        tile.AddComponent<DisappearingTile>();

        Box("Checkpoint", new Vector3(0, 0.25f, 10), new Vector3(2, 0.5f, 1)).AddComponent<CheckpointManager>();

        GameObject enemyBullet = Box("EnemyBullet", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
        enemyBullet.AddComponent<Rigidbody>();
        enemyBullet.AddComponent<EnemyBullet>();
        enemyBullet.SetActive(false);
        GameObject enemy = Box("Enemy", new Vector3(0, 1, 20), new Vector3(1, 2, 1));
        enemy.tag = "Enemy";
        enemy.AddComponent<UnityEngine.AI.NavMeshAgent>();
        EnemyPlayer enemyPlayer = enemy.AddComponent<EnemyPlayer>();
        enemyPlayer.bulletSpawnPoint = enemy.transform;
        // These are layer masks: 1 << 6 = 64 selects the ground layer and 1 << 3 = 8 selects the
        // player layer.
        enemyPlayer.whatIsGround = 1 << GroundLayer;
        enemyPlayer.whatIsPlayer = 1 << PlayerLayer;
        enemyPlayer.health = 100;
        enemyPlayer.walkPointRange = 2;
        enemyPlayer.timeBetweenAttacks = 1;
        enemyPlayer.projectile = enemyBullet;
        enemyPlayer.sightRange = 20;
        enemyPlayer.attackRange = 12;

        Box("Finish", new Vector3(0, 1, 30), new Vector3(2, 2, 1)).AddComponent<Finish>().sceneName = "Level2";

        // Skip the cutscene, read the HUD, then walk and shoot.
        Input.SetKey(KeyCode.Space, true);
        // The first step wakes and starts every component above. Input.Poll marks Space as down
        // for this one frame, because it was not held before.
        Engine.Step();
        Input.SetKey(KeyCode.Space, false);
        Console.WriteLine(sceneNameText.text);
        Console.WriteLine(healthText.healthText.text);

        Input.SetKey(KeyCode.W, true);
        // W stays held for every later frame, so Vertical reads 1. Mouse0 is released after one
        // step, so it counts as down in that step only.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        // The loop runs at most 1500 frames, which is 30 s of simulated time. The scene name
        // changes only at the very end of the frame in which a load was requested, so the check
        // sees it after that step.
        for (int frame = 0; frame < 1500 && SceneManager.GetActiveScene().name == "Level1"; frame++)
        {
            Engine.Step();
        }
        // This prints Level1 if no load was requested within the cap.
        Console.WriteLine(SceneManager.GetActiveScene().name);
    }
}
