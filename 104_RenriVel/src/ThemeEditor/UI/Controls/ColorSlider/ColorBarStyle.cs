namespace RenriVel.ThemeEditor.UI.Controls.ColorSlider
{
    ///<summary>
    /// The style of the color bar
    ///</summary>
    public enum ColorBarStyle
    {
        ///<summary>
        /// A 2-color bar.
        ///</summary>
        TwoColor,
        ///<summary>
        /// A 3-color bar.
        ///</summary>
        ThreeColor,
        ///<summary>
        /// Custom gradient.
        ///</summary>
        Custom
    }

}
