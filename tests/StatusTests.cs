/*
 * Start each timed effect on the player directly (EMP, fire, shield) and change health through
 * AddHealth. The tests check the timers, the on-screen messages counted with Shown, whether the
 * effect objects are active, and the wreck at zero health. Time passes only through Step and Run,
 * so each assertion sits at a chosen offset from when its effect began.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StatusTests
{
    [Fact]
    public void EmpStopsShootingUntilItsTimerEndsAndARepeatHitResetsIt()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        player.BeginEMPEffect();
        Input.held.Add("Fire1");
        scene.Run(2);
        // The repeat hit at two seconds shows no second message. With Fire1 held, weapons stay off
        // for two more seconds and are back within 3.5 seconds of the repeat hit.
        player.BeginEMPEffect();
        scene.Run(2);
        Assert.Equal(1, scene.Shown("Weapons disabled!"));
        Assert.True(player.ElectrifiedEffect.gameObject.activeSelf);
        Assert.Empty(Scenes.Bullets());

        scene.Run(1.5f);
        Assert.False(player.ElectrifiedEffect.gameObject.activeSelf);
        Assert.NotEmpty(Scenes.Bullets());
    }

    [Fact]
    public void BurningDamagesPerSecondUntilItsTimerEnds()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        player.BeginFireEffect();
        scene.Run(1);
        Assert.Equal(1, scene.Shown("Burning (DOT)"));
        Assert.True(player.FireEffect.gameObject.activeSelf);
        // After one second, exactly one DamagePerSecond has been taken from full health.
        Assert.Equal(player.HealthMax - player.DamagePerSecond, player.Health, 1);

        // After four seconds in all, the fire is out and the total loss is DamagePerSecond times
        // OnFireTimeMax. The next second takes nothing more.
        scene.Run(3);
        Assert.False(player.FireEffect.gameObject.activeSelf);
        float health = player.Health;
        Assert.Equal(player.HealthMax - player.DamagePerSecond * player.OnFireTimeMax, health, 0);
        scene.Run(1);
        Assert.Equal(health, player.Health);
    }

    [Fact]
    public void ShieldTimesAddUpAndTheShieldBlocksDamageButNotHealing()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        player.Health = 300;
        // Two one-second shields add up: the shield is on at 1.5 seconds with its message shown
        // once, and off at 2.5.
        player.BeginShieldEffect(1);
        player.BeginShieldEffect(1);
        scene.Run(1.5f);
        Assert.Equal(1, scene.Shown("Shield On!"));
        Assert.True(player.ShieldEffect.gameObject.activeSelf);
        // While shielded, the loss of 100 is ignored and the gain of 50 applies, so 300 becomes
        // 350. Unshielded, the same loss takes 350 to 250.
        player.AddHealth(-100);
        player.AddHealth(50);
        Assert.Equal(350, player.Health);

        scene.Run(1);
        Assert.False(player.ShieldEffect.gameObject.activeSelf);
        player.AddHealth(-100);
        Assert.Equal(250, player.Health);
    }

    [Fact]
    public void HealingStopsAtTheMaxAndHealthLowShowsOnceUntilHealthClimbsBack()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        // Healing past the max clamps Health to HealthMax.
        player.AddHealth(1000);
        Assert.Equal(player.HealthMax, player.Health);

        // Two drops below the low mark show Health Low only once. Healing 300 and losing it again
        // shows it a second time, so the warning rearms after health climbs back.
        player.AddHealth(-500);
        player.AddHealth(-10);
        Assert.Equal(1, scene.Shown("Health Low"));

        player.AddHealth(300);
        player.AddHealth(-300);
        Assert.Equal(2, scene.Shown("Health Low"));
    }

    [Fact]
    public void AtNoHealthTheShipIsWreckedAndTheLevelEnds()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        // A loss of 1000 ends the level within one frame, hides the ship model, and spawns debris,
        // the ship's wreck and an explosion.
        player.AddHealth(-1000);
        scene.Step();
        var at = player.transform.position;

        Assert.Equal(LevelController.LevelStatuses.End, scene.Level.CurrentStatus);
        Assert.False(player._playerShip.gameObject.activeSelf);
        var wreck = Wreck();
        Assert.Equal(new[] { "Debris(Clone)", "Ship_07Destroyed(Clone)", "Explosion(Clone)" }, wreck.Select(t => t.name));
        // The explosion sits at the ship's depth, and the debris and wreck are thrown with
        // vertical velocity.
        Assert.Equal(at.z, wreck[2].position.z);
        Assert.All(wreck.Take(2), t => Assert.NotEqual(0f, t.rigidbody.velocity.y));

        // After 3.1 more seconds, the player has not moved in z and only the explosion clone
        // remains.
        scene.Run(3.1f);
        Assert.Equal(at.z, player.transform.position.z);
        Assert.Equal(new[] { "Explosion(Clone)" }, Wreck().Select(t => t.name));
    }

    /// <summary>The clones in the scene that are not bullets.</summary>
    private static Transform[] Wreck()
    {
        // Bullets are left out so that shots still in flight are not counted as wreckage.
        return Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)") && !t.GetComponent<Bullet>()).ToArray();
    }
}
