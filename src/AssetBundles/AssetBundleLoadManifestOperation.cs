/*
 * Loads an asset bundle manifest through the inherited asset-load operation and, once its request
 * finishes, stores the result in AssetBundleManager.AssetBundleManifestObject.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
            : base (bundleName, assetName, type)
        {
        }
        
        public override bool Update ()
        {
            base.Update();
            
            // Update returns true while m_Request is missing or unfinished, and false once the
            // manifest has been stored.
            if (m_Request != null && m_Request.isDone)
            {
                AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                return false;
            }
            else
                return true;
        }
    }
}
