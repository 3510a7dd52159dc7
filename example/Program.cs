/*
 * Builds the example scene and drives it through a scripted run of held inputs, each step running
 * frames through Play and printing the level's and player's state. Input.held is read by the
 * scene's scripts, so a key added outside Hold stays pressed across steps until removed or
 * cleared. _textsShown makes each printed line list only the interface texts added since the line
 * before.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a short flight on the example scene with the input a player gives, printing one line per
/// step.
/// </summary>
public static class Program
{
    private static ExampleScene _scene;
    private static int _textsShown;

    public static void Main()
    {
        _scene = ExampleScene.Build();

        // 1000 seconds is only a bound; the step ends on the first check after the status leaves
        // IntroSpaceMove.
        Play("intro", () => _scene.Level.CurrentStatus != LevelController.LevelStatuses.IntroSpaceMove, 1000);
        Input.held.Add("Fire1");
        Hold("RightArrow", 1);
        Hold("LeftArrow", 2);
        Hold("UpArrow", 0.02f);
        Play("turbo", () => false, 1);
        Play("turbo ends", () => _scene.Player.VerticleSpeed <= 3, 1000);
        Play("fire until the barrage is ready", () => _scene.Player.BarrageButton.isEnabled, 5000);
        Input.held.Clear();
        Hold("DownArrow", 0.02f);
        Play("barrage (50 volleys)", () => false, 13.5f);
        _scene.Interface.Score = 5000;
        Play("score 5000", () => false, 0.1f);
    }

    private static void Hold(string key, float seconds)
    {
        Input.held.Add(key);
        Play(key, () => false, seconds);
        Input.held.Remove(key);
    }

    /// <summary>Runs frames until done or for seconds, then prints the step's line.</summary>
    private static void Play(string step, Func<bool> done, float seconds)
    {
        // done is checked before every frame, so a step whose condition already holds runs no
        // frame. With () => false the full span runs, e.g. 1 second is about 50 frames of 0.02.
        for (float time = 0; time < seconds && !done(); time += ExampleScene.FrameTime)
        {
            _scene.Step();
        }

        var player = _scene.Player;
        var texts = _scene.Interface.Texts.Skip(_textsShown).Select(t => t.Key).ToList();
        _textsShown += texts.Count;
        Console.WriteLine("{0,-32} {1,-5} {2,-9} bonus {3} pos {4} speed {5:F1} health {6:F0} energy {7:F2} weapon {8} bullets {9} {10}",
            step, _scene.Level.CurrentStatus, _scene.Level.CurrentMode, _scene.Level.Bonus, player.GetPlayerPosition(),
            player.VerticleSpeed, player.Health,
            player.CurrentEnergyAmount, player.WeaponLevel,
            UnityEngine.Object.FindObjectsOfType<Bullet>().Length,
            string.Join(", ", texts.Select(t => "\"" + t + "\"")));
    }
}
