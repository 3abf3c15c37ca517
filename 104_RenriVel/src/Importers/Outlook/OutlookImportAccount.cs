using OutlookAccountInterfaces;

namespace RenriVel.Importers.Outlook
{
    /// <summary>
    /// Represents a <see cref="AccountData"/> item in the Outlook importer interface.
    /// </summary>
    public class OutlookImportAccount
    {
        private AccountData accountData;
        private bool import;
        private bool importMails;
        private bool importEvents;
        private bool importContacts;
        private bool importTasks;
        private bool canImportCategories;
        private bool importCategories;

        /// <summary>
        /// Gets the account data this item represents.
        /// </summary>
        public AccountData AccountData
        {
            get
            {
                return accountData;
            }
        }

        /// <summary>
        /// Gets or sets whether this account should be imported.
        /// </summary>
        public bool Import
        {
            get { return import; }
            set { import = value; }
        }

        /// <summary>
        /// Gets or sets whether mails from this account should be imported.
        /// </summary>
        public bool ImportMails
        {
            get { return importMails; }
            set
            {
                // Only a false-to-true change on an IMAP4 account asks first; clearing the flag,
                // repeating true, or any other account type is stored directly. A local account
                // never reaches the type check, since the first two conditions fail first.
                if (value && !importMails &&
                    accountData.AccountType == AccountType.IMAP4)
                {
                    // No defaults to the second button, so pressing Enter leaves mail import off.
                    // Any answer other than Yes keeps importMails false, and the setter then
                    // ignores the requested value.
                    if (System.Windows.Forms.MessageBox.Show(
                        RenriVel.Resources.Importers.Importers_base.IMAPAccountMessagesImportWarning,
                        RenriVel.Resources.Importers.Importers_base.IMAPAccountMessagesImportWarningTitle,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                    {
                        importMails = true;
                    }
                }
                else
                {
                    importMails = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether events from this account should be imported.
        /// </summary>
        public bool ImportEvents
        {
            get { return importEvents; }
            set
            {
                // Requests for other account types are dropped silently, so the flag keeps the
                // value it was given in the constructor (false for those types) and the getter may
                // not echo what was set.
                if (IsLocalAccount || accountData.AccountType == AccountType.Hotmail ||
                    accountData.AccountType == AccountType.MAPI)
                {
                    importEvents = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether contacts from this account should be imported.
        /// </summary>
        public bool ImportContacts
        {
            get { return importContacts; }
            set
            {
                // Unlike events and tasks, LDAP accounts may also import contacts.
                if (IsLocalAccount || accountData.AccountType == AccountType.Hotmail ||
                    accountData.AccountType == AccountType.LDAP || accountData.AccountType == AccountType.MAPI)
                {
                    importContacts = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether tasks from this account should be imported.
        /// </summary>
        public bool ImportTasks
        {
            get { return importTasks; }
            set
            {
                // This uses the same type rule as ImportEvents; the two should change together so
                // the setters and the constructor defaults stay consistent.
                if (IsLocalAccount || accountData.AccountType == AccountType.Hotmail ||
                    accountData.AccountType == AccountType.MAPI)
                {
                    importTasks = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether categories should be imported.
        /// </summary>
        public bool ImportCategories
        {
            get { return importCategories; }
            set
            {
                // When categories cannot be imported, importCategories stays false from
                // construction, so setting it to true has no effect.
                if (canImportCategories)
                    importCategories = value;
            }
        }

        /// <summary>
        /// Gets the name of this account whenever it should be shown in the UI.
        /// </summary>
        public string DisplayAccountName
        {
            get
            {
                if (IsLocalAccount)
                    return RenriVel.Resources.Importers.Outlook.PersonalFolders;
                else
                    return accountData.AccountName;
            }
        }

        /// <summary>
        /// Gets the account type of this account whenever it should be shown in the UI.
        /// </summary>
        public string DisplayAccountType
        {
            get
            {
                if (IsLocalAccount)
                    return RenriVel.Resources.Importers.Outlook.Local;
                else
                    switch (accountData.AccountType)
                    {
                        case AccountType.Hotmail:
                            return "Hotmail";
                        case AccountType.IMAP4:
                            return "IMAP4";
                        case AccountType.LDAP:
                            return "LDAP";
                        case AccountType.MAPI:
                            return "MAPI";
                        // Any type that is not listed here, including types added to AccountType
                        // later, is shown as POP3.
                        default:
                            return "POP3";
                    }
            }
        }

        /// <summary>
        /// Gets whether this account is the local/'on-disk' account.
        /// </summary>
        public bool IsLocalAccount
        {
            get
            {
                // A null accountData is what marks the local account, so every accountData access
                // in this class has to come after this check or be skipped for the local account.
                return accountData == null;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="OutlookImportAccount"/> from the local account.
        /// </summary>
        /// <param name="canImportCategories">
        /// Whether categories can be imported.
        /// </param>
        public OutlookImportAccount(bool canImportCategories)
        {
            // The local account turns everything on, because every setter accepts changes when
            // IsLocalAccount is true.
            accountData = null;

            import = true;
            importMails = true;
            importEvents = true;
            importTasks = true;
            importContacts = true;
            this.canImportCategories = canImportCategories;
            // The default follows whether categories are allowed, so it starts on exactly when the
            // user is able to change it.
            importCategories = canImportCategories;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="OutlookImportAccount"/> class from an account.
        /// </summary>
        /// <param name="accountData">The account object this object represents.</param>
        /// <param name="canImportCategories">
        /// Whether categories can be imported.
        /// </param>
        public OutlookImportAccount(AccountData accountData, bool canImportCategories)
        {
            // accountData must not be null here; the type checks below would throw, and null is
            // reserved for the local-account constructor.
            this.accountData = accountData;

            // IMAP4 starts with mail off, so the warning in ImportMails appears only when the user
            // turns it on.
            if (accountData.AccountType == AccountType.IMAP4)
                importMails = false;
            else
                importMails = true;

            // These defaults match the types that the ImportEvents and ImportTasks setters accept,
            // so an account never starts with a flag that its setter could not have set.
            if (accountData.AccountType == AccountType.Hotmail || accountData.AccountType == AccountType.MAPI)
            {
                importEvents = true;
                importTasks = true;
            }
            else
            {
                importEvents = false;
                importTasks = false;
            }

            if (accountData.AccountType == AccountType.Hotmail ||
                accountData.AccountType == AccountType.MAPI || accountData.AccountType == AccountType.LDAP)
            {
                importContacts = true;
            }
            else
            {
                importContacts = false;
            }

            this.canImportCategories = canImportCategories;
            importCategories = canImportCategories;

            import = true;
        }
    }
}
