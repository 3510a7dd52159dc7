using System.Collections.Generic;
using UnityEngine;

public class GUInterface : MonoBehaviour
{
    public float DistanceTraveled;
    public int Score;

    /// <summary>
    /// Every text shown, in order, each with the value it was added with.
    /// </summary>
    public readonly List<KeyValuePair<string, float>> Texts = new List<KeyValuePair<string, float>>();

    public int GetScore()
    {
        return Score;
    }

    public void AddText(string text, float value)
    {
        Texts.Add(new KeyValuePair<string, float>(text, value));
    }

    public void AddAchievementText(string text, float value)
    {
        AddText(text, value);
    }
}
