// The start: plays the engine's part. It builds scene 0 (the menu) and scene 1 (the level) from the
// scripts, with their inspector fields set as the editor would, and plays a short session frame by frame,
// one input at a time. Sounds and sprites are blank placeholder objects.
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    /// <summary>
    /// The index of the scene whose objects currently exist. It starts at -1 so that the first Run
    /// sees Host.scene differ from it and builds scene 0.
    /// </summary>
    private static int built = -1;
    /// <summary>
    /// Handles to the objects of the last built scene, all reassigned whenever Build runs.
    /// </summary>
    private static UiManager menu;
    private static GameObject howToPlay, menuCanvas, player, mainCamera, ground, seed, meleeEnemy, tree, projectile;
    private static Rigidbody body;
    private static PlayerMovement movement;
    private static Checkpoint checkpoint;
    private static TreeFallTrigger treeFallTrigger;
    private static TreeTrigger treeTrigger;
    private static AudioSource treeSound, shootSound;
    private static PauseManager pauseManager;
    private static GameObject pauseMenu;

    /// <summary>
    /// Each step depends on the state left by the steps before it. menu is null until the leading
    /// Run of the first Step builds scene 0.
    /// </summary>
    public static void Main()
    {
        Step("How to play", () => menu.HowToPlay(), () => $"how to play shown {howToPlay.activeSelf}, menu shown {menuCanvas.activeSelf}");
        Step("Close", () => menu.CloseHowToPlay(), () => $"how to play shown {howToPlay.activeSelf}, menu shown {menuCanvas.activeSelf}");
        // The player printed here exists only once Host.scene has changed and the trailing Run of
        // Step has built scene 1.
        Step("Start", () => menu.StartGame(), () => $"scene {Host.scene}, player at {player.transform.position}");
        // Run(0.3f) walks for 3 frames. The Space press is seen only in the next frame, which is
        // the trailing Run of Step.
        Step("Walk forward and jump", () =>
        {
            Host.Axis("Vertical", 1);
            Run(0.3f);
            Host.Press(KeyCode.Space);
        }, () => $"player at {player.transform.position}, velocity {body.velocity}");
        // The host detects no collisions, so the landing is delivered by hand. Assigning y
        // directly works because Transform.position is a field here.
        Step("Land on the ground", () =>
        {
            Halt();
            player.transform.position.y = 1;
            player.SendMessage("OnCollisionEnter", new Collision(ground));
        }, () => $"player at {player.transform.position}, velocity {body.velocity}");
        // The checkpoint is at z 6, so the player stops at z 7 or a little past it. Triggers are
        // also sent by hand, with the player's collider as the argument.
        Step("Through the checkpoint", () =>
        {
            Walk(checkpoint.transform.position.z + 1);
            checkpoint.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        }, () => $"player at {player.transform.position}, respawn at {movement.checkpoint.position}");
        // The position is printed before the touch so that it can be compared with the one printed
        // after it.
        Step("Touched by the melee enemy", () =>
        {
            Walk(10);
            Console.WriteLine($"  player at {player.transform.position}");
            player.SendMessage("OnTriggerEnter", meleeEnemy.GetComponent<Collider>());
        }, () => $"player back at {player.transform.position}");
        // No Host.Mouse call is made, so Input.mousePosition stays at zero. The press is seen in
        // the one frame of Step's trailing Run.
        Step("Aim at the seed and press the mouse button", () => Host.Press(KeyCode.Mouse0), () => $"seed colour {seed.GetComponent<MeshRenderer>().material.color}, camera shake {mainCamera.GetComponent<CinemachineVirtualCamera>().enabled}");
        // 2.9 s is 29 frames. With the surrounding 0.1 s runs, about 3.1 s pass between the frame
        // that sees the press and the next print.
        Step("Hold for the spell time", () => Run(2.9f), () => $"Grow {seed.GetComponent<Animator>().GetBool("Grow")}, camera shake {mainCamera.GetComponent<CinemachineVirtualCamera>().enabled}");
        Step("Release the mouse button", () => Host.Release(KeyCode.Mouse0), () => $"Grow {seed.GetComponent<Animator>().GetBool("Grow")}");
        // The player walks to the trigger's z of 15. Three more frames then pass before the tree's
        // arrival at the TreeTrigger object is sent by hand.
        Step("Walk into the tree's trigger", () =>
        {
            Walk(treeFallTrigger.transform.position.z);
            treeFallTrigger.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            Run(0.3f);
            treeTrigger.gameObject.SendMessage("OnTriggerEnter", tree.GetComponent<Collider>());
        }, () => $"tree kinematic {tree.GetComponent<Rigidbody>().isKinematic}, tree at {tree.transform.position}, fall sound playing {treeSound.isPlaying}");
        // The count leaves out the prefab itself, which stays in Host.objects and carries a
        // Projectile component.
        Step("Near the ranged enemy", () =>
        {
            Walk(27);
            Run(1.4f);
        }, () => $"player at {player.transform.position}, projectiles {Host.objects.Count(o => o != projectile && o.GetComponent<Projectile>() != null)}, shot sound playing {shootSound.isPlaying}");
        // Host.Frame only scales deltaTime by Time.timeScale and still calls Update, so an Escape
        // press is read even when timeScale is 0.
        Step("Escape", () => Host.Press(KeyCode.Escape), () => $"paused {PauseManager.paused}, time scale {Time.timeScale}, pause menu shown {pauseMenu.activeSelf}");
        Step("Escape", () => Host.Press(KeyCode.Escape), () => $"paused {PauseManager.paused}, time scale {Time.timeScale}, pause menu shown {pauseMenu.activeSelf}");
        // QuitGame is called directly, as a button click would call it.
        Step("Escape and the pause menu's Quit", () =>
        {
            Host.Press(KeyCode.Escape);
            Run(0.1f);
            pauseManager.QuitGame();
        }, () => $"scene {Host.scene}, paused {PauseManager.paused}, time scale {Time.timeScale}");
        // If the previous step returned to scene 0, the leading Run rebuilt it, and menu now
        // refers to the new UiManager.
        Step("Exit", () => menu.ExitGame(), () => $"quit {Host.quit}");
    }

    /// <summary>
    /// The leading frame builds a pending scene and lets new behaviours Start. The trailing frame
    /// is where a press or release made by input is seen.
    /// </summary>
    private static void Step(string name, Action input, Func<string> changed)
    {
        Console.WriteLine($"> {name}");
        Run(0.1f);
        input();
        Run(0.1f);
        Console.WriteLine($"  {changed()}");
    }

    /// <summary>
    /// Runs frames of 0.1 s, builds a scene once it is loaded, and keeps the camera at the player's eyes
    /// as the player's child would be.
    /// </summary>
    private static void Run(float seconds)
    {
        // Rounding turns seconds into a whole frame count, for example 0.3 into 3 and 1.4 into 14.
        // Durations below 0.05 s run no frame.
        for (int i = 0; i < Math.Round(seconds * 10); i++)
        {
            // The scene is built before the frame so that its behaviours get Awake and Start
            // within that same frame.
            if (Host.scene != built)
                Build(Host.scene);
            Host.Frame(0.1f);
            // The camera is set after the frame, so it follows where the bodies moved. A player at
            // y 1 puts the camera at 1.6, which matches its built height.
            if (built == 1)
                mainCamera.transform.position = player.transform.position + Vector3.up * 0.6f;
        }
    }

    /// <summary>
    /// Walks forward until the player reaches z, then lets go; the ground's friction stops the player.
    /// </summary>
    private static void Walk(float z)
    {
        Host.Axis("Vertical", 1);
        // Progress is checked once per 0.1 s frame, so the player can pass z by up to one frame of
        // movement.
        while (player.transform.position.z < z)
            Run(0.1f);
        Halt();
    }

    private static void Halt()
    {
        Host.Axis("Vertical", 0);
        // The host moves every non-kinematic body by its velocity each frame, so zeroing the
        // velocity stops the player at once.
        body.velocity = Vector3.zero;
    }

    private static GameObject Make(string name, float x, float y, float z, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    private static void Build(int scene)
    {
        // built is set first, so that Run does not start the build again for the same scene.
        built = scene;
        if (scene == 0)
        {
            howToPlay = Make("Canvas How To Play", 0, 0, 0);
            // The how-to-play canvas starts hidden and the menu canvas starts shown.
            howToPlay.SetActive(false);
            menuCanvas = Make("Canvas Menu", 0, 0, 0);
            // Set writes fields by name. A misspelled name throws MissingFieldException.
            menu = Make("UiManager", 0, 0, 0).AddComponent<UiManager>().Set("canvasHowToPlay", howToPlay).Set("canvasMenu", menuCanvas);
            return;
        }
        ground = Make("Ground", 0, 0, 0, "Ground");
        mainCamera = Make("Main Camera", 0, 1.6f, 0, "MainCamera");
        mainCamera.AddComponent<Camera>();
        var virtualCamera = mainCamera.AddComponent<CinemachineVirtualCamera>();

        player = Make("Player", 0, 1, 0, "Player");
        body = player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        movement = player.AddComponent<PlayerMovement>().Set("cameraMain", mainCamera);
        var magic = player.AddComponent<PlayerMagic>();
        player.AddComponent<ActivateSpell>().Set("virtualCamera", virtualCamera).Set("magic", magic);

        seed = Make("Seed", 0, 1.6f, 25);
        seed.AddComponent<SphereCollider>();
        seed.AddComponent<MeshRenderer>().material.color = new Color(0.4f, 0.25f, 0.1f, 1);
        var seedScript = seed.AddComponent<Seed>();
        seed.AddComponent<Root>().Set("seed", seedScript).Set("animator", seed.AddComponent<Animator>()).Set("time", 5f);

        var checkpointObject = Make("Checkpoint", 0, 1, 6);
        checkpoint = checkpointObject.AddComponent<Checkpoint>().Set("checkPointTransform", checkpointObject.transform);

        meleeEnemy = Make("EnemyMelee", 3, 1, 12, "Enemy");
        meleeEnemy.AddComponent<SphereCollider>();
        meleeEnemy.AddComponent<NavMeshAgent>();
        meleeEnemy.AddComponent<EnemyMelee>().Set("speed", 2f).Set("pointToGo", Make("Patrol A", 8, 1, 12).transform)
            .Set("pointToReturn", Make("Patrol B", 3, 1, 12).transform).Set("player", player.transform).Set("followRange", 3f);

        // Marked as a prefab, so the frame loop and the physics skip it. The fields added on the
        // next lines are part of the template.
        projectile = Host.Prefab(Make("Projectile", 0, 0, 0, "Enemy"));
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<Projectile>().Set("projectileSpeed", 20f).Set("timeToDestroy", 2f);
        var ranged = Make("EnemyRanged", 6, 1, 40, "Enemy");
        ranged.AddComponent<SphereCollider>();
        ranged.AddComponent<NavMeshAgent>();
        shootSound = ranged.AddComponent<AudioSource>();
        var pivot = Make("Pivot Shoot", 6, 1.5f, 39);
        // A 180 degree turn about y makes the pivot's forward (0, 0, -1), facing back toward lower
        // z, where the player comes from.
        pivot.transform.eulerAngles = new Vector3(0, 180, 0);
        ranged.AddComponent<EnemyRanged>().Set("speed", 2f).Set("pointToGo", ranged.transform).Set("pointToReturn", ranged.transform)
            .Set("player", player.transform).Set("followRange", 3f).Set("projectilePrefab", projectile).Set("pivotShoot", pivot.transform)
            .Set("timeBetweenShoot", 1f).Set("soundEffect", ranged.AddComponent<SoundEffect>().Set("source", shootSound)).Set("shootSound", new AudioClip());

        tree = Make("Tree", -3, 3, 15);
        tree.AddComponent<SphereCollider>();
        var treeFall = tree.AddComponent<TreeFall>().Set("rb", tree.AddComponent<Rigidbody>()).Set("force", 100f);
        // The host moves only non-kinematic bodies, so the tree stays put until something clears
        // this flag.
        tree.GetComponent<Rigidbody>().isKinematic = true;
        treeFallTrigger = Make("TreeFallTrigger", 0, 1, 15).AddComponent<TreeFallTrigger>().Set("tree", treeFall);
        var treeTriggerObject = Make("TreeTrigger", -1, 0, 15);
        treeSound = treeTriggerObject.AddComponent<AudioSource>();
        treeTrigger = treeTriggerObject.AddComponent<TreeTrigger>().Set("soundEffect", treeTriggerObject.AddComponent<SoundEffect>().Set("source", treeSound))
            .Set("fallAudioClip", new AudioClip());

        pauseMenu = Make("Pause Menu", 0, 0, 0);
        // The pause menu starts hidden.
        pauseMenu.SetActive(false);
        pauseManager = Make("PauseManager", 0, 0, 0).AddComponent<PauseManager>().Set("pauseMenuUI", pauseMenu);
    }
}
