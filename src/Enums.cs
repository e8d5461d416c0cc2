/// <summary>
/// Game-wide enumerations: obstacle and egg kinds, skin unlock kinds, sound IDs, road lane spans
/// and main-menu states.
/// </summary>
public enum ObstacleTypes
{
    Wall,
    DoubleWallYellow,
    DoubleWallBlue,
    TripleWall,
    TripleWallInAir,
    HighWall,
    DoubleHighWall
}

public enum EggsTypes
{
    Simple,
    Special,
    Gold
}

public enum Skins
{
    Free,
    bestScore,
    PlaysAmount,
    GetSocial,
    EggSkin
}

public enum EnumSound
{
    LocoJump,
    LocoHit,
    LocoDie,
    CoinCollected,
    EggCrack,
    EggOpen,
    BackgroundGameLow,
    BackgroundGameHigh
}

/// <summary>
/// Read as lanes covered minus one: the example host prints (int)way + 1, so tree covers 3 lanes.
/// </summary>
public enum Ways
{
    one,
    two,
    tree
}

public enum MainMenuPanelState
{
    IntroName,
    PressStart,
    ReplayGame,
    InGame
}
