// Stand-in host side of the Unity engine (not a Unity type): the frame loop (Tick), object registry, lifecycle messages, coroutines, invokes, destroys, scenes, prefabs and input injection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine. Tick(seconds) runs one frame: Start for components not yet started,
    /// FixedUpdate (fixed steps of Time.fixedDeltaTime over scaled time), Update, coroutines, Invoke/InvokeRepeating,
    /// LateUpdate, WaitForEndOfFrame coroutines, then the destroys and scene loads queued in the frame.
    /// An exception thrown by a script callback is logged with Debug.LogException and the loop goes on.
    /// </summary>
    public static class UnityHost
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static bool s_InFrame;
        static int s_Cloning;
        static int s_BuildingPrefab;
        static double s_FixedAccumulator;
        internal static string s_ActiveScene = "";

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        // ================= public host API =================

        public static string DataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Assets");
        public static string PersistentDataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "PersistentData");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Assets", "StreamingAssets");

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Runs one frame of `seconds` (unscaled) length.</summary>
        public static void Tick(float seconds)
        {
            if (s_InFrame) throw new InvalidOperationException("UnityHost.Tick called from inside a frame.");
            s_InFrame = true;
            try
            {
                Time.BeginFrame(seconds < 0f ? 0f : seconds);
                Input.BeginFrame();
                RunStarts();
                RunFixedSteps();
                RunMessage("Update");
                RunCoroutines(false);
                RunInvokes();
                RunMessage("LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                RunPendingLoads();
                s_Coroutines.RemoveAll(c => c.m_Done);
            }
            finally
            {
                s_InFrame = false;
            }
        }

        /// <summary>Destroys every object (without callbacks) and clears scenes, prefabs, input, time and queues; the
        /// engine-wide settings (screen, quality, render, audio, cursor, gravity) go back to their start values.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            foreach (Coroutine c in s_Coroutines) c.m_Done = true;
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_Scenes.Clear();
            s_PrefabBuilders.Clear();
            s_Prefabs.Clear();
            s_PendingLoads.Clear();
            s_ActiveScene = "";
            s_FixedAccumulator = 0;
            s_InFrame = false;
            s_Cloning = 0;
            s_BuildingPrefab = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Random.InitState(Environment.TickCount);
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            RenderSettings.Reset();
            AudioListener.Reset();
            Cursor.Reset();
            Physics.Reset();
            RenderTexture.Reset();
        }

        /// <summary>Registers the code that builds a scene; SceneManager.LoadScene(name) runs it.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            s_Scenes[name] = builder;
        }

        /// <summary>Registers the code that builds a prefab, an asset under a Resources folder: Resources.Load(path)
        /// builds it once, outside the scene (no Find sees it, no message reaches it), and Instantiate clones it.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            s_PrefabBuilders[PrefabKey(path)] = builder;
        }

        /// <summary>The prefab registered for path (built on first use), or null.</summary>
        internal static GameObject LoadPrefab(string path)
        {
            string key = PrefabKey(path);
            GameObject prefab;
            Func<GameObject> builder;
            if (!s_Prefabs.TryGetValue(key, out prefab) && s_PrefabBuilders.TryGetValue(key, out builder))
            {
                s_BuildingPrefab++;
                try
                {
                    prefab = builder();
                }
                finally
                {
                    s_BuildingPrefab--;
                }
                s_Prefabs[key] = prefab;
            }
            return prefab;
        }

        static string PrefabKey(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

        /// <summary>A pointer click on go: IPointerClickHandler.OnPointerClick of each of its components that implements it.</summary>
        public static void Click(GameObject go)
        {
            // Only go itself is searched here. When go has no click handler, Unity's event system
            // passes the click up to the nearest parent that has one.
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                IPointerClickHandler handler = c as IPointerClickHandler;
                Behaviour b = c as Behaviour;
                if (handler == null || c.m_Destroyed || (b != null && !b.enabled)) continue;
                try
                {
                    handler.OnPointerClick(new PointerEventData());
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ================= registry =================

        internal static List<GameObject> AllGameObjects() { return s_Objects; }

        /// <summary>A new object joins the scene, or while a prefab is built, the prefab's asset.</summary>
        internal static void Register(GameObject go)
        {
            if (s_BuildingPrefab > 0) go.m_Asset = true;
            else s_Objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.gameObject.m_Asset) return;
            s_Behaviours.Add(mb);
            if (s_Cloning == 0 && mb.gameObject.activeInHierarchy)
            {
                Awake(mb);
                if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            CallMessage(mb, "Awake");
        }

        internal static void PropagateActive(GameObject go, bool active)
        {
            if (s_Cloning > 0 || go.m_Asset) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (active)
                {
                    if (!mb.m_Awoken) Awake(mb);
                    if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy) CallMessage(mb, "OnEnable");
                }
                else
                {
                    if (mb.m_Enabled && mb.m_Awoken) CallMessage(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf && !child.m_Destroyed) PropagateActive(child.gameObject, active);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_Awoken || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
            CallMessage(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        // ================= messages by reflection =================

        /// <summary>Finds a parameterless instance method by name on the type or its bases (private too), below MonoBehaviour.</summary>
        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_Methods[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0) found = m;
                }
            }
            byName[name] = found;
            return found;
        }

        /// <summary>Calls a message method (no argument) if the script declares it; exceptions are logged.</summary>
        internal static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>Sends a message (no argument) to every live script, active or not.</summary>
        internal static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed) CallMessage(mb, name);
            }
        }

        /// <summary>A blank asset of the given type (art the stand-in does not load), made with its
        /// parameterless constructor or else its first constructor given default arguments.</summary>
        internal static Object CreatePlaceholder(Type type, string name)
        {
            Object o;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
                ParameterInfo[] ps = ctor.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                o = (Object)ctor.Invoke(args);
            }
            o.name = name ?? "";
            return o;
        }

        // ================= frame passes =================

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
                    if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        static void RunFixedSteps()
        {
            float step = Time.fixedDeltaTime;
            s_FixedAccumulator += Time.deltaTime;
            // A long tick runs every fixed step it covers, whereas in Unity the catch-up is
            // bounded because deltaTime is capped by Time.maximumDeltaTime.
            while (s_FixedAccumulator >= step - 1e-6)
            {
                s_FixedAccumulator -= step;
                Time.fixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    RunMessage("FixedUpdate");
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                CallMessage(mb, name);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.Target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Time) continue;
                if (e.Repeat > 0f) e.Time += e.Repeat;
                else s_Invokes.Remove(e);
                if (FindMethod(e.Target.GetType(), e.Method) == null) Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                else CallMessage(e.Target, e.Method);
            }
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 16; guard++)
            {
                List<Object> ready = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].Value <= Time.time)
                    {
                        ready.Insert(0, s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (ready.Count == 0) break;
                foreach (Object o in ready) DestroyNow(o);
            }
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine routine is null");
                return null;
            }
            if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == (object)owner && !co.m_Done)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                }
            }
        }

        /// <summary>Runs the coroutine until its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            bool nextFrame = co.m_WaitFrame < Time.frameCount;
            if (w is WaitForSeconds) return nextFrame && Time.time >= co.m_ResumeTime;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return nextFrame && op.isDone;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            return nextFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (endOfFrame || Ready(co)) Step(co);
            }
        }

        // ================= invoke =================

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = mb, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_Invokes.Exists(e => e.Target == (object)mb && e.Method == method);
        }

        static void CancelInvoke(MonoBehaviour mb)
        {
            s_Invokes.RemoveAll(e => e.Target == (object)mb);
        }

        // ================= destroy =================

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                DestroyCallbacks(go, wasActive);
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null) RemoveRef(parent.m_Children, go.m_Transform);
                go.m_Transform.m_Parent = null;
                MarkDestroyed(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_Awoken && mb.m_Enabled && c.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable");
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                    ForgetBehaviour(mb);
                }
                if (c.gameObject != null) RemoveRef(c.gameObject.m_Components, c);
            }
            obj.m_Destroyed = true;
        }

        static void DestroyCallbacks(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && active) CallMessage(mb, "OnDisable");
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_Awoken) CallMessage(mb, "OnDestroy");
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!child.m_Destroyed) DestroyCallbacks(child.gameObject, active && child.gameObject.m_ActiveSelf);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) ForgetBehaviour(mb);
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            RemoveRef(s_Objects, go);
        }

        /// <summary>Removes by reference (Object.Equals treats any two destroyed objects as equal).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void ForgetBehaviour(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            CancelInvoke(mb);
            RemoveRef(s_Behaviours, mb);
        }

        // ================= instantiate =================

        /// <summary>Instantiate: a hierarchy is cloned as a root at the given place, or at the original's world position
        /// and rotation; another object (an asset) is copied shallowly.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                // Other assets get a member-by-member copy, so their lists and arrays are shared
                // with the original. Unity copies an instantiated asset through serialization.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject clone;
            s_Cloning++;
            try
            {
                clone = CloneHierarchy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component src = pair.Key as Component;
                    if (src == null || src is Transform) continue;
                    CopyFields(src, pair.Value, map, 0);
                    Behaviour b = src as Behaviour;
                    if (b != null) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
                clone.name = source.name + "(Clone)";
                clone.m_Transform.localPosition = position ?? source.m_Transform.position;
                clone.m_Transform.localRotation = rotation ?? source.m_Transform.rotation;
            }
            finally
            {
                s_Cloning--;
            }
            if (clone.activeInHierarchy) PropagateActive(clone, true);
            return comp != null ? map[comp] : clone;
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            dst.m_Transform.localPosition = src.m_Transform.localPosition;
            dst.m_Transform.localRotation = src.m_Transform.localRotation;
            dst.m_Transform.localScale = src.m_Transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null) s_Behaviours.Add(mb);
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return dst;
        }

#pragma warning disable SYSLIB0050 // the NotSerialized/Serializable flags are what Unity's serializer reads too
        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        /// <summary>Copies what Unity would serialize: for game types public or [SerializeField] fields of
        /// serializable types; for stand-in types every field but delegates and [NonSerialized] ones.
        /// References to objects inside the cloned hierarchy are re-pointed to their clones.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null here, whereas Unity's serializer gives a field of a plain
            // serializable class a new default instance.
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || depth > 7) return value;
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            IDictionary dict = value as IDictionary;
            if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !(value is Delegate) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

#pragma warning restore SYSLIB0050

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        // ================= scenes =================

        internal static AsyncOperation LoadScene(string name, LoadSceneMode mode, bool async)
        {
            if (!s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            if (s_InFrame || async) s_PendingLoads.Add(new PendingLoad { Name = name, Mode = mode, Operation = op });
            else DoLoad(name, mode, op);
            return op;
        }

        static void RunPendingLoads()
        {
            PendingLoad[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (PendingLoad p in loads) DoLoad(p.Name, p.Mode, p.Operation);
        }

        static void DoLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
                }
                s_ActiveScene = name;
            }
            try
            {
                s_Scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            op.isDone = true;
        }
    }
}
