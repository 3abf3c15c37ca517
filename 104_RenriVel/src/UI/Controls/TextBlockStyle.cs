namespace RenriVel.UI.Controls
{
    /// <summary>
    /// A text block style enumeration.
    /// </summary>
    public enum TextBlockStyle
    {
        /// <summary>
        /// A bubble device.
        /// </summary>
        Bubble,
        /// <summary>
        /// An underline device.
        /// </summary>
        Underline
    }
}
