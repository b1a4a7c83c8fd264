/*
 * Keeps one persistent object that sets the asset bundle source URL and runs AssetBundleManager
 * initialization once per run, while the static flag makes later copies destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

public class AssetBundleIniter : MonoBehaviour {

	public string url;
	public static AssetBundleIniter main;
	public static bool isAssetBundleInited = false;

	void Start () {
		if (!isAssetBundleInited)
			main = this;
		Init();
	}

	public void Init() {		
        if (!isAssetBundleInited)
        {
			StartCoroutine("InitAssetBundle");
        }
        else
        {
            Destroy(gameObject);
        }
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator InitAssetBundle() {
		AssetBundleManager.SetSourceAssetBundleURL(url);
		var request = AssetBundleManager.Initialize();
        
		if (request != null)
			yield return StartCoroutine(request);
		
		// Set only after the request coroutine finishes, or at once when Initialize returns null.
		isAssetBundleInited = true;
	}
}
