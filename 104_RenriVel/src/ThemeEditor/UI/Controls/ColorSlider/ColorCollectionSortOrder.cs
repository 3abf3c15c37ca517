namespace RenriVel.ThemeEditor.UI.Controls.ColorSlider
{
    ///<summary>
    /// The order by which to order the colors.
    ///</summary>
    public enum ColorCollectionSortOrder
    {
        /// <summary>
        /// Sort keys used when ordering a colour collection.
        /// </summary>
        Hue,
        Brightness,
        Value
    }

}
