// Stand-in for the Unity engine: asset bundles and the cache. A bundle file is text, one name a line:
// the assets and scenes it holds. An asset name stands for the prefab the host registered under it
// (Register), as a bundle's content is built in the editor; an unlisted name gives null. The manifest
// bundle's lines name bundles, each followed by the bundles it depends on, separated by spaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal string[] lines;

        /// <summary>The host's part: what an asset name in a bundle file stands for.</summary>
        public static void Register(string name, Object asset) { assets[name] = asset; }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = type == typeof(AssetBundleManifest) ? new AssetBundleManifest { lines = lines }
                : lines.Contains(name) && assets.TryGetValue(name, out Object a) ? a : null;
            return new AssetBundleRequest { asset = asset, isDone = true };
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
        internal string[] lines;

        public string[] GetAllDependencies(string assetBundleName)
        {
            string line = lines.FirstOrDefault(l => l.Split(' ')[0] == assetBundleName);
            return line == null ? new string[0] : line.Split(' ').Skip(1).ToArray();
        }
    }

    public static class Caching
    {
        public static bool CleanCache() { WWW.cache.Clear(); return true; }
    }
}
