// Stand-in for the Unity engine: WWW, asset bundles and the cache.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { }
        public string text { get { return ""; } }
        public string error { get { return "offline"; } }
        public bool isDone { get { return true; } }
        public AssetBundle assetBundle { get { return null; } }
        public override bool keepWaiting { get { return false; } }
    }

    public class AssetBundle : Object { }
    public class AssetBundleRequest : AsyncOperation { }
    public class AssetBundleManifest : Object { }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }
}
