/*
 * Purchase outcome values, and an interface that exposes a product id and records how its purchase
 * resolved.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct,
    };

    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }
}
