using UnityEngine;
using System.Collections;

public class ListeningPlaceHolder : MonoBehaviour
{
    public static int selected;

    IEnumerator ShowTap()
    {
        yield break;
    }
}
