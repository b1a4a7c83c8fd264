// Stand-in for the Unity engine: WWW, asset bundles and the cache.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object { }
    public class AssetBundleRequest : AsyncOperation { }
    public class AssetBundleManifest : Object { }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }
}
