namespace Game.Assets.Scripts.View
{
    public static class Dictionaries
    {
        public static string AssetFileFormat { get { return string.Format(".asset"); } }
        public static string ResourceFolderPath { get { return string.Format("Assets/Resources"); } }
        public static string LevelSettingName { get { return string.Format("LevelSetting"); } }
        public static string AdSettingName { get { return string.Format("AdSetting"); } }
    }
}
