using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Filters;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.AI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Views;
using RenriVel.Streams;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Windows.Forms;
using System.Web;
using System.Collections.Concurrent;
using RenriVel.HtmlOperations;
using RenriVel.Common.UI.Controls;
using RenriVel.Abstractions;

namespace RenriVel.UI.Forms;

/// <summary>
/// Application main form.
/// </summary>
public partial class formMail : BorderlessBaseForm, UI.Categories.ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
{
    #region Private Classes

    /// <summary>
    /// Describes toolstrip menu items pairs.
    /// </summary>
    private class ToolStripPair
    {
        #region Public Properties

        /// <summary>
        /// Gets the toolstrip button.
        /// </summary>
        public ControlToolStripButton Button { get; private set; }

        /// <summary>
        /// Gets the toolstrip menu item.
        /// </summary>
        public ToolStripMenuItem MenuItem { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates new instance of <see cref="ToolStripPair"/>.
        /// </summary>
        /// <param name="button">The toolstrip item.</param>
        /// <param name="menuItem">The associated menu item.</param>
        public ToolStripPair(ControlToolStripButton button, ToolStripMenuItem menuItem)
        {
            // The button and its menu item are stored as given and never replaced after
            // construction, since both setters are private; no null check is made here.
            Button = button;
            // Neither reference is checked, so a caller that passes null gets a pair whose missing
            // half shows up only when it is used.
            MenuItem = menuItem;
        }

        #endregion
    }

    #endregion
}
