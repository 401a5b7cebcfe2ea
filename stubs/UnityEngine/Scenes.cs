// Stand-in for the Unity engine, written from this project's calls: scenes registered by the host with the code
// that builds them, SceneManager (additive load held by allowSceneActivation, unload) and AsyncOperation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction, IAsyncWait
    {
        internal bool m_Done;
        internal float m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// In this stub, completed is a plain event, so a handler added after Complete has run is
        /// never called; Unity calls a handler that is registered after the operation has already
        /// completed straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;
        bool IAsyncWait.asyncDone => m_Done;
        internal void Complete()
        {
            m_Done = true; m_Progress = 1f;
            if (completed != null) Engine.Guard(() => completed(this));
        }
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;
        internal bool isLoaded;
        internal Action build;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data != null ? data.buildIndex : -1;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data != null ? data.GetHashCode() : 0;
    }

    public static class SceneManager
    {
        sealed class Load
        {
            public SceneData scene; public AsyncOperation op; public LoadSceneMode mode; public int readyFrame;
        }

        sealed class Unload
        {
            public SceneData scene; public AsyncOperation op; public int dueFrame;
        }

        static readonly List<Load> loads = new List<Load>();
        static readonly List<Unload> unloads = new List<Unload>();

        public static int sceneCount => Engine.loadedScenes.Count;

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= Engine.loadedScenes.Count) throw new ArgumentException("Invalid scene index " + index);
            return new Scene(Engine.loadedScenes[index]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneData reg = Engine.registeredScenes.Find(s => s.name == sceneName);
            if (reg == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var l = new Load { scene = new SceneData(reg.name, reg.buildIndex) { build = reg.build }, op = new AsyncOperation(), mode = mode, readyFrame = Engine.frameCount + 1 };
            loads.Add(l);
            return l.op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) =>
            UnloadScene(Engine.loadedScenes.Find(s => s.buildIndex == sceneBuildIndex), "build index: " + sceneBuildIndex);

        static AsyncOperation UnloadScene(SceneData s, string what)
        {
            if (s == null || unloads.Exists(u => u.scene == s))
            {
                Debug.LogError("Scene to unload is invalid (" + what + ")");
                return null;
            }
            if (Engine.loadedScenes.Count <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + s.name + "(build index: " + s.buildIndex + "), is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
                return null;
            }
            var u = new Unload { scene = s, op = new AsyncOperation(), dueFrame = Engine.frameCount + 1 };
            unloads.Add(u);
            return u.op;
        }

        internal static void Clear() { loads.Clear(); unloads.Clear(); }

        // Called once a frame, before the scripts' Start and Update.
        internal static void Tick()
        {
            foreach (Unload u in unloads.ToArray())
            {
                if (u.dueFrame > Engine.frameCount) continue;
                unloads.Remove(u);
                DestroyScene(u.scene);
                u.op.Complete();
            }
            foreach (Load l in loads.ToArray())
            {
                if (l.readyFrame > Engine.frameCount) continue;
                l.op.m_Progress = 0.9f;
                if (!l.op.allowSceneActivation) continue;
                loads.Remove(l);
                if (l.mode == LoadSceneMode.Single)
                    foreach (SceneData s in Engine.loadedScenes.ToArray()) DestroyScene(s);
                l.scene.isLoaded = true;
                Engine.loadedScenes.Add(l.scene);
                Engine.BuildInto(l.scene, l.scene.build);
                Engine.levelLoadTime = Engine.time;
                l.op.Complete();
            }
        }

        static void DestroyScene(SceneData s)
        {
            foreach (GameObject go in s.roots.ToArray()) Engine.DestroyNow(go);
            s.isLoaded = false;
            Engine.loadedScenes.Remove(s);
        }
    }
}
