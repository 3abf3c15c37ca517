using System;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// Event arguments for the TreeView color changed events.
    /// </summary>
    public class TreeViewColorChangedEventArgs : EventArgs
    {
        #region Public properties.
        /// <summary>
        /// The color name.
        /// </summary>
        private string colorName;
        /// <summary>
        /// Read-only after construction, so every handler of one event sees the same name. The
        /// value is stored exactly as passed, with no null or empty check.
        /// </summary>
        public string ColorName
        {
            get { return colorName; }
        }
        #endregion

        #region Constructor.
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="colorName">The color name.</param>
        public TreeViewColorChangedEventArgs(string colorName)
        {
            this.colorName = colorName;
        }
        #endregion
    }
}
