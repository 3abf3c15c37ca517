/*
 * Adds three nested enums to the partial formMain class: one gives the reason the main window
 * closes, and two give the kind of item shown and the view on screen.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Mail;
using RenriVel.UI.Schedule;
using RenriVel.Utils.Threading;
using RenriVel.QuickActions;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Application = System.Windows.Forms.Application;
using System.Runtime;
namespace RenriVel.UI.Forms;
public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
{
    /// <summary>
    /// The first seven members match System.Windows.Forms.CloseReason in name and order, so their
    /// default values match too; FileExit, worth 7, has no counterpart there.
    /// </summary>
    public enum MainCloseReason
    {
        None,
        WindowsShutDown,
        MdiFormClosing,
        UserClosing,
        TaskManagerClosing,
        FormOwnerClosing,
        ApplicationExitCall,
        FileExit
    }

    /// <summary>
    /// Initial comes first, so default(DisplayItemType) is Initial.
    /// </summary>
    public enum DisplayItemType
    {
        Initial,
        Mail,
        Event,
        Task,
        Contact,
        IndexedAttachment,
        Note,
        Widget,
        Chat
    }

    /// <summary>
    /// NoItems sits after Initial, so every later member is one higher than its DisplayItemType
    /// namesake (Mail is 2 here, 1 there); map between the two enums by name, not by integer cast.
    /// </summary>
    public enum DisplayItemView
    {
        Initial,
        NoItems,
        Mail,
        Event,
        Task,
        Contact,
        IndexedAttachment,
        Note,
        Widget,
        Chat
    }
}
