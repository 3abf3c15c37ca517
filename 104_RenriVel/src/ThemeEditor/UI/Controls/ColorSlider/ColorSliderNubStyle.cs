namespace RenriVel.ThemeEditor.UI.Controls.ColorSlider
{
    ///<summary>
    /// The style of the slider nub.
    ///</summary>
    public enum ColorSliderNubStyle
    {
        ///<summary>
        /// No style - uses the default.
        ///</summary>
        None,
        ///<summary>
        /// Rounded shape on the top left.
        ///</summary>
        TopLeft,
        ///<summary>
        /// Rounded shape on the bottom right.
        ///</summary>
        BottomRight
    }

}
