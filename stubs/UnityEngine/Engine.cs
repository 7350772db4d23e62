// Stand-in for the Unity player loop: lifecycle messages by reflection, coroutines, Invoke,
// deferred Destroy, scene loading and Instantiate. The host-side members that Unity has no
// equivalent for are in the Host class at the end of this file, and only there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Queue<KeyValuePair<string, LoadSceneMode>> pendingLoads = new Queue<KeyValuePair<string, LoadSceneMode>>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string activeScene = string.Empty;
        internal static string buildingScene;
        internal static bool buildingPrefab;
        internal static int frameCount;
        internal static float time;
        /// <summary>
        /// Each frame advances game time by exactly 1/30 s, whatever real time passes, while Unity
        /// measures the length of each frame.
        /// </summary>
        internal const float DELTA_TIME = 1f / 30f;
        internal static event Action<float> frameTick;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Component> awakeQueue = new List<Component>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static readonly List<Action> whenBuilt = new List<Action>();
        private static int deferDepth;
        private static bool waking;

        internal static void Register(GameObject go)
        {
            if (!go.isPrefab)
                objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.isDestroyed).ToList();
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            var result = new List<GameObject> { go };
            foreach (var child in go.transform.children.ToList())
                result.AddRange(Subtree(child.gameObject));
            return result;
        }

        #region Lifecycle

        internal static void Call(Component component, string method)
        {
            var type = component.GetType();
            var key = type.FullName + "." + method;
            if (!methodCache.TryGetValue(key, out var info))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methodCache[key] = info;
            }
            if (info == null)
                return;
            try
            {
                info.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                // The exception is rethrown and ends the frame or call that caused it, whereas
                // Unity logs an exception thrown from a message and goes on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void ComponentAdded(Component component)
        {
            // A component added while others are being woken waits its turn in the queue, whereas
            // Unity runs its Awake and OnEnable inside AddComponent, before that call returns.
            if (deferDepth > 0 || waking)
                awakeQueue.Add(component);
            else
                Wake(component);
        }

        private static void Wake(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb == null || mb.isDestroyed || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled)
                return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var component in go.components.ToList())
            {
                var mb = component as MonoBehaviour;
                if (mb == null)
                    continue;
                if (active)
                    ComponentAdded(mb);
                else
                {
                    Disable(mb);
                    StopCoroutines(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var mb = behaviour as MonoBehaviour;
            if (mb == null)
                return;
            if (mb.enabled)
                ComponentAdded(mb);
            else
                Disable(mb);
        }

        /// <summary>
        /// Wakes what was added while building a scene or a clone, once the whole of it is in place.
        /// </summary>
        internal static void Build(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth == 0 && !waking)
            {
                waking = true;
                try
                {
                    while (awakeQueue.Count > 0)
                    {
                        var queue = awakeQueue.ToList();
                        awakeQueue.Clear();
                        foreach (var component in queue)
                            Wake(component);
                    }
                }
                finally
                {
                    waking = false;
                }
                var actions = whenBuilt.ToList();
                whenBuilt.Clear();
                foreach (var action in actions)
                    action();
            }
        }

        /// <summary>Runs once every Awake of the scene or clone being built has run (at once otherwise).</summary>
        internal static void WhenBuilt(Action action)
        {
            if (deferDepth > 0 || waking)
                whenBuilt.Add(action);
            else
                action();
        }

        #endregion

        #region Frames

        internal static void Frame()
        {
            var behaviours = LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken).ToList();
            foreach (var mb in behaviours.Where(m => !m.started))
            {
                if (mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (var mb in behaviours.Where(m => m.started))
            {
                if (mb.isActiveAndEnabled)
                    Call(mb, "Update");
            }
            StepCoroutines();
            RunInvokes();
            frameTick?.Invoke(DELTA_TIME);
            foreach (var mb in behaviours.Where(m => m.started))
            {
                if (mb.isActiveAndEnabled)
                    Call(mb, "LateUpdate");
            }
            EndOfFrame();
            keysDown.Clear();
            frameCount++;
            time += DELTA_TIME;
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0 || pendingLoads.Count > 0)
            {
                var queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var obj in queue)
                    DestroyNow(obj);
                if (pendingLoads.Count > 0)
                {
                    var load = pendingLoads.Dequeue();
                    LoadScene(load.Key, load.Value);
                }
            }
        }

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            // An unregistered name throws here, whereas Unity logs an error and loads nothing.
            if (!sceneBuilders.TryGetValue(name, out var builder))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered.");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g.persistent))
                    DestroyNow(go);
                activeScene = name;
            }
            buildingScene = name;
            try
            {
                Build(builder);
            }
            finally
            {
                buildingScene = null;
            }
        }

        internal static void UnloadScene(string name)
        {
            foreach (var go in LiveObjects().Where(g => g.transform.parent == null && g.scene == name && !g.persistent))
                DestroyNow(go);
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.routines.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in coroutines.Where(c => c.owner == (object)owner))
                coroutine.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        private static void StepCoroutines()
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.done && (coroutine.owner.isDestroyed || !coroutine.owner.gameObject.activeInHierarchy))
                    coroutine.done = true;
                Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine coroutine)
        {
            if (coroutine.done)
                return;
            var wait = coroutine.waitFor;
            if (wait is float until && time < until)
                return;
            if (wait is Coroutine nested && !nested.done)
                return;
            if (wait == null && coroutine.waitFrame != -1 && coroutine.waitFrame >= frameCount)
                return;
            while (true)
            {
                var routine = coroutine.routines.Peek();
                if (!routine.MoveNext())
                {
                    coroutine.routines.Pop();
                    if (coroutine.routines.Count == 0)
                    {
                        coroutine.done = true;
                        return;
                    }
                    continue;
                }
                var current = routine.Current;
                if (current is IEnumerator inner)
                {
                    coroutine.routines.Push(inner);
                    continue;
                }
                coroutine.waitFor = null;
                coroutine.waitFrame = frameCount;
                // A yielded WaitForSeconds resumes on the first step whose game time has reached
                // its end, and any other value just waits one frame here, whereas in Unity
                // WaitForEndOfFrame and WaitUntil wait for their own conditions.
                if (current is WaitForSeconds seconds)
                    coroutine.waitFor = time + seconds.seconds;
                else if (current is Coroutine other)
                    coroutine.waitFor = other;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(time + delay, new KeyValuePair<MonoBehaviour, string>(owner, method)));
        }

        private static void RunInvokes()
        {
            foreach (var invoke in invokes.Where(i => i.Key <= time).ToList())
            {
                invokes.Remove(invoke);
                var owner = invoke.Value.Key;
                if (owner != null && owner.gameObject.activeInHierarchy)
                    Call(owner, invoke.Value.Value);
            }
        }

        #endregion

        #region Destroy

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var component in go.components.ToList())
                    DestroyComponent(component);
                go.transform.SetParent(null, false);
                go.isDestroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform transform)
                DestroyNow(transform.gameObject);
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
                obj.isDestroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Disable(mb);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.Value.Key == (object)mb);
                if (mb.awoken)
                    Call(mb, "OnDestroy");
            }
            component.isDestroyed = true;
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original, Transform parent)
        {
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = null;
            Build(() =>
            {
                var wasPrefab = buildingPrefab;
                buildingPrefab = false;
                root = CloneObjects(sourceGo, map);
                buildingPrefab = wasPrefab;
                root.name = sourceGo.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                        Serializer.Copy(from, (Component)pair.Value, map);
                }
                root.transform.SetParent(parent, false);
                foreach (var go in Subtree(root))
                    foreach (var component in go.components.Skip(1))
                        ComponentAdded(component);
            });
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name);
            if (!source.activeSelf)
                clone.SetActive(false);
            map[source] = clone;
            map[source.transform] = clone.transform;
            // Only local position, local scale and sizeDelta are copied, while Unity's clone also
            // keeps rotation, anchors, pivot and anchored position.
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var component in source.components.Skip(1))
                map[component] = clone.AddComponentRaw(component.GetType());
            foreach (var child in source.transform.children)
                CloneObjects(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        #endregion

        internal static void Reset()
        {
            foreach (var go in LiveObjects().Where(g => g.transform.parent == null))
                DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingLoads.Clear();
            awakeQueue.Clear();
            whenBuilt.Clear();
            keysDown.Clear();
            frameTick = null;
            activeScene = string.Empty;
        }
    }

    /// <summary>
    /// Host-side members: what the program that plays Unity's part (the example, or a test) calls to
    /// register scenes, run frames, press keys and deliver clicks and drags. Unity has no equivalent.
    /// </summary>
    public static class Host
    {
        public static string activeScene { get { return Engine.activeScene; } }

        public static void RegisterScene(string name, Action builder)
        {
            Engine.sceneBuilders[name] = builder;
        }

        public static void LoadScene(string name)
        {
            Engine.LoadScene(name, LoadSceneMode.Single);
        }

        /// <summary>Builds objects as a scene would: every Awake runs once all of them are in place.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>A prefab: kept out of the scenes, with no lifecycle, until it is instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            var wasBuilding = Engine.buildingPrefab;
            Engine.buildingPrefab = true;
            try
            {
                var go = new GameObject(name);
                build(go);
                return go;
            }
            finally
            {
                Engine.buildingPrefab = wasBuilding;
            }
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
                Engine.Frame();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / Engine.DELTA_TIME));
        }

        /// <summary>The key reads as pressed in the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Engine.keysDown.Add(key);
        }

        public static void Click(GameObject target)
        {
            var data = new PointerEventData();
            // The click goes only to handlers on the target itself, whereas Unity's event system
            // passes it up to the nearest parent with a handler.
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(data);
        }

        public static void Drag(GameObject target, Vector2 delta)
        {
            // The whole drag arrives in one call, with no drag threshold and no
            // IInitializePotentialDragHandler. As with clicks, nothing is passed up to parents.
            var data = new PointerEventData { position = Vector2.zero, pressPosition = Vector2.zero };
            foreach (var handler in target.GetComponents<IBeginDragHandler>())
                handler.OnBeginDrag(data);
            data.position = delta;
            data.delta = delta;
            foreach (var handler in target.GetComponents<IDragHandler>())
                handler.OnDrag(data);
            foreach (var handler in target.GetComponents<IEndDragHandler>())
                handler.OnEndDrag(data);
        }

        /// <summary>
        /// The active object of that name drawn on top, as a click lands on it: the last in hierarchy
        /// order (the roots in turn, each with its children depth first).
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.LiveObjects().Where(g => g.transform.parent == null).SelectMany(Engine.Subtree)
                .LastOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Destroys every object, scene and pending work, as at a fresh start on a fresh device (PlayerPrefs in memory, empty).</summary>
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.file = null;
            UnityEditor.AssetDatabase.assets.Clear();
        }
    }
}
