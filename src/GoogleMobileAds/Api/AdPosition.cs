namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents position of an ad in an app's view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positioned at top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Positioned at bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Positioned at top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positioned at top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positioned at bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positioned at bottom right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Positioned at center of the screen.
        /// </summary>
        Center
    }
}
