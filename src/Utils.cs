using System.Collections.Generic;

public static class Utils
{
    // PlayerPrefs keys of the ship and the pilot chosen in the menus.
    public const string SelectedShip = "SelectedShip";
    public const string SelectedPilot = "SelectedPilot";

    // The pilot flown when none is chosen.
    public const string General = "General";

    public static readonly Dictionary<string, PlayerAttributes> AttributBonusesByName = new Dictionary<string, PlayerAttributes>
    {
        { "Ship_07", new PlayerAttributes() },
        { "Ship_11", new PlayerAttributes { Speed = 0.1f, Energy = 0.2f } },
        { "Ship_15", new PlayerAttributes { Health = 0.2f, Barrage = -0.2f } },
        { General, new PlayerAttributes { Health = 0.1f } },
    };

    public static readonly PlayerAttributes RegisteredBonus = new PlayerAttributes { Barrage = 0.1f, Health = 0.1f, Energy = 0.1f, Speed = 0.1f };
}
