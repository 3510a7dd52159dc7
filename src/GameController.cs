public class GameController
{
    private static readonly GameController Instance = new GameController();

    // Added to every portal's step each frame.
    public float SpeedMultiplier;

    public static GameController GetInstance()
    {
        return Instance;
    }
}
