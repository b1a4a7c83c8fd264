/*
 * Shows the selected flashcard set under this object. A test value other than -1 overrides the
 * static selection. Indexes inside the prefab list are instantiated directly, and any higher index
 * is loaded from the asset bundle "flashcard/flashcard<n>/main". Either way, the instance is
 * parented here and given this object's local scale.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class FlashCardPlaceHolder : MonoBehaviour
{
    public GameObject[] list;
    public static int selected;
    public int test;
    public GameObject popup;

    // Use this for initialization
    void Start ()
    {
        if(test != -1)
        {
            selected = test;
        }

        if(selected < list.Length)
        {
            GameObject result = Instantiate(list[selected]);

            result.transform.parent = transform;
            result.transform.localScale = transform.localScale;
        }
        else
        {
            StartCoroutine("LoadObject");
        }
    }

    IEnumerator LoadObject()
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(
            "flashcard/flashcard" + selected + "/main", 
            "flashcard" + selected, 
            typeof (GameObject)
        );

        // With no load operation, nothing is instantiated and the holder stays empty.
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        GameObject prefab = request.GetAsset<GameObject>();

        if (prefab != null)
        {
            GameObject result = Instantiate(prefab);

            result.transform.parent = transform;
            result.transform.localScale = transform.localScale;
        }
    }
}
