namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// The positions for the banner and native ad views.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positioned at top of screen.
        /// </summary>
        Top,

        /// <summary>
        /// Positioned at bottom of screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Corner positions, in addition to Top and Bottom.
        /// </summary>
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    };
}
