using UnityEngine;

public class LevelController : MonoBehaviour
{
    public enum LevelStatuses
    {
        IntroSpaceMove,
        Play,
        End
    }

    public enum LevelModes
    {
        Enemies,
        Asteroids
    }

    public LevelStatuses CurrentStatus = LevelStatuses.IntroSpaceMove;
    public LevelModes CurrentMode = LevelModes.Enemies;
    public int Bonus;

    public void SetLevelStatus(LevelStatuses status)
    {
        CurrentStatus = status;
    }

    public void BeginTransitionToAsteroidMode()
    {
        CurrentMode = LevelModes.Asteroids;
    }

    /// <summary>
    /// bonus is the value the exit portal showed; it is kept for the enemy mode that follows.
    /// </summary>
    public void BeginTransitionToEnemyMode(int bonus)
    {
        CurrentMode = LevelModes.Enemies;
        Bonus = bonus;
    }
}
