using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.RightSpine
{
    /// <summary>
    /// The sidebar box of the pending invitations: it tells how many invitations wait for an
    /// answer (the count the main window keeps), in its header and in its body.
    /// </summary>
    public class ControlSidebarBoxInvitations : ControlSidebarBox
    {
        private readonly Label labelCount;
        private int invitationCount;

        public ControlSidebarBoxInvitations()
        {
            labelCount = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.Transparent,
            };
            Controls.Add(labelCount);
            UpdateCount();
        }

        /// <summary>
        /// The number of pending invitations; a change is shown at once.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int InvitationCount
        {
            get => invitationCount;
            set
            {
                if (invitationCount != value)
                {
                    invitationCount = value;
                    UpdateCount();
                }
            }
        }

        /// <summary>
        /// The header shows the count while there are invitations.
        /// </summary>
        protected override string getSecondaryHeaderText()
        {
            return invitationCount > 0 ? invitationCount.ToString() : string.Empty;
        }

        private void UpdateCount()
        {
            labelCount.Text = $"{Resources.UI.Controls_base.Invitations}: {invitationCount}";
            Invalidate();
        }
    }
}
