using System;
using Accs = RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters
{
    /// <summary>
	/// Provides data for the applying mail filter event.
	/// </summary>
	public class MailFilterEventArgs : EventArgs
	{
        /// <summary>
        /// Gets and sets the current folder.
        /// </summary>
        public Folder Folder { get; set; }

        /// <summary>
        /// Gets the current target mail.
        /// </summary>
        public Mail.IMail TargetMail { get; private set; }

        /// <summary>
        /// Gets the current account.
        /// </summary>
        public Accs.IAccount Account { get; private set; }
        
        /// <summary>
        /// Gets and sets the current notification mail.
        /// </summary>
        public MailItem NotificationMail { get; set; }

        /// <summary>
        /// Gets and sets current the mail action for the target mail.
        /// </summary>
        public Accs.MailAction Action { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether system should notify user about successfully applying
        /// filter.
        /// </summary>
        public bool Notify { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether system should expand folder.
        /// </summary>
        public bool ExpandFolder { get; set; }

        /// <summary>
        /// Gets the actions the rules left for the filter manager to perform after the mail is processed.
        /// </summary>
        public System.Collections.Generic.List<Sieve.ISieveAction> ActionsToProcess { get; } = new();
        
        /// <summary>
		/// Initializes a new instance of <see cref="MailFilterEventArgs"/> class.
		/// </summary>
		/// <param name="account"></param>
        /// <param name="folder"></param>
		/// <param name="targetMail"></param>
		public MailFilterEventArgs(Accs.IAccount account, Folder folder, Mail.IMail targetMail)
		{
			// Account and TargetMail have private setters, so this constructor is the only place
			// they are set; handlers can change Folder but not which mail or account the filter
			// runs for.
			Account = account;
            Folder = folder;
			TargetMail = targetMail;
            // Defaults before any handler runs: the mail is only saved (a received one is then
            // announced, a sent copy dropped where none is kept), notify the user, leave the folder
            // collapsed. A handler that changes nothing therefore still triggers a success
            // notification unless it sets Notify to false.
            Action = Accs.MailAction.SaveOnly;
            Notify = true;
            ExpandFolder = false;
		}
	}
}
