/*
 * Places the toast at the bottom edge of the camera view, one unit past the camera's z, keeps it
 * across scene loads, and raises the static show flag.
 */
using UnityEngine;

public class Toast : MonoBehaviour
{
    public static bool show = false;
    public TextMesh text;

    void Start()
    {
        DontDestroyOnLoad (this);

        Vector3 pos = transform.position;
        pos.z = Camera.main.transform.position.z + 1;
        pos.y = -Camera.main.orthographicSize;
        transform.position = pos;

        show = true;
    }

    void Destroy ()
    {
        show = false;
        Destroy (gameObject);
    }
}
