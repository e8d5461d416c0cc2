/*
 * Fixed strings for the asset file extension, the resources folder path and the names of the level
 * and ad setting assets.
 */
namespace Game.Assets.Scripts.View
{
    public static class Dictionaries
    {
        public static string AssetFileFormat { get { return ".asset"; } }
        public static string ResourceFolderPath { get { return "Assets/Resources"; } }
        public static string LevelSettingName { get { return "LevelSetting"; } }
        public static string AdSettingName { get { return "AdSetting"; } }
    }
}
