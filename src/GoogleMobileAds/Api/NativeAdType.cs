/*
 * Lists native ad types; CustomTemplate is the only value.
 */
namespace GoogleMobileAds.Api {
    public enum NativeAdType {
      CustomTemplate,
    } ;
}
