// Stand-in for the Unity engine, written from this project's calls: WWW (reads a file path, a file:// URL or
// http on this machine; any other host is unreachable), AssetBundle (the objects a host registered for a URL),
// AssetBundleRequest and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable, IAsyncWait
    {
        static readonly List<WWW> pending = new List<WWW>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly int dueFrame;
        Task<byte[]> task;
        byte[] m_Bytes;
        string m_Error, m_Text;
        bool m_Done;
        AssetBundle m_Bundle;
        bool bundleRequest;

        public string url { get; }
        public string error => m_Done ? m_Error : null;
        public string text => m_Done && m_Error == null && m_Bytes != null ? (m_Text ?? (m_Text = System.Text.Encoding.UTF8.GetString(m_Bytes))) : "";
        public AssetBundle assetBundle => m_Done && m_Error == null ? m_Bundle : null;
        bool IAsyncWait.asyncDone => m_Done;

        public WWW(string url) : this(url, false) { }

        WWW(string url, bool bundle)
        {
            this.url = url;
            bundleRequest = bundle;
            dueFrame = Engine.frameCount + 1;
            if (!bundle) Begin();
            pending.Add(this);
        }

        /// <summary>
        /// The version argument is ignored and nothing is cached. Each call makes a fresh request
        /// that finds its bundle among the ones the host registered. Unity compares the version
        /// against its cache to decide whether to download again.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, true);

        internal static void Clear() => pending.Clear();

        static bool IsLocalHttp(Uri u) => (u.Scheme == "http" || u.Scheme == "https") && (u.Host == "127.0.0.1" || u.Host == "localhost" || u.Host == "[::1]");

        void Begin()
        {
            try
            {
                if (string.IsNullOrEmpty(url)) { m_Error = "empty URL"; return; }
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                if (Uri.TryCreate(url, UriKind.Absolute, out Uri u) && u.Scheme != "file")
                {
                    if (IsLocalHttp(u)) task = http.GetByteArrayAsync(u);
                    else m_Error = "unreachable host";
                    return;
                }
                m_Bytes = File.ReadAllBytes(url);
            }
            catch (Exception e) { m_Error = e.Message; }
        }

        internal static void Tick()
        {
            foreach (WWW w in pending.ToArray())
            {
                if (w.dueFrame > Engine.frameCount) continue;
                if (w.task != null)
                {
                    if (!w.task.IsCompleted) continue;
                    if (w.task.IsCompletedSuccessfully) w.m_Bytes = w.task.Result;
                    else w.m_Error = w.task.Exception?.GetBaseException().Message ?? "request cancelled";
                }
                if (w.bundleRequest)
                {
                    if (Engine.bundles.TryGetValue(w.url ?? "", out Object[] assets)) w.m_Bundle = new AssetBundle(assets) { name = w.url };
                    else w.m_Error = Uri.TryCreate(w.url, UriKind.Absolute, out Uri u) && u.Scheme != "file" && !IsLocalHttp(u)
                        ? "unreachable host" : "no AssetBundle at " + w.url;
                }
                w.m_Done = true;
                pending.Remove(w);
            }
        }

        /// <summary>
        /// Dispose here only takes the request off the pending list, so it never completes, and a
        /// local HTTP download already started keeps running. Unity's Dispose aborts a download in
        /// progress.
        /// </summary>
        public void Dispose() { pending.Remove(this); }
    }

    public class AssetBundle : Object
    {
        readonly Object[] assets;
        bool unloaded;
        internal AssetBundle(Object[] assets) { this.assets = assets; }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded) return null;
            foreach (Object o in assets)
            {
                if (o == null || o.name != name) continue;
                if (type.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest();
            Object found = LoadAsset(name, type);
            Engine.Schedule(() => { r.m_Asset = found; r.Complete(); });
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (Object o in assets) Object.Destroy(o);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Caching
    {
        public static bool ready => true;
    }
}
