using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, played frame by frame as the host would.</summary>
static class Scenes
{
    public static ExampleScene New()
    {
        PlayerPrefs.DeleteAll();
        return ExampleScene.Build();
    }

    /// <summary>A new scene flown through its intro, with the enemy plane away so that every
    /// bullet is the player's.</summary>
    public static ExampleScene InPlay()
    {
        var scene = New();
        scene.EnemyPlane.gameObject.SetActive(false);
        for (int i = 0; i < 1000 && scene.Level.CurrentStatus != LevelController.LevelStatuses.Play; i++) scene.Step();
        Assert.Equal(LevelController.LevelStatuses.Play, scene.Level.CurrentStatus);
        return scene;
    }

    public static void Run(this ExampleScene scene, float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / ExampleScene.FrameTime); i++) scene.Step();
    }

    public static Bullet[] Bullets(string name = null)
    {
        return UnityEngine.Object.FindObjectsOfType<Bullet>().Where(b => name == null || b.name == name + "(Clone)").ToArray();
    }

    public static int Shown(this ExampleScene scene, string text)
    {
        return scene.Interface.Texts.Count(t => t.Key == text);
    }

    /// <summary>The ship's bank about z in degrees; negative is to the right.</summary>
    public static float Bank(Transform transform)
    {
        var up = transform.rotation * Vector3.up;
        return (float)(Math.Atan2(-up.x, up.y) * 180 / Math.PI);
    }
}
