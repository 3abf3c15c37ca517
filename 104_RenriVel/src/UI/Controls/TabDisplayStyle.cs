#region Usings


#endregion


namespace RenriVel.UI.Controls {
    /// <summary>
    /// Specified the display style of a header in a <see cref="TabBarControl"/>.
    /// </summary>
    public enum TabDisplayStyle {

        /// <summary>
        /// The header image is displayed in the header of the tab.
        /// </summary>
        Image,

        /// <summary>
        /// The header text is displayed in the header of the tab.
        /// </summary>
        Text,

        /// <summary>
        /// The header image and text is displayed in the header of the tab.
        /// </summary>
        ImageAndText,
    }
}
