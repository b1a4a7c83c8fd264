using UnityEngine;
using System.Collections;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool Update();
        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected AssetBundleRequest m_Request;
        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type) { }
        public override bool Update() { return false; }
        public override bool IsDone() { return true; }
        public override T GetAsset<T>() { return null; }
    }

    public class AssetBundleManager
    {
        public static AssetBundleManifest AssetBundleManifestObject;
        public static void SetSourceAssetBundleURL(string url) { }
        public static AssetBundleLoadManifestOperation Initialize() { return null; }
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type) { return null; }
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive) { return null; }
        public static void ClearDictionary() { }
    }
}
