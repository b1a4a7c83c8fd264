using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The letters of the big map, A first. A tap on one chooses that level and opens its small map;
/// from level 4 on a letter must be bought first, so a locked one shows its purchase popup.
/// </summary>
public class LevelList : MonoBehaviour
{
    public static int selectedLevel;

    public BoxCollider2D[] levels;
    public PurchasePopup purchasePopup;

    void Update()
    {
        if (Popup.main.visible || !Input.GetMouseButtonUp(0))
            return;

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        for (int i = 0; i < levels.Length; i++)
        {
            pos.z = levels[i].bounds.center.z;
            if (levels[i].bounds.Contains(pos))
            {
                Select(i);
                return;
            }
        }
    }

    void Select(int level)
    {
        selectedLevel = level;
        if (Locked(level))
        {
            Popup.main.visible = true;
            purchasePopup.GetComponent<Animator>().SetBool("show", true);
            purchasePopup.UpdateMiniPack();
            return;
        }

        // Saved progress of the level is read once on entering its small map.
        RabbitController.firstTime = true;
        TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
        PlayerPrefs.SetInt("unmask", 1);
        StartCoroutine("LoadSmallMap");
    }

    /// <summary>From level 4 (E) on, a letter stays locked until it is bought.</summary>
    public static bool Locked(int level)
    {
        return level >= 4 && PlayerPrefs.GetInt("unlock " + level) == 0;
    }

    IEnumerator LoadSmallMap()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Small Map");
    }
}
