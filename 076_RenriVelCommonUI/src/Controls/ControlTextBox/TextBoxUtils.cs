namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Helpers the text box layouters share.
    /// </summary>
    internal static class TextBoxUtils
    {
        /// <summary>
        /// The text <paramref name="textBox"/> shows for a block's <paramref name="text"/>, which is
        /// what gets measured. ControlTextBox draws block text as it is (it has no masking), so the
        /// text is returned unchanged.
        /// </summary>
        public static string GetDisplayedText(ControlTextBox textBox, string text)
        {
            return text;
        }
    }
}
