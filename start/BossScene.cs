// The "Boss_Prefab" scene: the boss arena after a boss stage's finish gate (build index 4, which the
// game tests to skip the town). GameController with its parts as in the Game scene but no town, the
// robot walking the arena (PlayerMovment), SceneBossController placing it and the boss at one of the
// arena's locations, MutantSpawner with the bosses (indexed by DWChapter.Boss.bossId; 3 without a
// chapter) and the pool of mutants it sends in waves, and the in-game UI that hides the fly power.
// The road's bosses (BossSpawner with BossAI, SpawnQuean's cut-scene) ride the Game scene's streets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Step = GSTutorialController.TutorialStep;

public static partial class Scenes
{
    /// <summary>An enemy shot: it homes on where the robot stood when fired.</summary>
    static GameObject Shot() => Engine.Asset("PiwPaw", g => Set(g.AddComponent<PiwPaw>(), "speed piwpawTransform", 20f, g.transform));

    /// <summary>A mutant of the arena's pool: it walks to the robot and hits it within reach.</summary>
    static GameObject Mutant() => Engine.Asset("Mutant", g =>
    {
        g.layer = 12;
        g.AddComponent<BoxCollider>().isTrigger = true;
        var ai = g.AddComponent<MutantAi>();
        ai.HPtiers = new[] { 5f, 10f, 20f };
        ai.rewardTiers = new[] { 5, 8, 12 };
        var move = ai.zombiMove = g.AddComponent<ZombiMove>();
        move.animator = g.AddComponent<Animator>();
        move.animator.runtimeAnimatorController = Controller(("TAKEHIT", 0.4f, "HitEnd"));
        move.transformMutant = g.transform;
        move.speed = 4;
        move.targeting = true;
        move.attackDistanse = 3;
        move.damage = 5;
        Put<HPBar>("HPBar", g.transform, new Vector3(0, 3, 0)).hpBarNormalizedParent = Node("Fill", g.transform);
    });

    /// <summary>A boss, waiting inactive until MutantSpawner puts it at the spawn point: shot where its ShotDirection parts are; kind is the flag it attacks by (none: timed shots).</summary>
    static GameObject Boss(int id, string kind, Transform parent, GameObject robot, ZombiContener children)
    {
        var ai = Put<BossMutantAi>("Boss" + id + kind, parent);
        var g = ai.gameObject;
        g.AddComponent<Animator>();
        ai.HPtiers = new[] { 100f, 200f, 400f };
        ai.fireRateTiers = new[] { 0.3f, 0.4f, 0.5f };
        ai.damageTiers = new[] { 4f, 6f, 8f };
        ai.rewardTiers = new[] { 100, 200, 400 };
        var parts = new[] { Put<ShotDirection>("Body", g.transform, new Vector3(0, 2, 0)), Put<ShotDirection>("Head", g.transform, new Vector3(0, 5, 0)) }.ToList();
        Put<HPBar>("HPBar", g.transform, new Vector3(0, 7, 0)).hpBarNormalizedParent = Node("Fill", g.transform);
        Set(ai, "piwpawTransform shotParticle robot spawnChild zombiContener deplyPiwPaw shotPlace childrenLimit",
            Node("Muzzle", g.transform, new Vector3(0, 3, 1)), Shot(), robot.transform, Node("Brood", g.transform, new Vector3(0, 0, 3)), children,
            Node("Target", parent), parts, 5);
        if (kind != "") Set(ai, kind, true);
        g.SetActive(false);
        return g;
    }

    static void BuildBoss()
    {
        RunManagers();

        // The robot walks the arena; the camera aim follows it.
        var aim = Put<CameraStalker>("CameraAim");
        var camera = Put<Camera>("Main Camera", aim.transform, new Vector3(0, 26, -20));
        camera.gameObject.tag = "MainCamera";
        var (player, body, stick) = Robot();
        var walk = player.gameObject.AddComponent<PlayerMovment>();
        Set(walk, "joystick", stick);

        var control = Put<GameController>("GameController");
        control.mainCamera = camera;
        Put<StreetCompletionTimer>("StreetTimer", control.transform);
        var clock = Put<GSUIController>("RunClock");
        clock.runTimer = Put<RunTimer>("RunTimer", control.transform);
        Set(control, "joystick", stick.gameObject);
        control.runningSpeeds = new[] { 0f, 1f, 2f };
        control.availableSupports = new DWSupport[] { Put<Grenade>("Grenade", control.transform), Set(Put<Multicoins>("Multicoins", control.transform), "multiplier", MulticoinsFactor),
            Put<FastReload>("FastReload", control.transform), Put<DWSupport>("Defibrilator", control.transform), Put<Molotov>("Molotov", control.transform) };
        control.bruceTransform = body;
        control.townBuilder = Put<TownBuilder>("TownBuilder", control.transform);
        control.townBuilder.roadItemSpawner = Put<RoadItemSpawner>("RoadItemSpawner", control.townBuilder.transform);
        var spawner = control.zombieSpawner = Put<ZombieSpawner>("ZombieSpawner", control.transform);
        spawner.player = body;
        Set(spawner, "zombiSpawnerTransfom zombiSpawnerMiddle", Node("SpawnPoint", spawner.transform), Node("SpawnMiddle", spawner.transform));

        var (weapon, shots, models) = ArmRobot(control, body, player.transform);
        var events = models.GetComponent<RobotEventAnimation>();
        walk.playerAnimator = models.GetComponent<Animator>();

        var ui = control.ui = Put<UIControl>("UI");
        var popups = control.popupsManager = Put<GSPopupsManager>("Popups", ui.transform);
        foreach (var type in new[] { GSPopup.Type.Common, GSPopup.Type.RunFinished })
        {
            var popup = Put<GSPopupCommon>(type.ToString(), popups.transform);
            popup.type = type;
            popup.gameObject.SetActive(false);
        }
        var runEnd = popups.transform.Find(GSPopup.Type.RunFinished.ToString());
        ButtonOn(runEnd, "ButtonRetry", clock.RetryGame);
        var quit = ButtonOn(runEnd, "ButtonQuit", clock.QuitGame).gameObject;
        var fx = Put<AnimAndFXManager>("AnimAndFX");
        fx.powerupFX = System.Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Select(p => new AnimAndFXManager.PowerupFX { type = p, effect = new GameObject(p + "FX") }).ToArray();

        // The power buttons: the arena hides the fly power (its timer's button and the button itself).
        var powers = Put<GSSpecialPowersUI>("SpecialPowersUI", ui.transform);
        var timers = new[] { "flyButton", "furryButton", "powerpunchButon" }.Select(b => Put<Image>("Timer", GameObject.Find(b).AddComponent<Image>().transform)).ToArray();
        powers.timerImageFly = timers[0];
        powers.timerImageFury = timers[1];
        powers.timerImagePunch = timers[2];
        HideDuringTutorial(ui, stick.gameObject);

        Tutorial(ui, (Step.ClickOpenCrate, null), (Step.ClickSpecialPowerFury, GameObject.Find("furryButton")), (Step.ClickBackToLevel, quit));

        // The arena: its locations (robot start, boss spawn, camera, mutant gates), the bosses by id
        // and the mutants' pool.
        var mutants = Put<MutantSpawner>("MutantSpawner");
        var pool = Put<ZombiContener>("Mutants", mutants.transform);
        pool.count = 30;
        Set(pool, "mutantPrefab parent", Mutant(), pool.transform);
        var brood = Put<ZombiContener>("Brood", mutants.transform);
        brood.count = 10;
        Set(brood, "mutantPrefab parent", Engine.Asset("Child", g => Set(g.AddComponent<ZombiChildren>(), "zombiTransform animator zombiPool particle hp speed",
            g.transform, g.AddComponent<Animator>(), brood, Put<ParticleSystem>("Blast", g.transform).gameObject, 5f, 6f)), brood.transform);
        var locations = Enumerable.Range(0, 2).Select(i =>
        {
            var arena = Node("Arena" + i, null, new Vector3(100 * i, 0, 0));
            arena.gameObject.SetActive(false);
            var boss = Node("BossSpawn", arena, new Vector3(0, 0, 40));
            var cameraPoint = Node("Camera", arena, new Vector3(0, 26, -20));
            cameraPoint.gameObject.AddComponent<Animator>();
            return Set(new Location(), "playerSpawner bossSpawner camera mutantSpawn parent", Node("PlayerSpawn", arena), boss, cameraPoint,
                new[] { -1, 1 }.Select(s => Node("MutantGate", arena, new Vector3(25 * s, 0, 50)).gameObject).ToArray(), arena.gameObject);
        }).ToList();
        var kinds = new[] { "", "born", "queen", "chicken" };
        Set(mutants, "bossList mutants zombiSpawner mutantAnchor",
            kinds.Select((k, id) => Boss(id, k, mutants.transform, player.gameObject, brood)).ToList(), new List<ZombiContener> { pool }, spawner, Node("MutantAnchor", mutants.transform));

        // Made after GameController, so that it wakes after it (it restores the run's cached progress).
        var scene = Put<SceneBossController>("SceneBossController");
        Set(scene, "player locations mutantSpawner camerAim playerMovment playerControl gameController loader",
            player.gameObject, locations, mutants, aim.transform, walk, player, control, new GameObject("Loading"));

        // No town, and no Cap (the street's camera rig): the camera follows the aim.
        new SceneWiring().Without(typeof(Town), typeof(Cap)).Add(control, player, stick, events, weapon, models, shots, ui, popups, fx, spawner, mutants, clock, powers, walk);
        Hud(ui, control);
    }
}
