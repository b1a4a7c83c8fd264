// The store's part of the scenes: the prices the device's store lists, the purchase popup's buttons,
// the Main Menu's gift with its sale popup, and the Parents scene (packages, redeem, restore).
using UnityEngine;
using UnityEngine.Purchasing;

public static partial class Scenes
{
    /// <summary>What the stand-in store lists; it answers unpaid unless the host makes it pay.</summary>
    static void StorePrices()
    {
        StandInStore.Price(Purchaser.kProductIdFullPackage, "$9.99", 9.99m);
        StandInStore.Price(Purchaser.kProductIdGiftPackage, "$4.99", 4.99m);
        StandInStore.Price(Purchaser.kProductIdSalePackage, "$6.79", 6.79m);
        for (int i = 4; i < 26; i++)
            StandInStore.Price("com.kins.dranozo." + (char)('a' + i), "$0.99", 0.99m);
    }

    static void StoreButtons(PurchasePopup p)
    {
        p.fullPackButton.purchasePopup = p.miniPackButton.purchasePopup = p;
        RedeemButton(-5, -3, p.ui).purchasePopup = p;
    }

    static Redeem RedeemButton(float x, float y, Transform parent = null)
    {
        Redeem r = Button<Redeem>("Redeem", x, y, parent);
        r.success = Engine.Prefab(Text("Redeem Success", "Code accepted").gameObject);
        r.used = Engine.Prefab(Text("Redeem Used", "Code already used").gameObject);
        r.failed = Engine.Prefab(Text("Redeem Failed", "Code not valid").gameObject);
        return r;
    }

    /// <summary>The gift (its button is the child) and the sale popup: the purchase popup in view, closed by removing it.</summary>
    static void GiftObject()
    {
        Gift gift = Button<Gift>("Gift", -7, 0);
        Add<SpriteRenderer>("Gift Button", 0, 0, gift.transform);
        PurchasePopup sale = PurchasePopupObject();
        sale.name = "Sale Popup";
        sale.transform.position = Vector3.zero;
        ShopClose close = sale.transform.GetChild(2).GetComponent<ShopClose>();
        close.destroy = true;
        close.popup = sale.gameObject;
        gift.salePopup = Engine.Prefab(sale.gameObject);
    }

    static void Parents()
    {
        Common();
        SceneButton("Back", "Main Menu", -8, 4);
        IAPList list = Add<IAPList>("Packages", 0, 3);
        list.fullPackPrice = Text("Package Price", "", 0, 0, list.transform);
        RedeemButton(-3, -3).iapList = list;

        GameObject popup = Obj("Restore Popup");
        Text("Restore Question", "Restore purchases?", 0, 2, popup.transform);
        ProcessRestore yes = Button<ProcessRestore>("Restore Yes", -2, 0, popup.transform);
        yes.value = true;
        yes.popup = popup;
        Button<ProcessRestore>("Restore No", 2, 0, popup.transform).popup = popup;
        Button<ProcessRestore1>("Restore Now", 0, -1, popup.transform);
        Button<RestorePurchase>("Restore", 3, -3).restorePopup = Engine.Prefab(popup);
    }
}
