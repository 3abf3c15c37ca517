using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.Os.Dependencies;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Contacts;
using RenriVel.Filters;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.AI;
using RenriVel.Serialization;
using RenriVel.Security.Cryptography.Certificates;
using RenriVel.Settings.ImportExport.Internal.Pst;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Mail.Threading;
using RenriVel.Storage.Controllers;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query.Item;
using RenriVel.Storage.Query.Selection;
using RenriVel.Storage.Query.Selection.Descriptors;
using RenriVel.Storage.Statistics;
using RenriVel.Storage.Statistics.Internal;
using RenriVel.Storage.Views;
using RenriVel.Streams;
using RenriVel.UI.Appearance.ConversationPanel;
using RenriVel.UI.Appearance.Windows;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Paging;
using RenriVel.UI.Mail.Sort;
using RenriVel.UI.Messages;
using RenriVel.UI.Printing;
using RenriVel.UI.Progress;
using RenriVel.UI.QuickActions.Storage;
using RenriVel.UI.RecurringAppointments;
using RenriVel.UI.RssFeeds;
using RenriVel.UI.Search;
using RenriVel.UI.Widget;
using RenriVel.UI.Windows.Dialogs;
using RenriVel.UI.Windows.Dialogs.Internal;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Windows.Forms;
using System.Web;
using RenriVel.UI.Categories.CloudCategories;
using System.Collections.Concurrent;
using RenriVel.UI.Tags;
using RenriVel.CloudStorage.Settings;
using RenriVel.HtmlOperations;
using RenriVel.Mail.Text;
using RenriVel.Protocols.Http.CloudStorage;
using RenriVel.UI.Mail.Rendering.Replying;
using RenriVel.UI.AutoDiscoverForms;
using RenriVel.UI.Appearance;
using RenriVel.QuickActions.Actions.Location;
using RenriVel.Common.UI.Controls;
using RenriVel.Calendar;
using RenriVel.QuickActions.Actions.Internal.Objects;
using RenriVel.UI.Appearance.Reading;
using RenriVel.Common.UI.Controls.AttachmentsPreview;
using RenriVel.Abstractions;
using RenriVel.CloudStorage.Manager;
using RenriVel.UI.Widget.WidgetsHandling;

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
