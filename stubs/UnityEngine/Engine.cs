// Stand-in for the Unity engine, written from this project's calls: the host-facing Engine (frame loop,
// scene building, pointer input), the lifecycle messages sent to scripts, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameDeltaTime = 1f / 60f;
        public static event Action onReset;
        public static event Action onUpdate;

        internal static bool inFrame, inFixed;
        internal static int buildDepth;
        internal static SceneData buildScene;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static readonly List<SceneData> registeredScenes = new List<SceneData>();
        internal static readonly Dictionary<string, Object[]> bundles = new Dictionary<string, Object[]>();
        static readonly List<KeyValuePair<int, Action>> scheduled = new List<KeyValuePair<int, Action>>();
        static SceneData mainScene;

        // time, kept in double so that long runs do not drift
        internal static double time, unscaledTime, fixedTime, levelLoadTime;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
        internal static int frameCount;

        static Engine() { Reset(); }

        // ---------- host API ----------

        public static void Reset()
        {
            foreach (SceneData s in loadedScenes)
                foreach (GameObject go in s.roots.ToArray()) MarkDestroyed(go);
            loadedScenes.Clear();
            registeredScenes.Clear();
            pendingDestroy.Clear();
            scheduled.Clear();
            bundles.Clear();
            Coroutines.Clear();
            Physics.Clear();
            pointer = null;
            inFrame = inFixed = false;
            buildDepth = 0; buildScene = null;
            time = unscaledTime = fixedTime = levelLoadTime = 0;
            deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; Time.fixedDeltaTime = 0.02f;
            PlayerPrefs.DeleteAll();
            Application.ResetState();
            Screen.width = 1280; Screen.height = 720;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); RenderSettings.ambientIntensity = 1f;
            RenderTexture.active = null;
            Analytics.Analytics.Clear();
            Purchasing.UnityPurchasing.Clear();
            WWW.Clear();
            SceneManager.Clear();
            mainScene = new SceneData("Main", 0) { isLoaded = true };
            loadedScenes.Add(mainScene);
            onReset?.Invoke();
        }

        public static void Build(Action build) => BuildInto(null, build);

        internal static void BuildInto(SceneData scene, Action build)
        {
            SceneData previous = buildScene;
            buildDepth++;
            if (scene != null) buildScene = scene;
            try { build?.Invoke(); }
            finally { buildDepth--; buildScene = previous; }
            if (buildDepth == 0) ActivatePending();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) StepOne(null);
        }

        public static void Run(float seconds)
        {
            double end = unscaledTime + seconds - 1e-6;
            while (unscaledTime < end) StepOne(null);
        }

        public static void RegisterScene(string name, Action build)
        {
            registeredScenes.Add(new SceneData(name, registeredScenes.Count + 1) { build = build });
        }

        public static void RegisterAssetBundle(string url, params Object[] assets) => bundles[url] = assets;

        public static void Tap(Vector2 screenPoint) => StepOne(() => { PressAt(screenPoint); ReleaseAt(screenPoint); });
        public static void PointerDown(Vector2 p) => StepOne(() => PressAt(p));
        public static void PointerMove(Vector2 p) => StepOne(() => MoveTo(p));
        public static void PointerUp(Vector2 p) => StepOne(() => ReleaseAt(p));
        public static void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            PointerDown(from);
            for (int i = 1; i <= steps; i++) PointerMove(Vector2.Lerp(from, to, (float)i / steps));
            PointerUp(to);
        }
        public static void Tap(GameObject target)
        {
            StepOne(() =>
            {
                var ped = new PointerEventData(null);
                if (target != null)
                {
                    ped.position = ped.pressPosition = (Vector2)Camera.WorldToScreenOfMain(target.transform.position);
                    ped.pointerCurrentRaycast = ped.pointerPressRaycast = new RaycastResult { gameObject = target, worldPosition = target.transform.position };
                }
                GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                ped.pointerPress = handler;
                ExecuteEvents.Execute(handler, ped, ExecuteEvents.pointerClickHandler);
            });
        }

        // ---------- frame loop ----------

        static void StepOne(Action input)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called from inside a frame");
            inFrame = true;
            try
            {
                frameCount++;
                unscaledDeltaTime = frameDeltaTime;
                unscaledTime += frameDeltaTime;
                deltaTime = frameDeltaTime * timeScale;
                time += deltaTime;

                RunScheduled();
                StartPass();
                while (timeScale > 0f && fixedTime + Time.fixedDeltaTime <= time + 1e-6)
                {
                    fixedTime += Time.fixedDeltaTime;
                    inFixed = true;
                    try
                    {
                        foreach (MonoBehaviour mb in Scripts()) if (mb.started && Runs(mb)) SendMessage(mb, "FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                    }
                    finally { inFixed = false; }
                }
                if (input != null) Guard(input);
                foreach (MonoBehaviour mb in Scripts()) if (mb.started && Runs(mb)) SendMessage(mb, "Update");
                Coroutines.Tick();
                if (onUpdate != null) Guard(onUpdate);
                Coroutines.EndOfFrame();
                FlushDestroy();
            }
            finally { inFrame = false; inFixed = false; }
        }

        static void StartPass()
        {
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && Runs(mb)) { mb.started = true; SendMessage(mb, "Start"); }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enableSent && mb.enabled && mb.m_GameObject.activeInHierarchy;

        static List<MonoBehaviour> Scripts()
        {
            var l = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjectsInOrder())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.enableSent) l.Add(mb);
            return l;
        }

        internal static void Schedule(Action a) => scheduled.Add(new KeyValuePair<int, Action>(frameCount + 1, a));

        static void RunScheduled()
        {
            var due = scheduled.FindAll(p => p.Key <= frameCount);
            scheduled.RemoveAll(p => p.Key <= frameCount);
            foreach (var p in due) Guard(p.Value);
            SceneManager.Tick();
            WWW.Tick();
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---------- objects and scenes ----------

        internal static SceneData DefaultScene()
        {
            if (buildScene != null) return buildScene;
            if (mainScene.isLoaded) return mainScene;
            return loadedScenes.Count > 0 ? loadedScenes[0] : mainScene;
        }

        internal static void RegisterNewObject(GameObject go)
        {
            go.sceneData = DefaultScene();
            go.sceneData.roots.Add(go);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            SceneData scene = t.root.m_GameObject.sceneData;
            if (t.m_Parent == null) scene.roots.Remove(t.m_GameObject);
            t.RawSetParent(p);
            t.m_GameObject.sceneData = scene;
            if (p == null) scene.roots.Add(t.m_GameObject);
        }

        internal static List<GameObject> AllObjectsInOrder()
        {
            var l = new List<GameObject>();
            foreach (SceneData s in loadedScenes.ToArray())
                foreach (GameObject root in s.roots.ToArray()) AddTree(root, l);
            return l;
        }

        static void AddTree(GameObject go, List<GameObject> l)
        {
            if (go.destroyed) return;
            l.Add(go);
            foreach (Transform c in go.m_Transform.children.ToArray()) AddTree(c.m_GameObject, l);
        }

        static void ActivatePending()
        {
            foreach (GameObject go in AllObjectsInOrder()) ActivateObject(go);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (buildDepth > 0) return;
            var l = new List<GameObject>();
            AddTree(go, l);
            foreach (GameObject g in l) ActivateObject(g);
        }

        static void ActivateObject(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!c.destroyed) ActivateComponent(c);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (buildDepth > 0) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) SendMessage(c, "Awake");
            }
            if (!c.destroyed && c.m_GameObject.activeInHierarchy && c.engineEnabled && !c.enableSent) SendEnable(c);
        }

        internal static void SendEnable(Component c)
        {
            if (c.enableSent) return;
            c.enableSent = true;
            c.OnEngineEnable();
            if (c is MonoBehaviour) SendMessage(c, "OnEnable");
        }

        internal static void SendDisable(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            c.OnEngineDisable();
            if (c is MonoBehaviour) SendMessage(c, "OnDisable");
        }

        internal static void DeactivateTree(GameObject go)
        {
            var l = new List<GameObject>();
            AddTree(go, l);
            foreach (GameObject g in l)
                foreach (Component c in g.components.ToArray())
                {
                    SendDisable(c);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                var l = new List<GameObject>();
                AddTree(go, l);
                foreach (GameObject g in l)
                    foreach (Component c in g.components.ToArray()) DestroyComponentState(c);
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.children.Remove(go.m_Transform);
                else go.sceneData?.roots.Remove(go);
                foreach (GameObject g in l) g.destroyed = true;
            }
            else if (obj is Component c)
            {
                SendDisable(c);
                DestroyComponentState(c);
                c.m_GameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponentState(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (mb.awoken) SendMessage(mb, "OnDestroy");
            }
            c.OnEngineDestroy();
            c.destroyed = true;
        }

        internal static void MarkDestroyed(GameObject go)
        {
            var l = new List<GameObject>();
            AddTree(go, l);
            foreach (GameObject g in l)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
        }

        // ---------- messages ----------

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { best = m; break; }
                    if (n == 0 && best == null) best = m;
                }
                if (best != null) break;
            }
            methods[key] = best;
            return best;
        }

        internal static void SendMessage(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), name, args.Length);
            if (m == null) return;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            // Any message method that returns an IEnumerator is run as a coroutine here, whereas
            // Unity allows this for Start but reports an error for Update.
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // ---------- pointer input ----------

        static PointerEventData pointer;

        static RaycastResult PointerRaycast(Vector2 p)
        {
            Camera cam = Camera.main;
            if (cam == null) return new RaycastResult();
            bool raycaster = false;
            foreach (PhysicsRaycaster r in cam.GetComponents<PhysicsRaycaster>()) if (r.isActiveAndEnabled) raycaster = true;
            if (!raycaster) return new RaycastResult();
            Ray ray = cam.ScreenPointToRay(p);
            if (!Physics.RaycastAny(ray, out RaycastHit hit, cam.farClipPlane)) return new RaycastResult();
            return new RaycastResult { gameObject = hit.collider.gameObject, worldPosition = hit.point, distance = hit.distance, screenPosition = p };
        }

        static void PressAt(Vector2 p)
        {
            var ped = new PointerEventData(null) { position = p, pressPosition = p, delta = Vector2.zero };
            RaycastResult rr = PointerRaycast(p);
            ped.pointerCurrentRaycast = ped.pointerPressRaycast = rr;
            ped.rawPointerPress = rr.gameObject;
            ped.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(rr.gameObject);
            ped.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(rr.gameObject);
            pointer = ped;
        }

        // The pressed pointer, moved to p.
        static PointerEventData PointerAt(Vector2 p)
        {
            PointerEventData ped = pointer;
            if (ped == null) return null;
            ped.delta = p - ped.position;
            ped.position = p;
            ped.pointerCurrentRaycast = PointerRaycast(p);
            return ped;
        }

        static void MoveTo(Vector2 p)
        {
            PointerEventData ped = PointerAt(p);
            if (ped == null) return;
            if (ped.pointerDrag == null) return;
            // The drag begins on the first move of any distance, unlike Unity, which waits until
            // the pointer has moved past the event system's drag threshold.
            if (!ped.dragging)
            {
                ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.beginDragHandler);
                ped.dragging = true;
            }
            if (ped.pointerDrag != null) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.dragHandler);
        }

        static void ReleaseAt(Vector2 p)
        {
            PointerEventData ped = PointerAt(p);
            if (ped == null) return;
            if (ped.dragging)
            {
                if (ped.pointerDrag != null) ExecuteEvents.Execute(ped.pointerDrag, ped, ExecuteEvents.endDragHandler);
            }
            else if (ped.pointerPress != null && ped.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(ped.pointerCurrentRaycast.gameObject))
            {
                ExecuteEvents.Execute(ped.pointerPress, ped, ExecuteEvents.pointerClickHandler);
            }
            ped.dragging = false;
            ped.pointerDrag = null;
            ped.pointerPress = null;
            ped.rawPointerPress = null;
            pointer = null;
        }
    }

    public static class Time
    {
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0f, value); }
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
    }
}
