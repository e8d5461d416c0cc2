// The seven obstacle prefabs.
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

// How a skin is unlocked.
public enum Skins
{
    Free,
    bestScore,
    PlaysAmount,
    GetSocial,
    EggSkin
}

// Each sound's resource path is "EnumSound/<value>".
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

// (int)way is how many more lanes a road object covers above its own.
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
