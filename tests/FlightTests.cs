/*
 * Fly a fresh scene frame by frame to check the intro descent, steering by arrow keys or phone
 * tilt, and the turbo button. Each test starts from Scenes.New or Scenes.InPlay and sets static
 * input state such as Input.held, Input.acceleration or Application.platform. It then advances
 * time with Step or Run and reads the ship's transform, the interface and the level status.
 */
using System;
using UnityEngine;
using Xunit;

public class FlightTests
{
    [Fact]
    public void IntroEasesTheShipInFromTheIntroSpotUntilPlay()
    {
        var scene = Scenes.New();
        scene.Step();
        // The first frame puts the ship above 9 on y, so the intro has height to descend from.
        Assert.True(scene.Player.transform.position.y > 9);

        float distance = scene.Interface.DistanceTraveled;
        // The loop has no frame cap and ends only when the status changes, and every intro frame
        // must add to the distance shown.
        while (scene.Level.CurrentStatus == LevelController.LevelStatuses.IntroSpaceMove)
        {
            scene.Step();
            Assert.True(scene.Interface.DistanceTraveled > distance);
            distance = scene.Interface.DistanceTraveled;
        }

        Assert.Equal(LevelController.LevelStatuses.Play, scene.Level.CurrentStatus);
        // Once in Play, the ship has come down to just above zero height.
        Assert.True(scene.Player.transform.position.y < 0.1f);
    }

    [Fact]
    public void ArrowKeysSteerToTheBoundsAndBankWhileFlyingForward()
    {
        var scene = Scenes.InPlay();
        var ship = scene.Player.transform;
        float z = ship.position.z;

        Input.held.Add("RightArrow");
        scene.Run(3);
        // Three seconds of right arrow pin x between 1.7 and 1.75 and bank the ship 45 degrees
        // right, negative in Scenes.Bank. They also carry it 9 forward in z, which is 3 per
        // second.
        Assert.InRange(ship.position.x, 1.7f, 1.75f);
        Assert.Equal(-45, Scenes.Bank(ship), 0);
        Assert.Equal(z + 9, ship.position.z, 1);

        // Held keys stay in Input.held between Run calls, so the right arrow is cleared before the
        // left is pressed.
        Input.held.Clear();
        Input.held.Add("LeftArrow");
        scene.Run(3);
        Assert.InRange(ship.position.x, -1.75f, -1.7f);
        Assert.Equal(45, Scenes.Bank(ship), 0);

        Input.held.Clear();
        scene.Run(3);
        // With no key held for three seconds, the bank returns to level.
        Assert.Equal(0, Scenes.Bank(ship), 0);
    }

    [Fact]
    public void OnAPhoneTiltSteersAndBanksAndATouchFires()
    {
        var scene = Scenes.InPlay();
        // A tilt of 0.5 on x steers to the same bound as the arrow key but banks to 90 degrees
        // rather than 45. A single default touch is enough to fire.
        Application.platform = RuntimePlatform.Android;
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Input.touches = new Touch[1];
        scene.Run(3);

        Assert.InRange(scene.Player.transform.position.x, 1.7f, 1.75f);
        Assert.Equal(-90, Scenes.Bank(scene.Player.transform), 0);
        Assert.NotEmpty(Scenes.Bullets());
    }

    [Fact]
    public void TurboTriplesTheSpeedThenCoolsDownBeforeItIsReadyAgain()
    {
        var scene = Scenes.InPlay();
        var player = scene.Player;
        // The button starts enabled, and its ready message has already been shown once when play
        // begins.
        Assert.True(player.TurboButton.isEnabled);
        Assert.Equal(1, scene.Shown("Turbo Ready!"));

        UICamera.Click(player.TurboButton.collider);
        scene.Run(0.5f);
        Assert.False(player.TurboButton.isEnabled);
        // Half a second after the click, VerticleSpeed has tripled from 3 to 9 and all six engine
        // particle systems start larger than 0.5.
        Assert.Equal(9, player.VerticleSpeed);
        var engines = player.GetComponentsInChildren<ParticleSystem>();
        Assert.Equal(6, engines.Length);
        Assert.All(engines, e => Assert.True(e.startSize > 0.5f));

        // One second past TurboDuration, speed and engine size are back to normal.
        scene.Run(player.TurboDuration + 1);
        Assert.Equal(3, player.VerticleSpeed);
        Assert.All(engines, e => Assert.Equal(0.5f, e.startSize));

        // The button is still off at TurboDuration + TurboCooldown - 0.5 seconds after the click
        // and is on again a second later. The ready message then shows a second time.
        scene.Run(player.TurboCooldown - 2);
        Assert.False(player.TurboButton.isEnabled);
        scene.Run(1);
        Assert.True(player.TurboButton.isEnabled);
        Assert.Equal(2, scene.Shown("Turbo Ready!"));
    }
}
