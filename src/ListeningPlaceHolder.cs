using UnityEngine;
using System.Collections;
using AssetBundles;

/// <summary>
/// Shows listening set `selected`: from the built-in list, else from its downloaded bundle. The
/// set's hidden objects open the scene's question.
/// </summary>
public class ListeningPlaceHolder : MonoBehaviour
{
    public static int selected;
    public GameObject[] list;
    public ListenQuestion question;

    void Start()
    {
        if (selected < list.Length)
            Show(list[selected]);
        else
            StartCoroutine("LoadObject");
    }

    IEnumerator LoadObject()
    {
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("listening/listening" + selected, "Listening" + selected, typeof(GameObject));
        // A null request ends the load with nothing shown.
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        GameObject prefab = request.GetAsset<GameObject>();
        if (prefab != null)
            Show(prefab);
    }

    void Show(GameObject prefab)
    {
        GameObject result = Instantiate(prefab);
        result.transform.parent = transform;
        result.transform.localScale = transform.localScale;
        result.GetComponent<ListenController>().SetQuestion(question);
    }

    /// <summary>
    /// Started after a right answer; opening the question again stops it and hides the hint.
    /// </summary>
    IEnumerator ShowTap()
    {
        yield return new WaitForSeconds(2);
        question.tap.SetActive(true);
    }
}
