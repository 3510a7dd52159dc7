/// <summary>
/// Bonuses as fractions added on top of the base stats: 0.1 is ten percent more.
/// </summary>
public class PlayerAttributes
{
    public float Barrage;
    public float Health;
    public float Energy;
    public float Speed;
}
