using UnityEngine;

public class SidePanel : MonoBehaviour
{
    public static string sceneName;
    public bool preventHidePopup;

    public void Hide()
    {
    }
}
