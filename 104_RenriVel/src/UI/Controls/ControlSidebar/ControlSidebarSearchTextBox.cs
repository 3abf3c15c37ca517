/*
 * Sidebar search box that turns on automatic searching, sets a default inner padding and adds no
 * suggestions of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class ControlSidebarSearchTextBox : ControlSearchTextBox
    {
        /// <summary>
        /// Must match the constructor's value so the designer treats the padding as default and
        /// does not serialize it.
        /// </summary>
        [DefaultValue(typeof(Padding), "3,0,18,0")]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        public ControlSidebarSearchTextBox()
        {
            AutoSearch = true;
            Padding = new Padding(3, 0, 18, 0);
        }

        protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
        }
    }
}
