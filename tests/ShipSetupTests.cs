/*
 * Check that the ship and pilot names stored in PlayerPrefs before the first Step decide which
 * ship prefab is cloned under the player and which wreck becomes PlaneGib. They also decide the
 * stats that follow from the bonuses. Scenes.New clears PlayerPrefs, so the selections are set
 * after it and take effect on the first frame.
 */
using UnityEngine;
using Xunit;

public class ShipSetupTests
{
    [Fact]
    public void SelectedShipAndPilotAreSpawnedWithHiddenEffectsAndTheirBonuses()
    {
        var scene = Scenes.New();
        PlayerPrefs.SetString(Utils.SelectedShip, "Ship_11");
        PlayerPrefs.SetString(Utils.SelectedPilot, Utils.General);
        scene.Step();

        var player = scene.Player;
        Assert.Equal("Ship_11(Clone)", player._playerShip.name);
        Assert.Same(player.transform, player._playerShip.parent);
        Assert.Same(player.Ship_11Destroyed, player.PlaneGib);
        foreach (var effect in new[] { player.FireEffect, player.ElectrifiedEffect, player.ShieldEffect })
        {
            Assert.Same(player._playerShip, effect.parent);
            Assert.False(effect.gameObject.activeSelf);
        }

        // Ship_11 gives Speed 0.1 and Energy 0.2, General Health 0.1; "isrgst" is never set, so
        // the registered bonus (0.1 more of each) is not added.
        Assert.Equal(0.055f, player.HorizontalSpeed, 4);
        // The figures fit base values scaled by the bonuses: 500 × 1.1 gives 550 health, 1.0 × 1.2
        // gives 1.2 energy and 0.05 × 1.1 gives 0.055 speed. Health starts full.
        Assert.Equal(11, player.BulletSpeed);
        Assert.Equal(550f, player.HealthMax, 2);
        Assert.Equal(550f, player.Health, 2);
        Assert.Equal(1.2f, player.EnergyMax, 4);
        Assert.Equal(50f, player.BarrageMeterMax, 4);
    }

    [Fact]
    public void WithNothingSelectedTheShipIsShip07()
    {
        var scene = Scenes.New();
        scene.Step();

        // With PlayerPrefs emptied and nothing set, Ship_07 and its own wreck are used.
        Assert.Equal("Ship_07(Clone)", scene.Player._playerShip.name);
        Assert.Same(scene.Player.Ship_07Destroyed, scene.Player.PlaneGib);
    }
}
