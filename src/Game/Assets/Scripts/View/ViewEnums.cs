namespace Game.Assets.Scripts.View
{
    public enum LocoState
    {
        Idle,
        Move,
        Jump,
        Death
    }

    // The raptor's lanes from the top: first, second, third.
    public enum PathIDs
    {
        first,
        second,
        third
    }
}

namespace Game.Assets.Scripts.View.Shadows
{
    public enum ShadowType
    {
        Loco,
        TripleWallInAir
    }
}
