/*
 * Global debug switches; by default the character is allowed to die.
 */
namespace Game.Assets.Scripts.View
{
    public static class CheatsManager
    {
        public static bool ShowTutorialEveryRace;
        public static bool LocoCanDie = true;
    }
}
