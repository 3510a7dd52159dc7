/*
 * Run the scene without the in-play helper and check the portals' mode changes, the enemy plane's
 * flight and fire, and a rotating object. Portals are driven by sending OnTriggerEnter by hand
 * with a chosen collider, so a test controls which collider enters.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void PortalsChangeTheModeOnceWhenThePlayerEntersThem()
    {
        var scene = Scenes.New();
        scene.Step();
        // After one Step, the exit sits at 60 less twice FrameTime and is labelled X3 Bonus.
        Assert.Equal(60 - 2 * ExampleScene.FrameTime, scene.Exit.transform.position.z, 4);
        Assert.Equal("X3 Bonus", scene.Exit.transform.Find("Label").GetComponent<UILabel>().text);

        // The turbo button's collider is not the player's, so its trigger gives no bonus.
        scene.Exit.gameObject.SendMessage("OnTriggerEnter", scene.Player.TurboButton.collider);
        Assert.Equal(0, scene.Level.Bonus);

        // Frames run until the mode leaves Enemies, and then the mode is forced back. Entering the
        // entrance leaves the mode unchanged, and a frame later the entrance object is gone.
        for (int i = 0; i < 1000 && scene.Level.CurrentMode == LevelController.LevelModes.Enemies; i++) scene.Step();
        scene.Level.CurrentMode = LevelController.LevelModes.Enemies;
        scene.Entrance.gameObject.SendMessage("OnTriggerEnter", scene.Player.collider);
        Assert.Equal(LevelController.LevelModes.Enemies, scene.Level.CurrentMode);
        scene.Step();
        Assert.False(scene.Entrance);

        // Reaching the exit sets Bonus to 3 without changing the mode.
        for (int i = 0; i < 1000 && scene.Level.Bonus == 0; i++) scene.Step();
        Assert.Equal(LevelController.LevelModes.Enemies, scene.Level.CurrentMode);
        Assert.Equal(3, scene.Level.Bonus);
    }

    [Fact]
    public void EnemyPlaneKeepsItsHeightAndDepthWithinItsBoundsAndFiresPairs()
    {
        var scene = Scenes.New();
        var plane = scene.EnemyPlane.transform;
        // For 5000 frames, the enemy plane holds y at 2 and z at 30 and stays within x of -2 to 2.
        // Its bullets come in pairs at speed 15.
        for (int i = 0; i < 5000; i++)
        {
            scene.Step();
            Assert.Equal(2, plane.position.y);
            Assert.Equal(30, plane.position.z);
            Assert.InRange(plane.position.x, -2, 2);
        }

        var bullets = Scenes.Bullets();
        Assert.NotEmpty(bullets);
        Assert.Equal(0, bullets.Length % 2);
        Assert.All(bullets, b => Assert.Equal(15, b.CurrentSpeed));

        // With NotDefined as its bullet type, the plane fires nothing more in 50 seconds.
        scene.EnemyPlane.BulletObject = ObjectPool.PoolableObjectType.NotDefined;
        scene.Run(50);
        Assert.Equal(bullets.Length, Scenes.Bullets().Length);
    }

    [Fact]
    public void SimpleRotationSettlesOnItsRotation()
    {
        var scene = Scenes.New();
        var rotator = scene.Rotator.transform;
        // After 0.1 second the rotator has begun turning, and after 10 more its forward points
        // along x.
        scene.Run(0.1f);
        Assert.InRange((rotator.rotation * Vector3.forward).x, 0.01f, 0.5f);

        scene.Run(10);
        var forward = rotator.rotation * Vector3.forward;
        Assert.Equal(1, forward.x, 3);
        Assert.Equal(0, forward.z, 3);
    }
}
