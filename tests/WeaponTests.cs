/*
 * Hold Fire1 or click buttons through UICamera on an in-play scene with the enemy plane away, then
 * count the bullets in the scene by prefab name with Scenes.Bullets. The tests check each weapon
 * level's volley, bounce angles, energy cost and recharge, score-driven upgrades and the barrage.
 * Counts include every shot still in the scene, so the barrage test records what was fired before
 * it and skips those.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// Each row gives a weapon level and the plain, laser and tracking bullets in its first volley.
    /// Levels 4 and 5 swap one plain shot for a laser or a tracking shot.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 0, 0)]
    [InlineData(2, 3, 0, 0)]
    [InlineData(3, 4, 0, 0)]
    [InlineData(4, 3, 1, 0)]
    [InlineData(5, 3, 0, 1)]
    public void EachWeaponLevelFiresItsShotsFromThePool(int level, int bullets, int lasers, int tracking)
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        player.WeaponLevel = level;
        Input.held.Add("Fire1");
        // At most 20 frames are stepped, stopping as soon as any shot appears, so only the first
        // volley is counted.
        for (int i = 0; i < 20 && Scenes.Bullets().Length == 0; i++) scene.Step();

        Assert.Equal(bullets, Scenes.Bullets("Bullet").Length);
        Assert.Equal(lasers, Scenes.Bullets("LaserBullet").Length);
        Assert.Equal(tracking, Scenes.Bullets("TrackingBullet").Length);
        // All player shots have the Light source. Lasers move at half of BulletSpeed and tracking
        // shots at three quarters.
        Assert.All(Scenes.Bullets(), b => Assert.Equal(Bullet.BulletSourceType.Light, b.BulletSource));
        Assert.All(Scenes.Bullets("Bullet"), b => Assert.Equal(player.BulletSpeed, b.CurrentSpeed));
        Assert.All(Scenes.Bullets("LaserBullet"), b => Assert.Equal(player.BulletSpeed * 0.5f, b.CurrentSpeed));
        Assert.All(Scenes.Bullets("TrackingBullet"), b => Assert.Equal(player.BulletSpeed * 0.75f, b.CurrentSpeed));

        // One more frame must carry a shot forward in z.
        var bullet = Scenes.Bullets()[0];
        float z = bullet.transform.position.z;
        scene.Step();
        Assert.True(bullet.transform.position.z > z);
    }

    [Fact]
    public void BounceShotsTurnLeftAndRightInTurn()
    {
        var scene = Scenes.InPlay();
        scene.Player.WeaponLevel = 3;
        Input.held.Add("Fire1");
        scene.Run(0.5f);

        // Level 3 over half a second yields two turned shots. 0.259 is the sine of 15 degrees, and
        // opposite signs show one shot turned each way.
        var turns = Scenes.Bullets().Select(b => b.transform.forward.x).Where(x => Math.Abs(x) > 0.1f).ToArray();
        Assert.Equal(2, turns.Length);
        Assert.All(turns, x => Assert.Equal(0.259f, Math.Abs(x), 2));
        Assert.True(turns[0] * turns[1] < 0);
    }

    [Fact]
    public void AShotNeedsMoreEnergyThanItCostsAndEnergyRechargesToItsMax()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        float recharge = player.EnergyRechargePerSecond;
        // Recharge is stopped so energy is only what the test sets. Exactly one shot's cost fires
        // nothing in a second, while 1.5 times the cost fires one volley of two and adds 1 to the
        // barrage meter.
        player.EnergyRechargePerSecond = 0;
        player.CurrentEnergyAmount = player.EnergyUsePerShot;
        Input.held.Add("Fire1");
        scene.Run(1);
        Assert.Empty(Scenes.Bullets());

        player.CurrentEnergyAmount = player.EnergyUsePerShot * 1.5f;
        scene.Run(1);
        Assert.Equal(2, Scenes.Bullets().Length);
        Assert.Equal(1, player.BarrageMeterCount);

        // With recharge restored and fire released, ten seconds refill energy to EnergyMax and no
        // further.
        player.EnergyRechargePerSecond = recharge;
        Input.held.Clear();
        scene.Run(10);
        Assert.Equal(player.EnergyMax, player.CurrentEnergyAmount);
    }

    [Fact]
    public void TheScoreRaisesTheWeaponLevelAtItsThresholdsUpToTheMax()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        // The weapon level follows the score on the next frames: 5000 gives level 2 with its
        // message and 20000 gives level 3. int.MaxValue stops at WeaponLevelMax.
        scene.Run(0.1f);
        Assert.Equal(1, player.WeaponLevel);

        scene.Interface.Score = 5000;
        scene.Run(0.1f);
        Assert.Equal(2, player.WeaponLevel);
        Assert.Equal(1, scene.Shown("Weapons Upgraded (Level 2)"));

        scene.Interface.Score = 20000;
        scene.Run(0.1f);
        Assert.Equal(3, player.WeaponLevel);

        scene.Interface.Score = int.MaxValue;
        scene.Run(0.1f);
        Assert.Equal(player.WeaponLevelMax, player.WeaponLevel);
    }

    [Fact]
    public void AClickOnTheReadyBarrageButtonFiresFiftyVolleysOfEight()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        // With the meter not full, clicking the barrage button or the player fires nothing and
        // leaves the camera still.
        UICamera.Click(player.BarrageButton.collider);
        UICamera.Click(player.collider);
        scene.Run(1);
        Assert.Empty(Scenes.Bullets());
        Assert.Equal(0, scene.CameraController.Shake);

        // Once the meter is full, the button becomes enabled on a frame with Fire1 held. Shots
        // fired meanwhile are counted so they can be skipped.
        player.BarrageMeterCount = player.BarrageMeterMax;
        Input.held.Add("Fire1");
        for (int i = 0; i < 20 && !player.BarrageButton.isEnabled; i++) scene.Step();
        Input.held.Clear();
        Assert.Equal(1, scene.Shown("Barrage Ready!"));
        int fired = Scenes.Bullets().Length;

        UICamera.Click(player.BarrageButton.collider);
        Assert.False(player.BarrageButton.isEnabled);
        // The click disables the button at once and shakes the camera between 100 and 200. Within
        // 0.3 seconds, one volley of eight appears near the player's height.
        Assert.InRange(scene.CameraController.Shake, 100, 200);
        scene.Run(0.3f);
        var volley = Scenes.Bullets().Skip(fired).ToArray();
        Assert.Equal(8, volley.Length);
        Assert.All(volley, b => Assert.InRange(b.transform.position.y - player.transform.position.y, -0.5f, 0.5f));

        // Fire held while the barrage runs, with no energy to shoot, still checks the full meter.
        player.CurrentEnergyAmount = 0;
        player.EnergyRechargePerSecond = 0;
        Input.held.Add("Fire1");
        scene.Run(1);
        Input.held.Clear();
        // During the barrage the button stays disabled and the ready message is not shown again.
        Assert.False(player.BarrageButton.isEnabled);
        Assert.Equal(1, scene.Shown("Barrage Ready!"));

        // After 13 more seconds, all 50 volleys of eight have been added to the earlier shots and
        // the meter is back to zero.
        scene.Run(13);
        Assert.Equal(fired + 50 * 8, Scenes.Bullets().Length);
        Assert.Equal(0, player.BarrageMeterCount);
    }
}
