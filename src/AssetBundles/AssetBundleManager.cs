/*
 * Loads asset bundles, and the assets and scenes inside them, from one base URL.
 * AssetBundleManager keeps static tables of bundles that are loaded, downloading or failed.
 * LoadAssetAsync and LoadLevelAsync queue a bundle with its manifest dependencies and return an
 * operation that a coroutine can yield. Initialize must come first: it creates the object whose
 * Update turns finished WWW downloads into loaded bundles or error texts and polls every operation
 * in progress, and it queues the manifest download. Each operation waits on GetLoadedAssetBundle,
 * then starts Unity's async asset or scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace AssetBundles
{
    /// <summary>Runs until its work is done, when yielded from a coroutine.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        /// <summary>
        /// MoveNext is true while the work is not done, so a coroutine that yields the operation
        /// resumes once IsDone turns true; Current is null on each frame.
        /// </summary>
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        /// <summary>
        /// The manager calls Update each frame; returning false takes the operation off the
        /// manager's list.
        /// </summary>
        public abstract bool Update();
        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected string m_DownloadingError;
        protected System.Type m_Type;
        protected AssetBundleRequest m_Request = null;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        /// <summary>A failed download gives null.</summary>
        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
                return m_Request.asset as T;
            return null;
        }

        /// <summary>Returns true while the bundle is still downloading.</summary>
        public override bool Update()
        {
            // Once the asset load has started, the manager no longer needs to poll, because IsDone
            // follows the request itself.
            if (m_Request != null)
                return false;

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
                return false;
            }
            // With no bundle yet, polling goes on while there is no error; a failed download ends
            // the operation, and IsDone then reports it done with a null asset.
            return m_DownloadingError == null;
        }

        public override bool IsDone()
        {
            return m_DownloadingError != null || (m_Request != null && m_Request.isDone);
        }
    }

    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        protected string m_AssetBundleName;
        protected string m_LevelName;
        protected bool m_IsAdditive;
        protected string m_DownloadingError;
        protected AsyncOperation m_Request;

        public AssetBundleLoadLevelOperation(string assetBundleName, string levelName, bool isAdditive)
        {
            m_AssetBundleName = assetBundleName;
            m_LevelName = levelName;
            m_IsAdditive = isAdditive;
        }

        public override bool Update()
        {
            if (m_Request != null)
                return false;

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                // The steps match the asset operation, but the bundle's scene is loaded through
                // SceneManager, either added to the open scenes or replacing them.
                m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                return false;
            }
            return m_DownloadingError == null;
        }

        public override bool IsDone()
        {
            return m_DownloadingError != null || (m_Request != null && m_Request.isDone);
        }
    }

    /// <summary>
    /// Downloads bundles from the source URL, each with the bundles the manifest says it depends on,
    /// once, and keeps them. Its hidden object, made by Initialize, finishes the downloads and runs the
    /// operations in progress each frame.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        // The manifest bundle, named as Unity names it after the build's output folder.
        const string manifestBundleName = "AssetBundles";

        static string m_BaseDownloadingURL = "";
        static AssetBundleManifest m_AssetBundleManifest = null;
        /// <summary>
        /// All tables are static, shared by every caller and kept across scene loads; a bundle name
        /// sits in at most one of the loaded, downloading and failed tables.
        /// </summary>
        static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        static Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW>();
        static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
        static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();

        /// <summary>
        /// This property is write-only; once it holds a manifest, asset and level requests are
        /// accepted and downloads go through the cache.
        /// </summary>
        public static AssetBundleManifest AssetBundleManifestObject
        {
            set { m_AssetBundleManifest = value; }
        }

        public static void SetSourceAssetBundleURL(string url)
        {
            m_BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            GameObject go = new GameObject("AssetBundleManager");
            go.AddComponent<AssetBundleManager>();
            // The object survives scene loads, so its Update keeps finishing downloads and polling
            // operations after a scene change.
            DontDestroyOnLoad(go);

            LoadAssetBundle(manifestBundleName);
            // The manifest bundle is queued before any manifest exists, so it is fetched with a
            // plain WWW and has no dependencies.
            var operation = new AssetBundleLoadManifestOperation(manifestBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>Null when no manifest is loaded.</summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
        {
            if (m_AssetBundleManifest == null)
                return null;

            LoadAssetBundle(assetBundleName);
            var operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>Null when no manifest is loaded.</summary>
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            if (m_AssetBundleManifest == null)
                return null;

            LoadAssetBundle(assetBundleName);
            var operation = new AssetBundleLoadLevelOperation(assetBundleName, levelName, isAdditive);
            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>Forgets the failed downloads, so that the next request downloads them again.</summary>
        public static void ClearDictionary()
        {
            m_DownloadingErrors.Clear();
        }

        /// <summary>The bundle and what it depends on.</summary>
        static List<string> WithDependencies(string assetBundleName)
        {
            List<string> names = new List<string> { assetBundleName };
            if (m_AssetBundleManifest != null)
                names.AddRange(m_AssetBundleManifest.GetAllDependencies(assetBundleName));
            return names;
        }

        static void LoadAssetBundle(string assetBundleName)
        {
            foreach (string name in WithDependencies(assetBundleName))
            {
                // A name that is already loaded, downloading or failed is not queued again, so a
                // failed bundle stays failed until ClearDictionary.
                if (m_LoadedAssetBundles.ContainsKey(name) || m_DownloadingWWWs.ContainsKey(name) || m_DownloadingErrors.ContainsKey(name))
                    continue;

                string url = m_BaseDownloadingURL + name;
                // The manifest itself, loaded before there is one, is never taken from the cache.
                m_DownloadingWWWs.Add(name, m_AssetBundleManifest == null ? new WWW(url) : WWW.LoadFromCacheOrDownload(url, 0));
            }
        }

        /// <summary>Null until the bundle and its dependencies are downloaded; error names a failed one.</summary>
        internal static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            error = null;
            foreach (string name in WithDependencies(assetBundleName))
                if (m_DownloadingErrors.TryGetValue(name, out error) || !m_LoadedAssetBundles.ContainsKey(name))
                    return null;
            return m_LoadedAssetBundles[assetBundleName];
        }

        void Update()
        {
            // The keys are copied because finished downloads are removed from the dictionary
            // inside the loop.
            foreach (string name in new List<string>(m_DownloadingWWWs.Keys))
            {
                WWW download = m_DownloadingWWWs[name];
                if (!download.isDone)
                    continue;

                if (download.error != null)
                    m_DownloadingErrors[name] = "Failed downloading bundle " + name + ": " + download.error;
                else
                    m_LoadedAssetBundles[name] = new LoadedAssetBundle(download.assetBundle);
                m_DownloadingWWWs.Remove(name);
            }

            // Operations run after this frame's finished downloads are sorted, and those whose
            // Update returns false are dropped.
            m_InProgressOperations.RemoveAll(operation => !operation.Update());
        }
    }
}
