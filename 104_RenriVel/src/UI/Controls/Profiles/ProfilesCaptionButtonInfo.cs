using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Profiles;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Profiles
{
    /// <summary>
    /// Represents a caption button handler for managing application profiles and displaying a profile drop-down menu.
    /// </summary>
    /// <remarks>ProfilesCaptionButtonInfo provides a caption button that allows users to switch between different profiles or manage their settings. 
    /// The button is visible only when multiple profiles exist. Clicking the button displays a context menu with available profiles,
    /// including options to manage profiles. <b>This class implements IDisposable</b>and should be disposed when no longer needed to ensure 
    /// proper cleanup of event handlers and resources.</remarks>
    public class ProfilesCaptionButtonInfo : RenriVel.Common.UI.Forms.BorderlessForm.CaptionButtonInfo, IDisposable
    {
        private readonly Control parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilesCaptionButtonInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent control that hosts this caption button.</param>
        public ProfilesCaptionButtonInfo(Control parent)
        {
            this.parent = parent;
            ImageList = MultiResImageResources.DistributionList;
            // The button is hidden when there is only one profile, since there would be nothing to
            // switch to.
            Visible = ProfileManager.Instance.Profiles.Count > 1;

            menuStrip_Profiles.Opening += new CancelEventHandler(this.MenuStrip_Profiles_Opening);
            this.Click += new EventHandler(this.ProfilesCaptionButtonInfo_Click);

            // These subscriptions are on a singleton, so without Dispose this instance would be
            // kept alive by ProfileManager.
            ProfileManager.Instance.ProfilesChanged += new EventHandler<EventArgs>(ProfileManager_ProfilesChanged);
            ProfileManager.Instance.ProfileImagesChanged += new EventHandler<EventArgs>(ProfileManager_ProfileImagesChanged);
        }

        /// <summary>
        /// Gets or sets the start-up profile associated with this instance.
        /// </summary>
        public StartupProfile? Profile { get; set; }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Removing a newly created delegate works because delegate equality compares the
            // target and the method.
            menuStrip_Profiles.Opening -= new CancelEventHandler(this.MenuStrip_Profiles_Opening);
            this.Click -= new EventHandler(this.ProfilesCaptionButtonInfo_Click);

            ProfileManager.Instance.ProfilesChanged -= new EventHandler<EventArgs>(ProfileManager_ProfilesChanged);
            ProfileManager.Instance.ProfileImagesChanged -= new EventHandler<EventArgs>(ProfileManager_ProfileImagesChanged);

            menuStrip_Profiles.Dispose();
        }

        #region private methods
        private ContextMenuStripEx menuStrip_Profiles = new ContextMenuStripEx();

        private void ProfileManager_ProfilesChanged(object? sender, EventArgs e)
        {
            Visible = ProfileManager.Instance.Profiles.Count > 1;
        }
        private void ProfileManager_ProfileImagesChanged(object? sender, EventArgs e)
        {
            // The menu is rebuilt only after it has been built once; before the first click, the
            // build is deferred until it opens.
            if(menuStrip_Profiles.Items.Count > 0)
            {
                PopulateProfileMenuItems();
            }
        }

        private void ProfilesCaptionButtonInfo_Click(object? sender, EventArgs e)
        {
            // The items are rebuilt before Show, and again in Opening, so the menu always reflects
            // the current profiles.
            PopulateProfileMenuItems();
            // The menu opens below the button's left edge, in parent coordinates.
            menuStrip_Profiles.Show(parent, new Point(this.ButtonRect.Left, ButtonRect.Bottom));
        }

        private void PopulateProfileMenuItems()
        {
            ProfilesMenuBuilder.Populate(menuStrip_Profiles.Items, parent);
        }

        private void MenuStrip_Profiles_Opening(object? sender, CancelEventArgs e)
        {
            PopulateProfileMenuItems();
        }
        #endregion
    }
}
