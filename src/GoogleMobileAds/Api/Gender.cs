namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the Gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female Gender.
        /// </summary>
        Female
    }
}
