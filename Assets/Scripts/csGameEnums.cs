/// <summary>
/// Values are cast from numbers: the wave profiles, csGameSettings' random lists and a party's
/// 1..8 all name types by number.
/// </summary>
public enum ObjectType
{
    None = 0,
    Apple = 1,
    Banana = 2,
    Kiwi = 3,
    Orange = 4,
    Peach = 5,
    Pear = 6,
    Pineapple = 7,
    Strawberry = 8,
    Watermelon = 9,
    Bomb = 10,
    Frozen = 11,
    DoubleScore = 12,
    Party = 13,
    Blueberry = 14,
    LianPu = 20,
    Random1 = 21,
    Random2 = 22,
    Random3 = 23,
    Random4 = 24,
    Random5 = 25,
    Random6 = 26
}

/// <summary>
/// Saved by number in SwordInfo; a sword's rack slot is its value minus 1.
/// </summary>
public enum Sword
{
    None = 0,
    Normal0 = 1,
    Normal1 = 2,
    Freeze = 3,
    Combo = 4,
    Lucky = 5
}

/// <summary>
/// Saved by number in SwordInfo; 1, a sword on its rack, has no name.
/// </summary>
public enum SwordState
{
    UnInitialized = 0,
    InHandLeft = 2,
    InHandRight = 3
}

public enum GameState
{
    Logo,
    MainMenu,
    Gaming,
    Pause,
    GameOver
}

public enum SceneType
{
    Null = 0,
    MainMenu,
    ClassicModel,
    FreeModel,
    TimeModel
}

public enum FruitState
{
    Normal = 0,
    Sliced,
    Impaled,
    Flicking
}

/// <summary>
/// The first field of a wave line in the profiles.
/// </summary>
public enum LaunchType
{
    Settled = 0,
    RandomL = 1,
    BackToW = 2
}

/// <summary>
/// Stored by number in PlayerPrefs; each name is also the file name under Localization.
/// </summary>
public enum Language
{
    English = 0,
    Chinese = 1
}

/// <summary>
/// Values of csGameSettings.m_InPartyState: 0 no party, 1 a party starts, 2 a party runs.
/// </summary>
public static class PartyState
{
    public const int Null = 0;
}
