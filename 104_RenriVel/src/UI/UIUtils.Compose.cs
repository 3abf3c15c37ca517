using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using Template = RenriVel.Storage.Application.Template.Template;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The account a new message is written from: the one given, or the default account,
        /// as the compose-account policy in the settings says.
        /// </summary>
        public static MailAccount PickMailComposeAccount(MailAccount account)
        {
            switch (Program.Settings.MailComposeSelectedAccountPolicyOptions)
            {
                case MailComposeSelectedAccountPolicyOption.DoNotSelectAnyAccount:
                    return null;
                case MailComposeSelectedAccountPolicyOption.AlwaysUseDefaultAccount:
                    return GetDefaultComposeAccount() ?? account;
                default:
                    return account ?? GetDefaultComposeAccount();
            }
        }

        /// <summary>
        /// The account of the mail folder selected in <paramref name="mainForm"/>, through the
        /// compose-account policy, with the address to send from.
        /// </summary>
        public static MailAccount PickMailComposeAccount(bool messageComposer, formMain mainForm, out MailAddress fromAddress)
        {
            var selected = GetSelectedFolderAmongAllMainForms(FolderType.Mail, mainForm)?.Account as MailAccount;
            var account = PickMailComposeAccount(selected);
            fromAddress = account?.MailAddresses.FirstOrDefault();
            return account;
        }

        /// <summary>The account the settings name as default, else the first mail account.</summary>
        private static MailAccount GetDefaultComposeAccount()
        {
            return Program.AccountManager.GetAccountById(Program.Settings.DefaultAccount) as MailAccount
                ?? Program.AccountManager.Accounts.OfType<MailAccount>().FirstOrDefault();
        }

        /// <summary>
        /// Opens a new message from the template, or a blank one when there is none.
        /// </summary>
        public static formSendMail ShowNewMessage(Template template)
        {
            var newMail = formSendMail.CreateNew(template, PickMailComposeAccount((MailAccount)null));
            newMail.Show();
            return newMail;
        }

        /// <summary>
        /// Opens a new message for a mailto address (with its subject, body, ...); with
        /// <paramref name="activate"/> the program comes to the front.
        /// </summary>
        public static formSendMail ShowNewMessage(string mailTo, bool activate)
        {
            var newMail = formSendMail.CreateNew(mailTo ?? string.Empty, PickMailComposeAccount((MailAccount)null));
            newMail.Show();
            if (activate)
                ActivateApplication();
            return newMail;
        }

        /// <summary>
        /// Opens a new message to the address, written from the account selected in the main window.
        /// </summary>
        public static formSendMail ShowNewMessage(MailAddress address, formMain mainForm)
        {
            var account = PickMailComposeAccount(true, mainForm, out MailAddress fromAddress);
            var newMail = formSendMail.CreateNew(address, account, fromAddress);
            newMail.Show();
            return newMail;
        }

        /// <summary>
        /// Opens a message that another program handed over through MAPI (a message file in
        /// Internet format) in a compose window; the window deletes the file when done.
        /// </summary>
        public static async void MapiSendMail(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
                return;

            IMail mail = new MailParser(System.IO.File.ReadAllBytes(fileName));
            var form = await formSendMail.CreateFromExternalAsync(new RenriVel.Storage.Application.Mail.MailItem(mail), FindTopLevelForm(), fileName);
            if (form == null)
                return;

            form.Show();
            ActivateApplication();
        }
    }
}
