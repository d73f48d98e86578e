// Stand-in for the Unity player loop: object registry, message calls (Awake, OnEnable, Start,
// Update, FixedUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnApplicationPause), coroutines,
// Invoke, delayed Destroy, scenes and frame stepping. The host and the tests drive it from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        // Counts changes to objects, components and active states, for the physics' collider list.
        internal static int version;
        internal static bool makingPrefab;
        static int building;
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string activeScene = "";
        static string pendingScene;
        static float fixedAccumulator;

        public static List<string> LogLines = new List<string>();
        public static Action<string> LogSink;
        public static List<string> Sounds = new List<string>();
        public static bool QuitRequested;

        // Everything goes: objects, scenes in progress, time, input and the log. Scenes stay registered.
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(objects))
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            pendingScene = null;
            activeScene = "";
            fixedAccumulator = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.renderedFrameCount = 0;
            Input.Clear();
            LogLines.Clear();
            Sounds.Clear();
            QuitRequested = false;
            PlayerPrefs.Reload();
            GoogleMobileAds.Api.RewardBasedVideoAd.Forget();
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        public static bool HasScene(string name) { return scenes.ContainsKey(name); }

        // A GameObject made inside build lives outside any scene: no messages, not found by Find*.
        public static GameObject MakePrefab(string name, Action<GameObject> build)
        {
            bool was = makingPrefab;
            makingPrefab = true;
            GameObject go = new GameObject(name);
            build(go);
            makingPrefab = was;
            return go;
        }

        public static void Log(string line)
        {
            LogLines.Add(line);
            if (LogSink != null)
            {
                LogSink(line);
            }
        }

        // Loads a scene at once, as the player does with the first scene; its objects are told the
        // application runs (OnApplicationPause(false)) just after they wake.
        public static void Start(string sceneName)
        {
            SwitchScene(sceneName);
            ApplicationPause(false);
        }

        // Sends OnApplicationPause to every awake behaviour of the active objects: true as the
        // application goes to the background, false as it comes back.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && !b.destroyed)
                {
                    Message(b, "OnApplicationPause", paused);
                }
            }
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        static void SwitchScene(string name)
        {
            foreach (GameObject go in new List<GameObject>(objects))
            {
                if (!go.destroyed && go.transform.parent == null && !go.kept && !go.prefab)
                {
                    DestroyNow(go);
                }
            }
            activeScene = name;
            int first = objects.Count;
            building++;
            scenes[name]();
            building--;
            List<GameObject> built = objects.GetRange(first, objects.Count - first);
            foreach (GameObject go in built)
            {
                if (!go.destroyed && !go.prefab && go.transform.parent == null && go.activeInHierarchy)
                {
                    Activated(go);
                }
            }
            RunDestroys();
        }

        public static void Frame()
        {
            Time.renderedFrameCount++;
            // Every frame advances by the same 0.02 s of game time, scaled by timeScale, unlike
            // Unity, where deltaTime follows the real time that passed between frames.
            float dt = FrameLength * Time.timeScale;
            Time.time += dt;
            Time.deltaTime = dt;
            RunStarts();
            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // During the fixed steps Time.time keeps the frame's already advanced value,
                // unlike Unity, where Time.time read inside FixedUpdate gives Time.fixedTime.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunCoroutines(true);
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            RunDestroys();
            foreach (AsyncOperation op in new List<AsyncOperation>(loads))
            {
                op.progress = Math.Min(0.9f, op.progress + 0.1f);
                if (op.progress >= 0.9f && op.allowSceneActivation && pendingScene == null)
                {
                    loads.Remove(op);
                    op.progress = 1;
                    op.isDone = true;
                    pendingScene = op.sceneName;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                SwitchScene(name);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameLength);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.prefab && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour)
                        {
                            list.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled && Method(b.GetType(), message, 0) != null)
                {
                    Message(b, message);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(startQueue))
            {
                if (b.destroyed)
                {
                    startQueue.Remove(b);
                }
                else if (b.isActiveAndEnabled && !b.started)
                {
                    startQueue.Remove(b);
                    b.started = true;
                    Message(b, "Start");
                }
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            version++;
        }

        internal static List<T> Find<T>()
        {
            List<T> list = new List<T>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.IsPrefab || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    list.Add((T)(object)go);
                }
                foreach (Component c in go.components)
                {
                    if (c is T && !c.destroyed)
                    {
                        list.Add((T)(object)c);
                    }
                }
            }
            return list;
        }

        // The first active object of the scene with that name, for the host's commands.
        public static GameObject FindActive(string name)
        {
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.IsPrefab && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static List<GameObject> ActiveObjects()
        {
            return objects.FindAll(go => !go.destroyed && !go.IsPrefab && go.activeInHierarchy);
        }

        static bool Live(GameObject go) { return building == 0 && !go.IsPrefab && !go.destroyed; }

        internal static void Activated(GameObject go)
        {
            version++;
            if (!Live(go) || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in new List<Component>(go.components))
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!b.awoken)
                {
                    b.awoken = true;
                    Message(b, "Awake");
                }
                if (b.enabled && go.activeInHierarchy && !b.destroyed)
                {
                    Enable(b);
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.children))
            {
                if (child.gameObject.activeSelf)
                {
                    Activated(child.gameObject);
                }
            }
        }

        static void Enable(MonoBehaviour b)
        {
            Message(b, "OnEnable");
            if (!b.started && !b.startQueued)
            {
                b.startQueued = true;
                startQueue.Add(b);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            version++;
            if (!Live(go))
            {
                return;
            }
            foreach (Component c in new List<Component>(go.components))
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.enabled)
                {
                    Message(b, "OnDisable");
                }
                if (b != null)
                {
                    StopCoroutines(b, null);
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.children))
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivated(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour, bool value)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !Live(b.gameObject) || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Enable(b);
            }
            else
            {
                Message(b, "OnDisable");
            }
        }

        internal static void Added(Component c)
        {
            version++;
            if (c is MonoBehaviour && Live(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                MonoBehaviour b = (MonoBehaviour)c;
                b.awoken = true;
                Message(b, "Awake");
                if (b.enabled && !b.destroyed)
                {
                    Enable(b);
                }
            }
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive && !now)
            {
                Deactivated(go);
            }
            else if (!wasActive && now)
            {
                Activated(go);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null))
            {
                destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in new List<KeyValuePair<Object, float>>(destroys))
            {
                if (d.Value <= Time.time + 1e-5f)
                {
                    destroys.Remove(d);
                    if (d.Key is GameObject)
                    {
                        DestroyNow((GameObject)d.Key);
                    }
                    else if (d.Key is Component && !d.Key.destroyed)
                    {
                        Component c = (Component)d.Key;
                        // Both messages here need the object to be active at this moment and
                        // ignore whether the behaviour is enabled, unlike Unity, which on destroy
                        // sends OnDisable only to an enabled behaviour and sends OnDestroy to any
                        // behaviour that has woken, even when its object has since been
                        // deactivated.
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && c.gameObject.activeInHierarchy)
                        {
                            Message((MonoBehaviour)c, "OnDisable");
                            Message((MonoBehaviour)c, "OnDestroy");
                        }
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivated(go);
            }
            MarkDestroyed(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in new List<Transform>(go.transform.children))
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !go.prefab)
                {
                    Message((MonoBehaviour)c, "OnDestroy");
                }
                c.destroyed = true;
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null);
                    CancelInvokes((MonoBehaviour)c);
                }
            }
            go.destroyed = true;
            objects.Remove(go);
            version++;
        }

        // Finds a method by name, private ones and those of base classes too.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // A message method that returns IEnumerator runs as a coroutine.
        internal static void Message(MonoBehaviour b, string name, params object[] args)
        {
            object result = Call(b, name, args);
            if (result is IEnumerator && b.gameObject.activeInHierarchy)
            {
                StartCoroutine(b, (IEnumerator)result, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.renderedFrameCount;
            c.waitFixed = false;
            c.resumeAt = 0;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            // Only WaitForSeconds and WaitForFixedUpdate are told apart; any other yielded value,
            // a Coroutine or WaitForEndOfFrame included, resumes at the next frame's update,
            // unlike Unity, where yielding a Coroutine waits until that coroutine finishes.
            object current = c.routine.Current;
            if (current is WaitForSeconds)
            {
                c.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForFixedUpdate)
            {
                c.waitFixed = true;
            }
        }

        static void RunCoroutines(bool fixedStep)
        {
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                if (fixedStep)
                {
                    if (c.waitFixed)
                    {
                        Step(c);
                    }
                }
                else if (!c.waitFixed && c.steppedFrame < Time.renderedFrameCount && Time.time >= c.resumeAt - 1e-5f)
                {
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (c.owner == (object)owner && (name == null || c.methodName == name))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(owner, new KeyValuePair<string, float>(name, Time.time + time)));
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name = null)
        {
            invokes.RemoveAll(i => i.Key == (object)owner && (name == null || i.Value.Key == name));
        }

        static void RunInvokes()
        {
            foreach (var i in new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>(invokes))
            {
                if (i.Value.Value <= Time.time + 1e-5f && invokes.Remove(i) && !i.Key.destroyed)
                {
                    Call(i.Key, i.Value.Key);
                }
            }
        }

        // Copies the whole hierarchy of the original and every component's fields; references that
        // point inside the copied hierarchy point at the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            building++;
            bool was = makingPrefab;
            makingPrefab = false;
            GameObject copy = CloneObject(source, map, sources);
            makingPrefab = was;
            foreach (Component c in sources)
            {
                CopyFields(c, (Component)map[c], map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            building--;
            if (copy.activeSelf)
            {
                Activated(copy);
            }
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            sources.Add(source.transform);
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = source.components[i];
                map[c] = copy.AddComponentInternal((Component)Activator.CreateInstance(c.GetType(), true));
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map, sources);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = f.GetValue(from);
                Object o = value as Object;
                Array array = value as Array;
                if (!ReferenceEquals(o, null) && map.ContainsKey(o))
                {
                    value = map[o];
                }
                else if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        Object e = copy.GetValue(i) as Object;
                        if (!ReferenceEquals(e, null) && map.ContainsKey(e))
                        {
                            copy.SetValue(map[e], i);
                        }
                    }
                    value = copy;
                }
                // Values that are not engine objects, such as lists, arrays of plain values or
                // instances of serializable classes, are assigned as the same reference, so the
                // clone shares them with the original, unlike Unity's Instantiate, which gives the
                // clone its own copy of serialized data.
                f.SetValue(to, value);
            }
        }

        // The engine's own components copy their whole state; the game's copy what Unity
        // serializes (public or [SerializeField] fields).
        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (copiedFields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
                    {
                        continue;
                    }
                    bool engine = t.Assembly == typeof(Engine).Assembly;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            copiedFields[type] = list;
            return list;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale = 1;
        public static int renderedFrameCount { get; internal set; }
    }

    /// <summary>
    /// Only these four keys exist, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { None, Escape, Tab, R }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, where GetAxis eases keyboard and
        /// joystick input in and out according to the axis settings.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static float GetAxisRaw(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        // The key counts as pressed in the next frame only.
        public static void PressKey(KeyCode key) { down.Add(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear()
        {
            down.Clear();
            axes.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogException(Exception e) { Engine.Log("Error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace); }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed relative path, unlike Unity, which gives a platform-specific folder for the
        /// application.
        /// </summary>
        public static string persistentDataPath = "./data";
        public static void Quit()
        {
            // Saves PlayerPrefs and raises a flag that Engine.Run checks, while the process keeps
            // running, unlike a built Unity player, which shuts down.
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Engine.RequestScene(sceneName);
                return null;
            }
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(op);
            return op;
        }
    }
}
