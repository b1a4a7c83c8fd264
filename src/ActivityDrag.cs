using UnityEngine;

public class ActivityDrag : MonoBehaviour
{
    public bool valid;
    public bool finish;
}
