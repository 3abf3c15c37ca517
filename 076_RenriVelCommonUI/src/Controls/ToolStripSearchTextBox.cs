using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// A text box item for menus that filters as the user types. While it is empty and has no focus it
    /// shows <see cref="SearchText"/> as a grey placeholder in its text (TextChanged handlers compare
    /// against SearchText to tell it from input); focusing it clears the placeholder. The theme
    /// renderer draws a search icon in the image margin beside it.
    /// </summary>
    public class ToolStripSearchTextBox : ToolStripTextBox
    {
        private string searchText = string.Empty;
        private bool showingPlaceholder;
        private Color normalForeColor;

        public ToolStripSearchTextBox()
        {
            normalForeColor = ForeColor;
            Control.GotFocus += (sender, e) => HidePlaceholder();
            Control.LostFocus += (sender, e) => ShowPlaceholder();
        }

        /// <summary>
        /// The placeholder shown while the box is empty.
        /// </summary>
        [DefaultValue("")]
        public string SearchText
        {
            get => searchText;
            set
            {
                bool wasShowing = showingPlaceholder;
                searchText = value ?? string.Empty;
                if (wasShowing || (Text.Length == 0 && !Control.Focused))
                {
                    showingPlaceholder = false;
                    ShowPlaceholder();
                }
            }
        }

        /// <summary>
        /// True while the box shows the placeholder rather than typed text.
        /// </summary>
        [Browsable(false)]
        public bool IsPlaceholderShown => showingPlaceholder;

        private void ShowPlaceholder()
        {
            if (showingPlaceholder || Text.Length != 0 || searchText.Length == 0)
                return;

            showingPlaceholder = true;
            normalForeColor = ForeColor;
            ForeColor = SystemColors.GrayText;
            Text = searchText;
        }

        private void HidePlaceholder()
        {
            if (!showingPlaceholder)
                return;

            showingPlaceholder = false;
            Text = string.Empty;
            ForeColor = normalForeColor;
        }
    }
}
