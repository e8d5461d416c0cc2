/*
 * Typed profile settings backed by UnityStorage, with per-key defaults registered in the
 * constructor. Each property reads through TemplatedGet, which hands the getter the registered
 * default for its key, or the type's default when none is registered. Setters write straight
 * through, and SaveAll asks UnityStorage to persist.
 */
using System;
using System.Collections.Generic;

namespace Game.Assets.Scripts.Core.Storage.Managers
{
    public abstract class ProfileStorageManager
    {
        private const string FirstLaunchKey = "FirstLaunch";
        private const string ShowTutorialKey = "ShowTutorial";

        private readonly Dictionary<string, object> defaultValues = new Dictionary<string, object>();

        protected ProfileStorageManager()
        {
            AddDefaultValue(FirstLaunchKey, true);
            AddDefaultValue(ShowTutorialKey, true);
        }

        public bool FirstLaunch
        {
            get { return TemplatedGet<bool>(UnityStorage.GetBool, FirstLaunchKey); }
            set { TemplatedSet(UnityStorage.SetBool, FirstLaunchKey, value); }
        }

        public bool ShowTutorial
        {
            get { return TemplatedGet<bool>(UnityStorage.GetBool, ShowTutorialKey); }
            set { TemplatedSet(UnityStorage.SetBool, ShowTutorialKey, value); }
        }

        /// <summary>
        /// Registering the same key again replaces the earlier default.
        /// </summary>
        protected void AddDefaultValue(string key, object value)
        {
            defaultValues[key] = value;
        }

        protected T TemplatedGet<T>(Func<string, T, T> getter, string key)
        {
            object defaultValue;
            // The cast to T throws if the registered default has a different type; FirstLaunch and
            // ShowTutorial both default to true.
            return getter(key, defaultValues.TryGetValue(key, out defaultValue) ? (T)defaultValue : default(T));
        }

        protected void TemplatedSet<T>(Action<string, T> setter, string key, T value)
        {
            setter(key, value);
        }

        public void SaveAll()
        {
            UnityStorage.Save();
        }
    }
}
