// Stand-in for the Unity engine: WWW. No connection is made: a file:// URL reads the file, and an
// http:// URL reads the reply file of the game-server stand-in, in the folder that the setting
// GAME_SERVER names (stubs/game-server: one subfolder a host, one file a path). With the setting
// unset, or no reply file, it ends with error set and empty text, like an offline device. A bundle
// downloaded through LoadFromCacheOrDownload is kept in the cache, until Caching.CleanCache.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }
        internal static Dictionary<string, AssetBundle> cache = new Dictionary<string, AssetBundle>();
        AssetBundle bundle;

        public AssetBundle assetBundle
        {
            get { return error != null ? null : bundle ?? (bundle = new AssetBundle { lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) }); }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = url + "#" + version;
            if (cache.TryGetValue(key, out AssetBundle cached))
                return new WWW { text = "", bundle = cached };
            WWW download = new WWW(url);
            if (download.error == null)
                cache[key] = download.assetBundle;
            return download;
        }

        WWW() { }

        public WWW(string url)
        {
            string path = Local(url);
            if (path != null && File.Exists(path))
                text = File.ReadAllText(path);
            else
            {
                text = "";
                error = "Cannot connect to " + url;
            }
        }

        static string Local(string url)
        {
            Uri uri = new Uri(url);
            if (uri.IsFile)
                return uri.LocalPath;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server))
                return null;
            return Path.Combine(server, uri.Host, uri.AbsolutePath.TrimStart('/'));
        }
    }
}
