using UnityEngine;

public class GUIController : MonoBehaviour
{
    public static bool stay;
}
