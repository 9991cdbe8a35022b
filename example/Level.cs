/*
 * Builds the level in code, setting each component's fields as a scene would, and returns a Level
 * whose fields Program reads to print the screen. The helicopter is built first and taken out of
 * the scene with Host.Prefab, so only the copies GameController spawns from it take part in play.
 * Everything else stays in the scene and waits for Host.Load, so Build must run before Load.
 * Collider sizes and centres are chosen so the pieces meet the ground top at y 0.
 */
using BelvaLia.Controllers;
using BelvaLia.PhysicsModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level as its scene would hold it, built in code (the host's part). Forward is +z: the
/// building lies ahead of the helipad, the rescue zone behind it, the lake to the right and the
/// bystander to the left.
/// </summary>
public class Level
{
    /// <summary>
    /// Kept so Program can read the HUD texts, game status, camera targets, parking shader and fade
    /// values after each run.
    /// </summary>
    public GameObject HelicopterPrefab;
    public GameController GameController;
    public Fading Fading;
    public Image FadeImage;
    public UIGameController Hud;
    public GameManager GameManager;
    public RCC_Camera PlayerCamera;
    public FollowTargetCamera ExplosionCamera;
    public GameObject Wreck;
    public GameObject Explosion;
    public Transform Helipad;
    public ParticleSystemRenderer ParkingRenderer;
    public Transform Building;
    public Transform Lake;
    public Rescue Bystander;
    public RescueTrigger RescueZone;
    public Rescue[] Injured;

    /// <summary>
    /// Builds the level; Host.Load starts it.
    /// </summary>
    public static Level Build()
    {
        Level level = new Level();
        // Built first because the GameController wiring below takes its transform as PlayerPrefab.
        level.HelicopterPrefab = BuildHelicopter();

        GameObject game = new GameObject("GameController") { tag = "GameController" };
        level.GameController = game.AddComponent<GameController>();
        level.GameController.PlayerPrefab = level.HelicopterPrefab.transform; // the rest it finds itself
        level.Fading = game.AddComponent<Fading>();
        level.Fading.fadeOutTexture = new Texture2D(1, 1);

        level.Hud = new GameObject("UI").AddComponent<UIGameController>();
        // The texts are children of FlightHUD, so showing or hiding FlightHUD shows or hides them
        // together, and Program reads them only while it is active.
        level.Hud.FlightHUD = Place("FlightHUD", Vector3.zero, level.Hud.transform);
        level.Hud.HeigthUpView = Place("ToGround", Vector3.zero, level.Hud.FlightHUD.transform).AddComponent<Text>();
        level.Hud.EngineForceView = Place("Engine", Vector3.zero, level.Hud.FlightHUD.transform).AddComponent<Text>();
        level.Hud.UpDragView = Place("UpForce", Vector3.zero, level.Hud.FlightHUD.transform).AddComponent<Text>();
        level.Hud.HeigthView = Place("Height", Vector3.zero, level.Hud.FlightHUD.transform).AddComponent<Text>();
        GameObject fade = new GameObject("FadeImage");
        level.FadeImage = fade.AddComponent<Image>();
        level.FadeImage.color = new Color(0, 0, 0);
        fade.AddComponent<Fade>();

        level.GameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // Height 2 is the helipad top at 1 plus half the helicopter box's height of 2, so a body
        // centred here rests its bottom on the pad.
        level.GameManager.PlayerSpawn = Place("PlayerSpawn", new Vector3(0, 2, 0)).transform;
        level.GameManager.LevelFailedPanel = Place("LevelFailed", Vector3.zero, level.Hud.transform);
        level.GameManager.LevelFailedPanel.SetActive(false);
        level.GameManager.FailedReason = Place("Reason", Vector3.zero, level.GameManager.LevelFailedPanel.transform).AddComponent<Text>();
        level.GameManager.LevelCompletePanel = Place("LevelComplete", Vector3.zero, level.Hud.transform);
        level.GameManager.LevelCompletePanel.SetActive(false);
        new GameObject("InputController").AddComponent<BelvaLia.InputModel.InputController>();

        level.PlayerCamera = new GameObject("PlayerCamera").AddComponent<RCC_Camera>();
        level.ExplosionCamera = new GameObject("ExplosionCamera").AddComponent<FollowTargetCamera>();
        PlayerExplosionManager explosions = new GameObject("PlayerExplosionManager").AddComponent<PlayerExplosionManager>();
        explosions.ExplodedHeli = level.Wreck = new GameObject("Wreck");
        Place("Model", Vector3.zero, level.Wreck.transform);
        // Host.Wake skips inactive objects, so the wreck and the explosion get no Awake or frame
        // messages until something activates them.
        level.Wreck.SetActive(false);
        explosions.ExplosionFX = level.Explosion = new GameObject("Explosion");
        level.Explosion.AddComponent<ParticleSystem>();
        level.Explosion.SetActive(false);
        explosions.cam = level.ExplosionCamera;

        Box(Place("Terrain", new Vector3(0, -5, 0)), new Vector3(1000, 10, 1000), true).gameObject.tag = "Ground"; // top at 0
        // The pad is solid, 10 by 1 by 10 and centred at 0.5, so it spans y 0 to 1.
        level.Helipad = Box(Place("Helipad", new Vector3(0, 0.5f, 0)), new Vector3(10, 1, 10), false).transform;
        // Centred at y 2, this 12 by 4 by 12 trigger spans y 0 to 4 and reaches a metre past each
        // pad edge, so it encloses a helicopter body centred at the spawn point.
        GameObject parking = Place("ParkingArea", new Vector3(0, 2, 0), level.Helipad);
        parking.layer = 2; // Ignore Raycast
        Box(parking, new Vector3(12, 4, 12), true);
        level.ParkingRenderer = parking.AddComponent<ParticleSystemRenderer>();
        level.ParkingRenderer.material.shader = Shader.Find("Particles/Multiply (Double)");
        parking.AddComponent<ParkingArea>();

        // The building spans y 0 to 20 and z 35 to 45, so its near face is 35 units ahead of the
        // pad centre.
        level.Building = Box(Place("Building", new Vector3(0, 10, 40)), new Vector3(10, 20, 10), true).transform;
        level.Building.gameObject.tag = "Building";
        level.Lake = Box(Place("Lake", new Vector3(40, -1, 0)), new Vector3(20, 3, 20), true).transform; // top at 0.5
        level.Lake.gameObject.AddComponent<WaterTrigger>();
        level.Bystander = Person("Bystander", new Vector3(-44, 1, 0));
        Box(level.Bystander.gameObject, new Vector3(2, 2, 2), true);

        GameObject zone = Place("RescueZone", new Vector3(0, 10, -40));
        zone.layer = 2; // Ignore Raycast
        // Centred at (0, 10, -40), this 30 by 20 by 30 trigger spans y 0 to 20 and z -55 to -25.
        Box(zone, new Vector3(30, 20, 30), true);
        zone.AddComponent<MeshRenderer>();
        Animator clip = zone.AddComponent<Animator>();
        // The event fires once the Animator has been enabled for 4 s of game time, which is 200
        // frames at 0.02 s, and sends TaskCompleted to this object.
        clip.AddEvent(4f, "TaskCompleted");
        // While disabled, the Animator does not play, so its clock stays at zero until something
        // enables it.
        clip.enabled = false;
        level.RescueZone = zone.AddComponent<RescueTrigger>();
        level.RescueZone.Cam = level.PlayerCamera.gameObject;
        // Place sets the position before the parent, so these are world points: the particles sit
        // on the ground and HeliPos 8 units up, both on the zone's centre.
        level.RescueZone.particles = Place("Particles", new Vector3(0, 0, -40), zone.transform);
        level.RescueZone.particles.AddComponent<ParticleSystem>();
        level.RescueZone.HeliPos = Place("HeliPos", new Vector3(0, 8, -40), zone.transform).transform;
        // Both injured stand at x ±4 and z -44, inside the zone's span, and the Level and the
        // trigger share this one array.
        level.RescueZone.InjuredPersons = level.Injured = new[] { Person("Injured1", new Vector3(4, 1, -44)), Person("Injured2", new Vector3(-4, 1, -44)) };
        return level;
    }

    /// <summary>
    /// The helicopter prefab, kept out of the scene; GameController spawns copies of it.
    /// </summary>
    private static GameObject BuildHelicopter()
    {
        GameObject helicopter = new GameObject("Helicopter") { tag = "Player" };
        Rigidbody body = helicopter.AddComponent<Rigidbody>();
        body.useGravity = false; // LiftProcess's own -9.8 x mass term is its weight
        body.drag = 1f;
        body.angularDrag = 2f;
        // The body is a solid 2 by 2 by 4 box, long along z, which is forward.
        Box(helicopter, new Vector3(2, 2, 4), false);
        HelicopterPlayerController controller = helicopter.AddComponent<HelicopterPlayerController>();
        controller.PhysicsModel = new HelicopterPhysicsModel { PhysicSettings = new HelicopterPhysicSettings() };
        controller.MainRotorController = Place("MainRotor", new Vector3(0, 1.2f, 0), helicopter.transform).AddComponent<RotorController>();
        controller.SubRotorController = Place("TailRotor", new Vector3(0.3f, 0.5f, -3), helicopter.transform).AddComponent<RotorController>();
        controller.SubRotorController.transform.localRotation = Quaternion.Euler(0, 0, 90); // spins about the side axis
        controller.ExhaustController = helicopter.AddComponent<ExhaustController>();
        controller.ExhaustController.Exhaust = helicopter.AddComponent<ParticleSystem>();
        controller.HelicopterSound = helicopter.AddComponent<HelicopterSoundController>();
        controller.HelicopterSound.EngineAudio = helicopter.AddComponent<AudioSource>();
        controller.DustAirController = helicopter.AddComponent<DustAirController>();
        controller.DustAirController.Dust = Place("Dust", Vector3.zero, helicopter.transform);
        controller.DustAirController.Dust.AddComponent<ParticleSystem>();
        helicopter.AddComponent<PlayerTrigger>();
        // Removes the helicopter and its children from the scene, so it must come after every
        // child is added. The prefab itself then gets no messages.
        Host.Prefab(helicopter);
        return helicopter;
    }

    /// <summary>
    /// Sets the position first and then the parent, so the given position is a world position, not
    /// a local one.
    /// </summary>
    private static GameObject Place(string name, Vector3 position, Transform parent = null)
    {
        GameObject placed = new GameObject(name);
        placed.transform.position = position;
        placed.transform.parent = parent;
        return placed;
    }

    public static BoxCollider Box(GameObject owner, Vector3 size, bool isTrigger)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    private static Rescue Person(string name, Vector3 position)
    {
        GameObject person = Place(name, position);
        person.AddComponent<Animator>();
        Rescue rescue = person.AddComponent<Rescue>();
        rescue.speed = 3f;
        return rescue;
    }
}
