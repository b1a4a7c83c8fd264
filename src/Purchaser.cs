/*
 * Registers the three packages and the 22 mini packs with Unity IAP as non-consumables. It keeps
 * the controller and extensions that OnInitialized hands back, and turns each processed purchase
 * into PlayerPrefs flags "unlock N", the flags LevelList.Locked reads. A purchase goes out through
 * BuyProductID, and the store answers through ProcessPurchase or OnPurchaseFailed. Until
 * OnInitialized has run, IsInitialized is false: IAPList then leaves its price text unchanged,
 * RestorePurchases does nothing, and BuyProductID only frees the buttons.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store client, kept across scenes: the full, gift and sale packages and one mini pack a letter
/// from E (level 4) on. A completed purchase or a restore unlocks the letters it covers; any end of
/// a purchase attempt frees the buy buttons (ButtonPurchase.busy).
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser main;
    public const string kProductIdFullPackage = "com.kins.dranozo.full";
    public const string kProductIdGiftPackage = "com.kins.dranozo.gift";
    public const string kProductIdSalePackage = "com.kins.dranozo.sale";
    private const string kProductIdMiniPack = "com.kins.dranozo.";

    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Awake() {
        main = this;
        DontDestroyOnLoad(gameObject);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIdFullPackage, ProductType.NonConsumable);
        builder.AddProduct(kProductIdGiftPackage, ProductType.NonConsumable);
        builder.AddProduct(kProductIdSalePackage, ProductType.NonConsumable);
        // The loop runs i from 4 to 25, so the ids end in the letters e to z; i = 4 gives the
        // prefix plus "e", the mini pack of level 4.
        for (int i = 4; i < 26; ++i) {
            builder.AddProduct(kProductIdMiniPack + (char)('a' + i), ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public Product GetProduct(string productId) {
        // This is only valid after OnInitialized, because m_StoreController is null before then;
        // IAPList checks IsInitialized before calling it.
        return m_StoreController.products.WithID(productId);
    }

    public void BuyProductID(string productId) {
        // Before initialization, or for an id the store does not list, product is null and the
        // else branch frees the buy buttons at once.
        Product product = IsInitialized() ? GetProduct(productId) : null;
        if (product != null && product.availableToPurchase) {
            m_StoreController.InitiatePurchase(product);
        } else {
            Debug.Log("BuyProductID: not purchasable " + productId);
            ButtonPurchase.busy = false;
        }
    }

    public void RestorePurchases() {
        if (!IsInitialized()) {
            return;
        }
        // Restoring goes only through the Apple extension; each product the store restores comes
        // back through ProcessPurchase, which unlocks its letters as a purchase would.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        string id = args.purchasedProduct.definition.id;
        // Any of the three packages sets every flag from "unlock 4" to "unlock 25". A mini pack
        // sets only its own letter's flag: the id ending in "g" sets "unlock 6".
        bool package = id == kProductIdFullPackage || id == kProductIdGiftPackage || id == kProductIdSalePackage;
        for (int i = 4; i < 26; ++i) {
            if (package || id == kProductIdMiniPack + (char)('a' + i)) {
                PlayerPrefs.SetInt("unlock " + i.ToString(), 1);
            }
        }
        ButtonPurchase.busy = false;
        // Complete tells the store that the purchase has been recorded, so the store does not
        // deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
        ButtonPurchase.busy = false;
    }
}
