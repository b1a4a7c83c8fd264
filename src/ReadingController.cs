using UnityEngine;

/// <summary>
/// The reading lesson's selection: the letter to read.
/// </summary>
public class ReadingController : MonoBehaviour
{
    public static int selected;
}
