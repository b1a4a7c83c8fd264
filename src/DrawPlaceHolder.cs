using UnityEngine;

/// <summary>
/// The writing lesson's selection: the letter to write.
/// </summary>
public class DrawPlaceHolder : MonoBehaviour
{
    public static int selected;
}
