/*
 * Builds a playable scene in code: a camera carrying the level, interface and camera scripts, an
 * object pool with bullet templates, a player wired to pool types, ship and wreck templates and
 * two buttons, then two portals, an enemy plane and a spinning asteroid. Build calls Host.NewScene
 * first, so each build starts from an empty scene and a zeroed clock. Step runs one host frame and
 * then does the trigger physics' part. It sends OnTriggerEnter to each portal, not null or
 * destroyed, whose z the player has reached, and it sends it again on every later frame while that
 * still holds.
 */
using UnityEngine;

/// <summary>
/// The scene as the editor would build it, and its frames as the host runs them. Templates (the
/// editor's prefabs) sit under an inactive holder, so only their clones play.
/// </summary>
public class ExampleScene
{
    public const float FrameTime = 0.02f;

    public PlayerControls Player;
    public LevelController Level;
    public GUInterface Interface;
    public CameraController CameraController;
    public Portal Entrance, Exit;
    public RandomLeftRight EnemyPlane;
    public SimpleRotation Rotator;

    private GameObject _templates;

    public static ExampleScene Build()
    {
        Host.NewScene();
        var scene = new ExampleScene { _templates = new GameObject("Templates") };
        // With the holder inactive, every template under it is inactive in the hierarchy, so
        // RunFrame and FindObjectsOfType skip them. Clones made by Instantiate get no parent and
        // keep the template's own active flag, so they do play.
        scene._templates.SetActive(false);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        scene.Level = camera.AddComponent<LevelController>();
        scene.Interface = camera.AddComponent<GUInterface>();
        scene.CameraController = camera.AddComponent<CameraController>();

        var pool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
        // The pool indexes Templates by the type's enum value, so slot 0 stays null for NotDefined
        // and the order must follow the enum: Bullet 1, LaserBullet 2, TrackingBullet 3.
        pool.Templates = new[] { null, scene.Template("Bullet"), scene.Template("LaserBullet"), scene.Template("TrackingBullet") };
        // Starts at 1 to step over the null NotDefined slot.
        for (int i = 1; i < pool.Templates.Length; i++) pool.Templates[i].AddComponent<Bullet>();

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>();
        scene.Player = player.AddComponent<PlayerControls>();
        scene.Player.BulletObject = ObjectPool.PoolableObjectType.Bullet;
        scene.Player.LaserBulletObject = ObjectPool.PoolableObjectType.LaserBullet;
        scene.Player.TrackingBulletObject = ObjectPool.PoolableObjectType.TrackingBullet;
        scene.Player.BarrageObject = scene.Template("Barrage").transform;
        scene.Player.CameraPresets = new[] { new Vector3(0, 8, -6), new Vector3(0, 10, -8) };
        scene.Player.Ship_07 = scene.Ship("Ship_07");
        scene.Player.Ship_11 = scene.Ship("Ship_11");
        scene.Player.Ship_15 = scene.Ship("Ship_15");
        scene.Player.Ship_07Destroyed = scene.Wreck("Ship_07Destroyed");
        scene.Player.Ship_11Destroyed = scene.Wreck("Ship_11Destroyed");
        scene.Player.Ship_15Destroyed = scene.Wreck("Ship_15Destroyed");
        scene.Player.Debris = scene.Wreck("Debris");
        scene.Player.ExplosionObject = scene.Template("Explosion").transform;
        scene.Player.TurboButton = Button("TurboButton");
        scene.Player.BarrageButton = Button("BarrageButton");

        // The entrance sits at z 40 and the exit at z 60; Step triggers each one once the player's
        // z reaches it.
        scene.Entrance = NewPortal(Portal.PortalType.Entrance, 40);
        scene.Exit = NewPortal(Portal.PortalType.Exit, 60);
        scene.Exit.SetValue(3);

        var enemy = new GameObject("Enemy plane");
        enemy.transform.position = new Vector3(0, 2, 30);
        scene.EnemyPlane = enemy.AddComponent<RandomLeftRight>();
        scene.EnemyPlane.BulletObject = ObjectPool.PoolableObjectType.Bullet;

        scene.Rotator = new GameObject("Asteroid").AddComponent<SimpleRotation>();
        scene.Rotator.EulerRotationAmt = new Vector3(0, 90, 0);
        return scene;
    }

    /// <summary>
    /// One frame of the host; then, as the physics would, the player's collider enters each portal
    /// that it has reached.
    /// </summary>
    public void Step()
    {
        Host.RunFrame(FrameTime);
        foreach (var portal in new[] { Entrance, Exit })
        {
            // The bool check drops a portal that has been destroyed, so it gets no further
            // messages.
            if (portal && portal.transform.position.z <= Player.transform.position.z)
            {
                portal.gameObject.SendMessage("OnTriggerEnter", Player.collider);
            }
        }
    }

    private GameObject Template(string name)
    {
        var template = new GameObject(name);
        template.transform.parent = _templates.transform;
        return template;
    }

    private Transform Ship(string name)
    {
        var ship = Template(name).transform;
        foreach (var effect in new[] { "FireEffect", "ElectrifiedEffect", "ShieldEffect" })
        {
            new GameObject(effect).transform.parent = ship;
        }
        for (int i = 0; i < 6; i++)
        {
            var engine = new GameObject("Engine");
            engine.AddComponent<ParticleSystem>().startSize = 0.5f;
            engine.transform.parent = ship;
        }
        return ship;
    }

    private Transform Wreck(string name)
    {
        var wreck = Template(name);
        // The host moves a Rigidbody by its velocity each frame, so a wreck cloned from this
        // template drifts once given velocity.
        wreck.AddComponent<Rigidbody>();
        return wreck.transform;
    }

    private static UIButton Button(string name)
    {
        var button = new GameObject(name);
        // The Collider is what UICamera.Click is handed; Click then finds the UIButton on the same
        // object and skips it while it is disabled.
        button.AddComponent<Collider>();
        return button.AddComponent<UIButton>();
    }

    private static Portal NewPortal(Portal.PortalType type, float z)
    {
        var portalObject = new GameObject(type + " portal");
        portalObject.transform.position = new Vector3(0, 0, z);
        portalObject.AddComponent<Collider>();
        var label = new GameObject("Label");
        label.AddComponent<UILabel>();
        label.transform.parent = portalObject.transform;
        var portal = portalObject.AddComponent<Portal>();
        portal.TypeOfPortal = type;
        return portal;
    }
}
