namespace RenriVel.UI.Controls.ControlSidebar
{
	using System.Windows.Forms;

	using RenriVel.IM;
	using RenriVel.UI.IM;
    using RenriVel.Common.UI.Controls;

    /// <summary>
    /// The extensions for RenriVel controls.
    /// </summary>
    internal static class Extensions
    {
        #region Public Methods

        /// <summary>
        /// Assigns proper images to the specified menu item.
        /// </summary>
		/// <param name="item">The menu item.</param>
		/// <param name="status">The status.</param>
		/// <param name="enableTemplate">if set to <c>true</c> [enable template].</param>
		public static void AssignImages(this ToolStripMenuItemEx item, OnlineStatus status, bool enableTemplate)
        {
            item.CanUseImageAsTemplate = enableTemplate;
			item.ImageList = OnlineStatusManager.GetOnlineStatusImageList(status);
        }

        #endregion Public Methods
    }
}
