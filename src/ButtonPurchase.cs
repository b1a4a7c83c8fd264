using UnityEngine;

public class ButtonPurchase : MonoBehaviour
{
    public string productId;
    public static bool busy;
}
