using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region opening mails

        public static void Open(IWin32Window owner, MailItem mail)
        {
            Open(owner, null, null, null, mail);
        }

        public static void Open(IWin32Window owner, IViewProvider? viewProvider, MailItem mail)
        {
            Open(owner, viewProvider, null, null, mail);
        }

        public static void Open(IWin32Window owner, IViewProvider? viewProvider, ViewModifiers? viewModifiers, MailItem mail)
        {
            Open(owner, viewProvider, viewModifiers, null, mail);
        }

        /// <summary>
        /// Opens the mail in its window (the one already open for it, if any); the view provider,
        /// view modifiers and sort let the window step through the list it was opened from.
        /// </summary>
        public static void Open(IWin32Window owner, IViewProvider? viewProvider, ViewModifiers? viewModifiers, SortField[]? sortFields, MailItem mail)
        {
            formMail.ShowMailForm(mail, viewProvider!, viewModifiers ?? ViewModifiers.Default, sortFields!);
        }

        /// <summary>Opens each mail in its window.</summary>
        public static void OpenMultiple(IList<MailItem> mails, IWin32Window owner, IViewProvider? viewProvider, ViewModifiers? viewModifiers, SortField[]? sortFields = null)
        {
            foreach (var mail in mails)
                Open(owner, viewProvider, viewModifiers, sortFields, mail);
        }

        /// <summary>Opens each conversation in its window.</summary>
        public static void OpenMultiple(IList<ConversationItem> conversations, IWin32Window owner, IViewProvider? viewProvider, ViewModifiers? viewModifiers, SortField[]? sortFields = null)
        {
            foreach (var conversation in conversations)
                formMail.ShowMailForm(conversation, viewProvider!, viewModifiers ?? ViewModifiers.Default, sortFields!);
        }

        #endregion
    }
}
