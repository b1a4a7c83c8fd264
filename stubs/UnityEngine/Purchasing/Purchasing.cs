// Stand-in for Unity's in-app purchasing (a billing service, not rebuilt).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductMetadata metadata;
        public bool hasReceipt;
    }
}
