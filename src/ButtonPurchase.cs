using UnityEngine;

/// <summary>
/// A buy button of the purchase popup: a tap asks the parent question first, and its right answer
/// buys productId (PurchasePopup.Answer). No tap counts while a purchase is going on (busy).
/// </summary>
public class ButtonPurchase : MonoBehaviour
{
    public string productId;
    public static bool busy;
    public PurchasePopup purchasePopup;

    private void OnMouseUp() {
        if (busy) {
            return;
        }
        PurchasePopup.productToBuy = productId;
        purchasePopup.ShowParent();
    }
}
