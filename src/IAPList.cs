using UnityEngine;

public class IAPList : MonoBehaviour
{
    public void UpdatePrice() { }
}
