using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Forms;
using System.ComponentModel;

namespace RenriVel.UI.Controls.LeftSpine
{
    /// <summary>
    /// Describes a box of the left spine together with the kind of items it displays.
    /// </summary>
    public class LeftSpineBoxInfo : SidebarBoxInfo
    {
        /// <summary>
        /// Gets or sets the kind of items opened when the box is shown in a new window.
        /// </summary>
        [DefaultValue(formMain.DisplayItemType.Initial)]
        public formMain.DisplayItemType DisplayItemType { get; set; }

        /// <summary>
        /// The container owns this info, so it is disposed along with the sidebar's components.
        /// </summary>
        public LeftSpineBoxInfo(IContainer container) : base(container)
        {
        }
    }
}
