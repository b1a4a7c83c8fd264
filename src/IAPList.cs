using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The parents' list of packages: the full package's price, "full -> gift" once a code is redeemed.
/// </summary>
public class IAPList : MonoBehaviour
{
    public TextMesh fullPackPrice;

    void Start() {
        UpdatePrice();
    }

    public void UpdatePrice() {
        if (!Purchaser.main.IsInitialized()) {
            return;
        }

        Product product = Purchaser.main.GetProduct(Purchaser.kProductIdFullPackage);
        fullPackPrice.text = product.metadata.localizedPriceString;
        if (PlayerPrefs.GetInt("Redeem") == 1) {
            fullPackPrice.text += " -> " + Purchaser.main.GetProduct(Purchaser.kProductIdGiftPackage).metadata.localizedPriceString;
        }
    }
}
