/*
 * Component helpers for GameObject: get a component or add it if absent, and get a component from
 * a child found by a path under the object's transform.
 */
using UnityEngine;

namespace Game.Assets.Scripts.Common
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static T GetComponent<T>(this GameObject gameObject, string childPath) where T : Component
        {
            var child = gameObject.transform.Find(childPath);
            // Returns null when no child matches the path.
            return child == null ? null : child.GetComponent<T>();
        }
    }
}
