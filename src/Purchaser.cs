using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    public static Purchaser main;
    public const string kProductIdFullPackage = "com.kins.dranozo.full";
    public const string kProductIdGiftPackage = "com.kins.dranozo.gift";
    public const string kProductIdSalePackage = "com.kins.dranozo.sale";

    public bool IsInitialized() { return false; }
    public Product GetProduct(string productId) { return null; }
    public void BuyProductID(string productId) { }
    public void RestorePurchases() { }
}
