// Stand-in for the Unity engine (not Unity's code): the scene, the message cycle, coroutines, Instantiate and
// 2D triggers, in their plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool BuildingAsset;
        private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> Touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go)
        {
            if (!go.asset)
            {
                Objects.Add(go);
            }
        }

        internal static void Clear()
        {
            foreach (var go in Objects.ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.components)
                {
                    c.destroyed = true;
                }
            }
            Objects.Clear();
            Coroutines.Clear();
            Touching.Clear();
        }

        // Messages are found by name, private ones and those of base classes included, as Unity does.
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = Find(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
                return null;
            }
        }

        private static MethodInfo Find(Type type, string name, int argCount)
        {
            if (Methods.TryGetValue((type, name), out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            Methods[(type, name)] = found;
            return found;
        }

        internal static void Activate(Component component)
        {
            if (!(component is MonoBehaviour mb))
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed)
            {
                Send(mb, "OnEnable");
            }
        }

        private static void Deactivate(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                foreach (var c in Coroutines.Where(c => c.owner == mb))
                {
                    c.done = true;
                }
                if (mb.enabled)
                {
                    Send(mb, "OnDisable");
                }
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToArray())
            {
                foreach (var go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        // Applies a change that may activate or deactivate a hierarchy, sending the messages for each object whose
        // active state in the hierarchy changed.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            var tree = Tree(root).ToList();
            var before = tree.Select(go => go.activeInHierarchy).ToList();
            change();
            if (root.asset)
            {
                return;
            }
            for (int i = 0; i < tree.Count; i++)
            {
                var now = tree[i].activeInHierarchy;
                if (now == before[i])
                {
                    continue;
                }
                foreach (var c in tree[i].components.ToArray())
                {
                    if (now)
                    {
                        Activate(c);
                    }
                    else
                    {
                        Deactivate(c);
                    }
                }
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            foreach (var each in Tree(go).Reverse().ToList())
            {
                var wasActive = each.activeInHierarchy;
                foreach (var c in each.components.ToArray())
                {
                    DestroyComponent(c, wasActive);
                }
                each.destroyed = true;
                Objects.Remove(each);
            }
            if (go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            DestroyComponent(c, c.gameObject.activeInHierarchy);
            c.gameObject.components.Remove(c);
        }

        private static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed)
            {
                return;
            }
            if (wasActive && !c.gameObject.asset)
            {
                Deactivate(c);
            }
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string invokeName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, invokeName = invokeName };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopInvokes(MonoBehaviour owner, string name)
        {
            foreach (var c in Coroutines.Where(c => c.owner == owner && c.invokeName == name))
            {
                c.done = true;
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.frame = Host.FrameCount;
            // Only WaitForSeconds sets a delay in this stub, so any other yielded value resumes on
            // the next frame. That includes WaitForEndOfFrame, WaitForFixedUpdate, a nested
            // IEnumerator and a Coroutine. Unity resumes WaitForEndOfFrame later in the same frame
            // and WaitForFixedUpdate after the next physics step, and it waits for a yielded
            // coroutine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (!c.done && (c.owner == null || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && c.frame < Host.FrameCount && c.resumeAt <= Time.time + 1e-5)
                {
                    Step(c);
                }
            }
            Coroutines.RemoveAll(c => c.done);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects.ToArray()
                .SelectMany(go => go.components.ToArray())
                .OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                .ToList();
        }

        internal static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in pending)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(b, routine, null);
                    }
                }
            }
        }

        internal static void SendAll(string message, params object[] args)
        {
            foreach (var b in Behaviours())
            {
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message, args);
                }
            }
        }

        // 2D triggers: a pair of enabled boxes that begin to overlap calls OnTriggerEnter2D on both objects.
        internal static void RunTriggers()
        {
            var boxes = Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider2D>())
                .Where(b => b.enabled)
                .ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            // Only pairs that newly overlap get a message, and that message is only
            // OnTriggerEnter2D. Unity also sends OnTriggerStay2D while a pair keeps overlapping
            // and OnTriggerExit2D when it separates, but this stub never sends either, and only
            // box colliders take part here.
            foreach (var pair in now.Where(p => !Touching.Contains(p)).ToList())
            {
                Enter(pair.Item1, pair.Item2);
                Enter(pair.Item2, pair.Item1);
            }
            Touching.Clear();
            Touching.UnionWith(now);
        }

        private static void Enter(Collider2D self, Collider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.destroyed && b.enabled)
                {
                    Send(b, "OnTriggerEnter2D", other);
                }
            }
        }

        // Instantiate: copies the whole hierarchy with the serialized fields of its components, then points every
        // reference into the original hierarchy at the copy's counterpart.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var sourceRoot = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var wasBuilding = BuildingAsset;
            BuildingAsset = true;
            var copyRoot = CloneTree(sourceRoot, map);
            BuildingAsset = wasBuilding;
            copyRoot.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    CopyFields((Component)pair.Key, c, map);
                }
            }
            var all = Tree(copyRoot).ToList();
            foreach (var go in all)
            {
                go.asset = BuildingAsset;
                Register(go);
            }
            if (parent != null)
            {
                copyRoot.transform.parentTransform = parent;
                parent.children.Add(copyRoot.transform);
            }
            if (!copyRoot.asset)
            {
                foreach (var go in all.Where(g => g.activeInHierarchy))
                {
                    foreach (var c in go.components.ToArray())
                    {
                        Activate(c);
                    }
                }
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            var t = source.transform is RectTransform ? copy.AddComponent<RectTransform>() : copy.transform;
            t.CopyLayout(source.transform);
            map[source.transform] = t;
            foreach (var c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = t;
                t.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField));
                    if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType
                && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any value that is not a Unity object, or an array or generic list of them, is
            // returned as is. The copy then shares that list, array or class instance with the
            // original, whereas Unity's Instantiate gives the copy its own copy of serialized
            // lists, arrays and serializable classes.
            return value;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string invokeName;
        internal bool done;
        internal int frame;
        internal double resumeAt;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
