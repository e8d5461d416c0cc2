namespace Game.Assets.Scripts.View
{
    public enum LocoState
    {
        Idle,
        Move,
        Jump,
        Death
    }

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
