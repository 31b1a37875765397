// Stand-in for Unity (not Unity itself): the player loop. It holds the active scene, builds scenes
// through the builders that a host registers, runs frames (Start, Update, coroutines, deferred
// Destroy, scene loads) and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        public static int frameCount { get; private set; }
        public static string activeScene { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static bool HasScene(string name) => builders.ContainsKey(name);

        internal static void RequestScene(string name)
        {
            if (HasScene(name)) pendingScene = name;
            else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>Replaces the scene at once: builds it, then wakes its behaviours.</summary>
        public static void LoadScene(string name)
        {
            // The old objects are dropped with no OnDisable or OnDestroy message, unlike Unity,
            // which sends those when a scene unloads.
            roots.Clear();
            coroutines.Clear();
            doomed.Clear();
            pendingScene = null;
            activeScene = name;
            builders[name]();
            // Awake reaches behaviours on inactive objects too, unlike Unity, which wakes a
            // behaviour only once its object is active.
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>().ToList()) Awake(behaviour);
        }

        /// <summary>Takes a built object out of the scene so that it serves as a prefab only.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            RemoveRoot(gameObject);
            return gameObject;
        }

        internal static void AddRoot(GameObject gameObject) => roots.Add(gameObject);
        internal static void RemoveRoot(GameObject gameObject) => roots.Remove(gameObject);

        public static IEnumerable<GameObject> SceneObjects()
        {
            Stack<Transform> open = new Stack<Transform>(roots.Select(root => root.transform).Reverse());
            while (open.Count > 0)
            {
                Transform next = open.Pop();
                yield return next.gameObject;
                for (int i = next.children.Count - 1; i >= 0; i--) open.Push(next.children[i]);
            }
        }

        public static IEnumerable<T> FindAll<T>()
        {
            return SceneObjects().ToList().SelectMany(gameObject => gameObject.components.OfType<T>());
        }

        public static void Frame()
        {
            frameCount++;
            Input.BeginFrame();
            List<MonoBehaviour> live = FindAll<MonoBehaviour>().Where(Runs).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Only Awake, Start and Update are sent here, unlike Unity, which also sends messages
            // such as OnEnable, LateUpdate and OnDestroy.
            foreach (MonoBehaviour behaviour in live.Where(Runs)) Send(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.startFrame < frameCount) Step(coroutine);
            }
            coroutines.RemoveAll(coroutine => coroutine.stopped);
            foreach (GameObject gameObject in doomed)
            {
                gameObject.destroyed = true;
                if (gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
                else RemoveRoot(gameObject);
            }
            doomed.Clear();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = owner, startFrame = frameCount };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>Every yield waits one frame.</summary>
        static void Step(Coroutine coroutine)
        {
            // A destroyed owner's coroutines end with it, as in Unity.
            if (coroutine.owner.gameObject.destroyed) coroutine.stopped = true;
            if (coroutine.stopped) return;
            try
            {
                if (!coroutine.routine.MoveNext()) coroutine.stopped = true;
            }
            catch (Exception e)
            {
                coroutine.stopped = true;
                Debug.LogException(e);
            }
        }

        internal static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject ?? (obj as Component)?.gameObject;
            if (gameObject != null) doomed.Add(gameObject);
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Copies the object with its children and components; references that point inside the
        /// copied hierarchy are pointed at the copies. Copies wake at once.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is not Component source || source is Transform) continue;
                foreach (FieldInfo field in ScriptFields(source.GetType()))
                {
                    // Every field is copied, private ones included, and a list or array is shared
                    // with the original, unlike Instantiate, which copies only serialized fields
                    // and gives the copy its own lists.
                    object value = field.GetValue(source);
                    if (value is Object target && map.TryGetValue(target, out Object mapped)) value = mapped;
                    else if (value is UnityEventBase) value = Activator.CreateInstance(value.GetType());
                    field.SetValue(pair.Value, value);
                }
            }
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>().ToList()) Awake(behaviour);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (; type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }
    }
}
