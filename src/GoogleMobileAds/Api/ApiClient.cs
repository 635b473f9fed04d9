namespace GoogleMobileAds.Api
{
    /// <summary> NativeAdType is an enum for the supported native ad formats. </summary>
    public enum NativeAdType
    {
        /// <summary> A native ad that is created and configured by the developer through the UI. 
        /// </summary>
        CustomTemplate,
    };

    /// <summary> Gender specification for ad targeting. </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so default(Gender) is Unknown and no gender is targeted.
        /// </summary>
        Unknown,
        Male,
        Female,
    }

}
