using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game's scripts, each in a small scene stepped through the engine stand-in.</summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can restore the writer the runner had before the constructor sent the
    /// console to log.
    /// </summary>
    private static readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a reset scene, seed 1
    /// and an empty log. The fixed seed makes patrol points and track order the same on every run.
    /// </summary>
    public JobTests()
    {
        Engine.Reset("Level1");
        UnityEngine.Random.InitState(1);
        // Console.Out is process-wide, and the engine's scene and contacts are static, which is
        // why the assembly turns off parallel test runs.
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>
    /// Counts lines, not occurrences, and matches substrings: "Hit" also matches "AudioSource
    /// Player: Hit", and "Playing track: Long" matches both LongA and LongB.
    /// </summary>
    private int Count(string text) => log.ToString().Split('\n').Count(line => line.Contains(text));

    private static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Makes seconds * 1000 samples at 1000 Hz, so the length is exactly seconds: the default 0.1
    /// gives 100 / 1000 = 0.1.
    /// </summary>
    private static AudioClip Clip(string name, float seconds = 0.1f) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// The collider is an axis-aligned box centred on position with scale as its size. For example,
    /// V(2, 1, 2) at the origin spans -1 to 1 on x and z, and -0.5 to 0.5 on y.
    /// </summary>
    private static GameObject Box(string name, Vector3 position, Vector3 scale)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.transform.localScale = scale;
        box.AddComponent<BoxCollider>();
        return box;
    }

    /// <summary>A 1×2×1 player on layer 3 with a body, a speaker and the player's sounds.</summary>
    private static GameObject Player(Vector3 position)
    {
        GameObject player = Box("Player", position, V(1, 2, 1));
        player.tag = "Player";
        // Layer 3 is the bit that Enemy's whatIsPlayer mask of 1 << 3 selects.
        player.layer = 3;
        // The body lets this box raise collision messages, since pairs where neither box has a
        // Rigidbody are skipped.
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        AudioManager sounds = player.AddComponent<AudioManager>();
        sounds.bounce = Clip("Bounce");
        sounds.hit = Clip("Hit");
        sounds.finish = Clip("Finish");
        sounds.shoot = Clip("Shoot");
        return player;
    }

    /// <summary>
    /// Holds the key down for one step and releases it on a second, so each press costs two frames
    /// and the key reads as held for just one.
    /// </summary>
    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    [Fact]
    public void AudioManagerDropsRequestsWhileAClipSounds()
    {
        AudioManager sounds = Player(V(0, 0, 0)).GetComponent<AudioManager>();
        Engine.Step();

        // The bounce clip lasts 0.1 s. The hit request made at once, and the one made two steps
        // later, both fall inside it and are expected to print nothing.
        sounds.PlayBounceSound();
        sounds.PlayHitSound();
        Engine.Step(2);
        sounds.PlayHitSound();
        Assert.Equal(1, Count("AudioSource Player: Bounce"));
        Assert.Equal(0, Count("AudioSource Player: Hit"));

        // Five more steps are expected to carry time past the end of the bounce clip, so the next
        // request plays.
        Engine.Step(5);
        sounds.PlayHitSound();
        Assert.Equal(1, Count("AudioSource Player: Hit"));
    }

    [Fact]
    public void BackAndForthGoesBackWaitsAndReturns()
    {
        var platform = new GameObject("Platform");
        BackAndForth mover = platform.AddComponent<BackAndForth>();
        mover.distance = 0.95f;
        mover.delay = 0.2f;

        // With distance 0.95 and delay 0.2, the platform is expected at z = -1 after ten steps and
        // still there five steps later while it waits. Fifteen steps after that it should be back
        // past -0.9.
        Engine.Step(10);
        Assert.Equal(-1f, platform.transform.position.z, 3);
        Engine.Step(5);
        Assert.Equal(-1f, platform.transform.position.z, 3);
        Engine.Step(15);
        Assert.True(platform.transform.position.z > -0.9f);
    }

    [Fact]
    public void BouncePushesOnlyThePlayerAwayAlongTheNormal()
    {
        Box("Pad", V(0, 0, 0), V(2, 1, 2)).AddComponent<Bounce>();
        // The pad's top is at y = 0.5 and the 2-high player centred at 1.5 reaches down to 0.5, so
        // they touch: d.y = 1.5 equals reach.y = (1 + 2) / 2. The player's contact normal comes
        // out (0, 1, 0), the axis of least overlap.
        GameObject player = Player(V(0, 1.5f, 0));
        // The crate touches the pad's side (gap 1.5, reach (2 + 1) / 2 = 1.5) and has a body, so
        // the pad also collides with it. Its velocity staying zero shows that only the player is
        // pushed.
        Rigidbody crate = Box("Crate", V(1.5f, 0, 0), V(1, 1, 1)).AddComponent<Rigidbody>();

        Engine.Step();

        Assert.Equal(10f, player.GetComponent<Rigidbody>().velocity.y, 3);
        Assert.Equal(Vector3.zero, crate.velocity);
        Assert.Equal(1, Count("AudioSource Player: Bounce"));
    }

    [Fact]
    public void BouncePlayerPushesThePlayerAwayFromItsCentre()
    {
        Box("Bouncer", V(0, 0, 0), V(2, 2, 2)).AddComponent<BouncePlayer>();
        // At x = 1.5 the player's side meets the 2-wide bouncer. The expected velocity (5, 0, 0)
        // points from the bouncer's centre toward the player.
        GameObject player = Player(V(1.5f, 0, 0));

        Engine.Step();

        Assert.Equal(V(5, 0, 0), player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(1, Count("AudioSource Player: Bounce"));
    }

    [Fact]
    public void BounceOldStunsUntilTheLastHitEnds()
    {
        Box("Pad", V(0, 0, 0), V(2, 2, 2)).AddComponent<Bounce_old>();
        GameObject player = Player(V(1.5f, 0, 0));
        PlayerMovement movement = player.AddComponent<PlayerMovement>();

        // A single step of contact is expected to stun the player, setting canMove to false, and
        // to throw it at x velocity -10.
        Engine.Step();
        Assert.False(movement.canMove);
        Assert.Equal(-10f, player.GetComponent<Rigidbody>().velocity.x, 3);

        Engine.Step(9);
        // Moving to x = 10 ends the contact, and moving back starts a new one. That second
        // OnCollisionEnter is why two lines holding "Hit" are expected.
        player.transform.position = V(10, 0, 0);
        Engine.Step();
        player.transform.position = V(1.5f, 0, 0);
        Engine.Step();
        Assert.Equal(2, Count("Hit"));

        // The player is expected to be still stunned twenty steps after the second hit and free
        // ten steps later.
        Engine.Step(20);
        Assert.False(movement.canMove);
        Engine.Step(10);
        Assert.True(movement.canMove);
    }

    [Fact]
    public void BouncingBallPullsThePlayerTowardItsCentre()
    {
        Box("Ball", V(0, 0, 0), V(2, 2, 2)).AddComponent<BouncingBall>();
        GameObject player = Player(V(1.5f, 0, 0));

        // The layout matches the BouncePlayer test, but the expected velocity (-10, 0, 0) points
        // from the player toward the ball's centre.
        Engine.Step();

        Assert.Equal(V(-10, 0, 0), player.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>A player, its camera, and a cutscene camera whose one clip has this name and length.</summary>
    private static (Camera player, Camera cutscene, PlayerMovement movement) Cutscene(string clipName, float length)
    {
        PlayerMovement movement = Player(V(0, 0, 0)).AddComponent<PlayerMovement>();
        Camera playerCamera = new GameObject("PlayerCamera").AddComponent<Camera>();
        var cutscene = new GameObject("CutsceneCamera");
        var clip = new AnimationClip { name = clipName, length = length };
        // The controller holds one clip. The tests name it after the active scene, Level1, or
        // after another scene, Level9, and expect different hand-overs.
        cutscene.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { clip } };
        cutscene.AddComponent<CameraSwitcher>().playerCamera = playerCamera;
        return (playerCamera, cutscene.AddComponent<Camera>(), movement);
    }

    [Fact]
    public void CameraSwitcherHandsOverWhenTheClipEndsOrIsSkipped()
    {
        var (playerCamera, cutsceneCamera, movement) = Cutscene("Level1", 0.2f);
        // While the 0.2 s clip runs, the cutscene camera is on and the player is frozen. Twelve
        // steps later control is expected back with the player, and the clip's length is logged
        // once.
        Engine.Step();
        Assert.True(cutsceneCamera.enabled);
        Assert.False(playerCamera.enabled);
        Assert.False(movement.canMove);
        Engine.Step(12);
        Assert.False(cutsceneCamera.enabled);
        Assert.True(playerCamera.enabled);
        Assert.True(movement.canMove);
        Assert.Equal(1, Count("Animation finished in 0.2 seconds"));

        // Starts again from a scene named Level1 before building the second setup.
        Engine.Reset("Level1");
        (playerCamera, _, movement) = Cutscene("Level1", 10f);
        // Space skips the 10 s clip. The player camera is expected to be still off twenty steps
        // after the press, and on ten steps after that.
        Press(KeyCode.Space);
        Engine.Step(20);
        Assert.False(playerCamera.enabled);
        Engine.Step(10);
        Assert.True(playerCamera.enabled);
        Assert.True(movement.canMove);

        Engine.Reset("Level1");
        (playerCamera, _, _) = Cutscene("Level9", 10f);
        // With a clip named for a scene other than the active Level1, the player camera is
        // expected on after two steps.
        Engine.Step(2);
        Assert.True(playerCamera.enabled);
    }

    [Fact]
    public void CheckpointRecordsThePlayerOnContact()
    {
        CheckpointManager checkpoint = Box("Checkpoint", V(0, 0, 0), V(1, 1, 1)).AddComponent<CheckpointManager>();
        // At x = 5 the player is beyond the reach of (1 + 1) / 2 = 1 from the checkpoint, so there
        // is no contact and nothing is recorded.
        GameObject player = Player(V(5, 0, 0));
        Engine.Step();
        Assert.Null(checkpoint.lastCheckpoint);

        // At x = 1 the gap equals the reach of 1, which still counts as touching.
        player.transform.position = V(1, 0, 0);
        Engine.Step();
        Assert.Equal(1, Count("Checkpoint reached! Position saved."));
        // Moving the player before the check shows that lastCheckpoint does not follow it: the
        // position should still read (0, 0, 0), not (9, 0, 0).
        player.transform.position = V(9, 0, 0);
        Assert.Equal(V(0, 0, 0), checkpoint.lastCheckpoint.position);
    }

    [Fact]
    public void BackgroundMusicSurvivesLoadsUntilDestroyAudio()
    {
        new GameObject("BackgroundMusic").AddComponent<DontDestroyAudio>();
        new GameObject("Crate");
        Engine.Step();

        // LoadScene only names the scene. The load happens during the next Step, which destroys
        // Crate and keeps the object holding DontDestroyAudio.
        SceneManager.LoadScene("Level2");
        Engine.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("BackgroundMusic"));
        Assert.Null(GameObject.Find("Crate"));

        // DestroyAudio in the new scene is expected to remove the kept music object within one
        // step.
        new GameObject("Menu").AddComponent<DestroyAudio>();
        Engine.Step();
        Assert.Null(GameObject.Find("BackgroundMusic"));
    }

    [Fact]
    public void DisappearingTileFadesWhileStoodOnAndResets()
    {
        GameObject tile = Box("Tile", V(0, 0, 0), V(2, 1, 2));
        Material material = tile.AddComponent<Renderer>().material;
        DisappearingTile disappearing = tile.AddComponent<DisappearingTile>();
        disappearing.colorTransitionTime = disappearing.alphaTransitionTime = 1f;
        GameObject player = Player(V(0, 1.5f, 0));

        Engine.Step(10);
        Color fading = material.color;
        Assert.True(fading.r > 0 && fading.g < 1 && fading.a < 1);

        // At y = 5 the gap of 5 exceeds the reach of 1.5, so contact ends and the colour is
        // expected to hold where it was.
        player.transform.position = V(0, 5, 0);
        Engine.Step(10);
        Assert.Equal(fading, material.color);

        // Back in contact, the tile should still be active after 35 more steps and inactive after
        // 10 more.
        player.transform.position = V(0, 1.5f, 0);
        Engine.Step(35);
        Assert.True(tile.activeSelf);
        Engine.Step(10);
        Assert.False(tile.activeSelf);

        // ResetTile is expected to make the tile active and green at once, without a Step.
        disappearing.ResetTile();
        Assert.True(tile.activeSelf);
        Assert.Equal(Color.green, material.color);
    }

    [Fact]
    public void DisappearingTile2TurnsRedThenDropsItsColliderThenFades()
    {
        GameObject tile = Box("Tile", V(0, 0, 0), V(2, 1, 2));
        Material material = tile.AddComponent<Renderer>().material;
        DisappearingTile2 disappearing = tile.AddComponent<DisappearingTile2>();
        disappearing.colorTransitionTime = disappearing.alphaTransitionTime = 0.2f;
        Player(V(0, 1.5f, 0));

        // With 0.2 s transitions, after five steps the tile is reddening but still opaque with its
        // collider on. By thirteen steps the collider is off and green matches red's 0. By
        // twenty-five the tile is nearly clear and inactive.
        Engine.Step(5);
        Assert.True(tile.GetComponent<Collider>().enabled);
        Assert.True(material.color.r > 0 && material.color.a == 1);

        Engine.Step(8);
        Assert.False(tile.GetComponent<Collider>().enabled);
        Assert.Equal(Color.red.g, material.color.g);
        Assert.True(tile.activeSelf);

        Engine.Step(12);
        Assert.True(material.color.a < 0.1f);
        Assert.False(tile.activeSelf);
    }

    [Fact]
    public void EnemyBulletDamagesThePlayerAndIsGone()
    {
        GameObject player = Player(V(0, 0, 0));
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // At x = 0.5 this 0.2 bullet touches the player: the player's half-width 0.5 plus the
        // bullet's 0.1 gives a reach of 0.6.
        GameObject hit = Box("Bullet", V(0.5f, 0, 0), V(0.2f, 0.2f, 0.2f));
        hit.AddComponent<Rigidbody>();
        hit.AddComponent<EnemyBullet>();
        // This bullet touches only the wall at x = 5 (gap 0.5, reach 0.6). It is 5.5 from the
        // player, so it is expected to survive without dealing damage.
        GameObject missed = Box("Bullet", V(5.5f, 0, 0), V(0.2f, 0.2f, 0.2f));
        missed.AddComponent<Rigidbody>();
        missed.AddComponent<EnemyBullet>();
        Box("Wall", V(5, 0, 0), V(1, 1, 1));

        Engine.Step();

        // The one bullet that struck is expected to leave the player at 90 health and to play the
        // player's hit clip.
        Assert.Equal(90f, movement.health);
        Assert.Equal(1, Count("AudioSource Player: Hit"));
        Assert.True(hit == null);
        Assert.False(missed == null);
    }

    /// <summary>An enemy over ground (layer 6) that sees layer 3 within 10 and attacks within 5.</summary>
    private static EnemyPlayer Enemy(Vector3 position, GameObject bullet)
    {
        GameObject enemy = Box("Enemy", position, V(1, 2, 1));
        enemy.AddComponent<NavMeshAgent>();
        EnemyPlayer enemyPlayer = enemy.AddComponent<EnemyPlayer>();
        // The enemy's own transform is given as the bullet spawn point.
        enemyPlayer.bulletSpawnPoint = enemy.transform;
        // Ground is bit 6 and the player bit 3, matching the layer the enemy test gives its ground
        // and the layer Player sets.
        enemyPlayer.whatIsGround = 1 << 6;
        enemyPlayer.whatIsPlayer = 1 << 3;
        enemyPlayer.health = 50;
        enemyPlayer.walkPointRange = 3;
        enemyPlayer.timeBetweenAttacks = 0.5f;
        enemyPlayer.projectile = bullet;
        enemyPlayer.sightRange = 10;
        enemyPlayer.attackRange = 5;
        return enemyPlayer;
    }

    [Fact]
    public void EnemyPatrolsChasesShootsAndDies()
    {
        // The ground's top is at y = 0 and it spans -10 to 10 on x and z. An enemy centred at y =
        // 1 with height 2 stands on it, while x = 100 has no ground below.
        Box("Ground", V(0, -0.5f, 0), V(20, 1, 20)).layer = 6;
        GameObject bullet = Box("EnemyBullet", V(0, 0, 0), V(0.2f, 0.2f, 0.2f));
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<EnemyBullet>();
        bullet.SetActive(false);
        EnemyPlayer enemy = Enemy(V(0, 1, 0), bullet);
        EnemyPlayer stranded = Enemy(V(100, 1, 0), bullet);
        // At z = 30 the player is beyond the sight range of 10. The enemy is expected to patrol to
        // a point within walkPointRange 3 of the origin, and the stranded enemy to stay put.
        GameObject player = Player(V(0, 1, 30));
        PlayerMovement movement = player.AddComponent<PlayerMovement>();

        Engine.Step(20);
        Assert.NotEqual(V(0, 1, 0), enemy.transform.position);
        Assert.True(Math.Abs(enemy.walkPoint.x) <= 3 && Math.Abs(enemy.walkPoint.z) <= 3);
        Assert.Equal(V(100, 1, 0), stranded.transform.position);

        enemy.transform.position = V(0, 1, 0);
        // At z = 8 the player is inside sight range (8 < 10) but outside attack range (8 > 5), so
        // the enemy chases and is expected at z = 0.7 after ten steps.
        player.transform.position = V(0, 1, 8);
        Engine.Step(10);
        Assert.Equal(0.7f, enemy.transform.position.z, 3);

        // At z = 4 the player is in attack range. The enemy is expected to stop, face +z and
        // shoot, with one hit taking health to 90 and a later hit to 80.
        player.transform.position = V(0, 1, 4);
        Engine.Step();
        Vector3 standing = enemy.transform.position;
        Assert.Equal(1f, enemy.transform.forward.z, 3);
        Engine.Step(20);
        Assert.Equal(standing, enemy.transform.position);
        Assert.Equal(90f, movement.health);
        Engine.Step(25);
        Assert.Equal(80f, movement.health);

        // 50 damage equals the enemy's health of 50. The enemy is expected to remain for twenty
        // steps and be gone ten steps after that.
        enemy.TakeDamage(50);
        Engine.Step(20);
        Assert.False(enemy == null);
        Engine.Step(10);
        Assert.True(enemy == null);
    }

    [Fact]
    public void FinishPlaysItsSoundAndLoadsTheNextScene()
    {
        Box("Finish", V(0, 0, 0), V(1, 1, 1)).AddComponent<Finish>().sceneName = "Level2";
        // At x = 1 the player meets the 1-wide finish box (gap 1, reach 1), so one step gives both
        // the finish sound and the load of Level2.
        Player(V(1, 0, 0));

        Engine.Step();

        Assert.Equal(1, Count("AudioSource Player: Finish"));
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    private static PlayerMovement Walker(Vector3 position)
    {
        GameObject player = Player(position);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // The orientation is a separate object whose rotation sets the walking direction; the
        // PlayerMovement test turns it to face +x.
        movement.orientation = new GameObject("Orientation").transform;
        player.AddComponent<FootstepSwapper>();
        return movement;
    }

    [Fact]
    public void FootstepsComeFromTheSurfaceUnderfoot()
    {
        var grass = ScriptableObject.CreateInstance<FootstepCollection>();
        grass.footstepSounds = new List<AudioClip> { Clip("GrassStep") };
        grass.sprintingSounds = new List<AudioClip> { Clip("GrassRun") };
        Box("Grass", V(0, -0.5f, 0), V(10, 1, 10)).AddComponent<SurfaceType>().footstepCollection = grass;
        // Only Grass carries a SurfaceType; the stone block at z = 100 has none.
        Box("Stone", V(0, -0.5f, 100), V(10, 1, 10));
        PlayerMovement walker = Walker(V(0, 1, 0));
        walker.stepInterval = 0.1f;

        // Six steps of walking are expected to give one grass step clip, and six of sprinting one
        // grass run clip.
        Input.SetKey(KeyCode.W, true);
        Engine.Step(6);
        Assert.Equal(1, Count("AudioSource Player: GrassStep"));

        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Step(6);
        Assert.Equal(1, Count("AudioSource Player: GrassRun"));

        Input.SetKey(KeyCode.LeftShift, false);
        // Over the stone, with no SurfaceType under the player, the test still expects a second
        // GrassStep.
        walker.transform.position = V(0, 1, 100);
        Engine.Step(6);
        Assert.Equal(2, Count("AudioSource Player: GrassStep"));
    }

    [Fact]
    public void GunFiresBulletsThatHitOrExpire()
    {
        GameObject player = Player(V(0, 1, 0));
        var view = new GameObject("Camera");
        view.transform.position = V(0, 1, 0);
        GameObject prefab = Box("PlayerBullet", V(0, 0, 0), V(0.2f, 0.2f, 0.2f));
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<PlayerBullet>().life = 0.2f;
        prefab.SetActive(false);
        var spawn = new GameObject("Spawn");
        // The spawn point sits 1 ahead of the camera along z, at the camera's height.
        spawn.transform.position = V(0, 1, 1);
        Gun gun = player.AddComponent<Gun>();
        gun.bulletPrefab = prefab;
        gun.fpsCamera = view.AddComponent<Camera>();
        gun.bulletSpawnPoint = spawn.transform;
        gun.bulletSpeed = 50;
        GameObject enemy = Box("Enemy", V(0, 1, 10), V(1, 2, 1));
        enemy.tag = "Enemy";
        enemy.AddComponent<NavMeshAgent>();
        EnemyPlayer target = enemy.AddComponent<EnemyPlayer>();
        target.health = 100;
        // The wall spans x 2.5 to 3.5, y 0 to 2 and z -0.5 to 1.5, so it lies across the camera's
        // line when the camera turns to +x.
        Box("Wall", V(3, 1, 0.5f), V(1, 2, 2));

        // The first shot is expected to fly along +z at bulletSpeed 50, hit the enemy 10 ahead,
        // and take its health from 100 to 75. Copies of the inactive prefab are found by the name
        // PlayerBullet(Clone).
        Press(KeyCode.Mouse0);
        Assert.Equal(1, Count("AudioSource Player: Shoot"));
        Assert.Equal(50f, GameObject.Find("PlayerBullet(Clone)").GetComponent<Rigidbody>().velocity.z, 1);
        Engine.Step(10);
        Assert.Equal(75f, target.health);
        Assert.Null(GameObject.Find("PlayerBullet(Clone)"));

        // Euler(0, 90, 0) turns forward (0, 0, 1) to (1, 0, 0), toward the wall. That bullet is
        // expected to be gone without the enemy-hit line printing again.
        view.transform.rotation = Quaternion.Euler(0, 90, 0);
        Press(KeyCode.Mouse0);
        Engine.Step(5);
        Assert.Null(GameObject.Find("PlayerBullet(Clone)"));
        Assert.Equal(1, Count("Projectile hit the enemy!"));

        // Euler(-90, 0, 0) turns forward to (0, 1, 0), where nothing lies, so the bullet is
        // expected to last until its 0.2 s life runs out.
        view.transform.rotation = Quaternion.Euler(-90, 0, 0);
        Press(KeyCode.Mouse0);
        Engine.Step(5);
        Assert.NotNull(GameObject.Find("PlayerBullet(Clone)"));
        Engine.Step(10);
        Assert.Null(GameObject.Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void HudShowsTheSceneName()
    {
        var hud = new GameObject("SceneName");
        Text text = hud.AddComponent<Text>();
        hud.AddComponent<HUDManager>();

        Engine.Step();

        // Level1 is the name Engine.Reset gave the scene in the constructor.
        Assert.Equal("Level1", text.text);
    }

    [Fact]
    public void HealthTextShowsTruncatedHealthOrLogsTheMissingPlayer()
    {
        GameObject player = Player(V(0, 0, 0));
        player.AddComponent<PlayerMovement>().health = 57.9f;
        var hud = new GameObject("Health");
        HealthText health = hud.AddComponent<HealthText>();
        health.healthText = hud.AddComponent<Text>();
        health.player = player;
        // This second HealthText has no player set and is expected to log the missing reference
        // once.
        hud.AddComponent<HealthText>();

        Engine.Step();

        // 57.9 shows as 57, so the value is truncated, not rounded.
        Assert.Equal("Health: 57", health.healthText.text);
        Assert.Equal(1, Count("Player reference is not set in the HealthUI script!"));
    }

    [Fact]
    public void InputSystemMovesJumpsCrouchesSprintsAndLooks()
    {
        Box("Ground", V(0, -0.5f, 0), V(50, 1, 50));
        // This player is a bare box: not on layer 3, untagged and without sounds.
        GameObject player = Box("Player", V(0, 1, 0), V(1, 2, 1));
        Rigidbody body = player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerMotor>();
        var view = new GameObject("Camera");
        player.AddComponent<PlayerLook>().cam = view.AddComponent<Camera>();
        player.AddComponent<InputManager>();

        Input.SetKey(KeyCode.D, true);
        Engine.Step(10);
        Input.SetKey(KeyCode.D, false);
        Assert.Equal(1f, player.transform.position.x, 3);

        // A single press of LeftShift is expected to switch sprinting on without holding the key.
        // Ten steps on W then cover 1.6 instead of the 1 that ten steps on D covered.
        Press(KeyCode.LeftShift);
        Input.SetKey(KeyCode.W, true);
        Engine.Step(10);
        Input.SetKey(KeyCode.W, false);
        Assert.Equal(1.6f, player.transform.position.z, 3);

        // Each press of C toggles crouching, halving the height to 1 and then restoring 2.
        Press(KeyCode.C);
        Assert.Equal(1f, player.transform.localScale.y);
        Press(KeyCode.C);
        Assert.Equal(2f, player.transform.localScale.y);

        // At y = 5 the player's bottom is at 4, off the ground, so Space does nothing. At y = 1
        // the bottom meets the ground's top, and the jump sets upward velocity 5.
        player.transform.position = V(0, 5, 0);
        Press(KeyCode.Space);
        Assert.Equal(0f, body.velocity.y);
        player.transform.position = V(0, 1, 0);
        Press(KeyCode.Space);
        Assert.Equal(5f, body.velocity.y);

        // This mouse delta is expected to pitch the camera to straight up and turn the body to
        // face -z.
        Input.SetMouseDelta(new Vector2(150, 100));
        Engine.Step(2);
        Assert.Equal(1f, view.transform.forward.y, 3);
        Assert.Equal(-1f, player.transform.forward.z, 3);
    }

    [Fact]
    public void MoveCameraStaysOnItsTarget()
    {
        var target = new GameObject("CameraPos");
        var view = new GameObject("Camera");
        view.AddComponent<MoveCamera>().cameraPosition = target.transform;

        target.transform.position = V(1, 2, 3);
        Engine.Step();

        Assert.Equal(V(1, 2, 3), view.transform.position);
    }

    private static GameObject Music(params AudioClip[] tracks)
    {
        var music = new GameObject("BackgroundMusic");
        music.AddComponent<AudioSource>();
        // Music() with no clips gives an empty list, not null.
        music.AddComponent<MusicCollection>().musicTracks = tracks.ToList();
        return music;
    }

    [Fact]
    public void MusicCollectionNeverRepeatsATrackAndMovesOnWhenOneEndsOrTheSceneChanges()
    {
        Music(Clip("ShortA", 0.5f), Clip("ShortB", 0.5f));
        // Two 0.5 s tracks over 250 steps should end several times, and every pair of consecutive
        // Playing track lines must differ.
        Engine.Step(250);
        List<string> played = log.ToString().Split('\n').Where(l => l.StartsWith("Playing track: ")).ToList();
        Assert.True(played.Count >= 4);
        Assert.All(played.Zip(played.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));

        Engine.Reset("Level1");
        // The 100 s tracks do not end within these steps, so the second Playing track line is
        // expected from the load of Level2, which this kept object survives.
        Music(Clip("LongA", 100f), Clip("LongB", 100f)).AddComponent<DontDestroyAudio>();
        // A second music object with no tracks is expected to log its warning once.
        Music();
        Engine.Step(60);
        Assert.Equal(1, Count("Playing track: Long"));
        Assert.Equal(1, Count("No music tracks found in the MusicCollection!"));
        SceneManager.LoadScene("Level2");
        Engine.Step(50);
        Assert.Equal(2, Count("Playing track: Long"));
    }

    [Fact]
    public void PlayerCamTurnsOrientationAndPitchesClamped()
    {
        var orientation = new GameObject("Orientation");
        var view = new GameObject("Camera");
        PlayerCam cam = view.AddComponent<PlayerCam>();
        cam.sensX = cam.sensY = 100;
        cam.orientation = orientation.transform;

        // With sensitivity 100, this delta is expected to turn the orientation to face -z on the
        // level and to pitch the camera to straight up, with the cursor locked and hidden.
        Input.SetMouseDelta(new Vector2(45, 100));
        Engine.Step(2);

        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.Equal(-1f, orientation.transform.forward.z, 3);
        Assert.Equal(0f, orientation.transform.forward.y, 3);
        Assert.Equal(1f, view.transform.forward.y, 3);
    }

    [Fact]
    public void PlayerMovementWalksAlongOrientationAndTakesDamage()
    {
        PlayerMovement walker = Walker(V(0, 1, 0));
        // Euler(0, 90, 0) turns the orientation to +x, so W moves the player along x: 1 in ten
        // steps walking, then 1.6 more sprinting, to reach 2.6.
        walker.orientation.rotation = Quaternion.Euler(0, 90, 0);

        Input.SetKey(KeyCode.W, true);
        Engine.Step(10);
        Assert.Equal(1f, walker.transform.position.x, 3);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Step(10);
        Assert.Equal(2.6f, walker.transform.position.x, 3);
        // With canMove false, the position is expected to hold.
        walker.canMove = false;
        Engine.Step(10);
        Assert.Equal(2.6f, walker.transform.position.x, 3);

        // 15 damage is expected to leave 85 health and to play the player's hit clip.
        walker.TakeDamage(15);
        Assert.Equal(85f, walker.health);
        Assert.Equal(1, Count("AudioSource Player: Hit"));
    }
}
