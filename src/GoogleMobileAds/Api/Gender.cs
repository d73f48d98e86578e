namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents gender of the user for targeting. 
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown, 

        /// <summary>
        /// Male user.
        /// </summary>
        Male, 

        /// <summary>
        /// Female user.
        /// </summary>
        Female
    }
}
