using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Defines extension methods for controls and components.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Gets the text of an object of type <see cref="ToolStripMenuItemEx"/> without its access key or, 
        /// if the object is not of type <see cref="ToolStripMenuItemEx"/> or has no text, returns an empty string.
        /// </summary>
        /// <param name="menuItem">A tool strip menu item object.</param>
        /// <returns>A <see cref="string"/> with the menu item text or <see cref="string.Empty"/>.</returns>
        public static string GetToolStripMenuItemExText(this object menuItem)
        {
            // Anything that is not a ToolStripMenuItemEx, including null, yields an empty string
            // rather than throwing.
            if (!(menuItem is ToolStripMenuItemEx menu) || menu.Text == null)
            {
                return string.Empty;
            }
            // Strips the access-key marker so the text can be compared or shown as plain words.
            return menu.Text.RemoveMnemonic();
        }
    }
}
