/*
 * Holds one account found in a .pst file while the user picks what to import. It has five per-item
 * import flags whose setters only take effect for some account types and, except for Store, only
 * when FileName is set. Assigning DisplayAccountType pushes one shared true or false value into
 * all five flags, so FileName and StoreEntryId should be set before it. FindBetterConfiguration
 * calls findSuitableProvider, which looks up a known provider by the account's e-mail address and
 * then by its server names. It records the result in Provider, ProviderAccountType,
 * BetterConfigurationFound and CanChangeFromPop3ToImap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;

using MessageBox = RenriVel.Common.UI.MessageBox;
using XmlProviderServices = RenriVel.Accounts.AutoDiscover.XmlProviderServices;
using ProviderXml = RenriVel.Accounts.AutoDiscover.XmlProviderServices.ProviderXml;
using ProtocolXml = RenriVel.Accounts.AutoDiscover.XmlProvider.ProtocolXml;

namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// <para>Represents an account to import from a .pst file.</para>
    /// </summary>
    internal class PstImportAccount : IImportAccount
    {
        /// <summary>
        /// Becomes true only in FindBetterConfiguration, for a POP3 account whose provider lists an
        /// IMAP protocol; nothing here sets it back to false.
        /// </summary>
        bool canChangeFromPop3ToImap = false;
        /// <summary>
        /// Flags of the account types the matched provider supports; FindBetterConfiguration only
        /// ORs bits in, so bits set by an earlier call remain.
        /// </summary>
        AccountType providerAccountType;
        bool betterConfigurationFound;
        /// <summary>
        /// Provider from the last findSuitableProvider call, or null when nothing matched or there
        /// is no account data.
        /// </summary>
        ProviderXml provider;

        #region Account Wrapper
        /// <summary>
        /// Gets or sets whether this account will be imported. It used by importers.
        /// </summary>
        public bool Import { get; set; }

        public string Profile { get; set; }

        /// <summary>
        /// Gets account data for this account.
        /// </summary>
        public PstAccount AccountData
        {
            get
            {
                return accountData;
            }
        }

        /// <summary>
        /// Gets the current account name.
        /// </summary>
        public string AccountName
        {
            get
            {
                // Accounts built with the parameterless constructor have no account data, so the
                // name falls back to the displayed one.
                if (accountData == null) return DisplayAccountName;
                return accountData.AccountName;
            }
        }
        #endregion

        #region Display Account Wrapper
        /// <summary>
        /// Gets or sets name of the displayed account.
        /// </summary>
        public string DisplayAccountName { get; set; }

        private PstAccountType displayAccountType;
        /// <summary>
        /// Gets or sets the type of the account what will showed to the user.
        /// </summary>
        public PstAccountType DisplayAccountType
        {
            get
            {
                return displayAccountType;
            }
            set
            {
                // The type is stored before the flags are assigned because every flag setter
                // checks it.
                displayAccountType = value;

                // Only types other than IMAP, EAS and Exchange, and only with a store entry id,
                // get everything selected: a POP3 account with StoreEntryId set gets true, while
                // an IMAP account gets false. The chained assignment hands the same value to every
                // setter, and each setter may still ignore it under its own rule. So an IMAP
                // account keeps its existing events, contacts, tasks and categories flags.
                if (displayAccountType != PstAccountType.IMAP && displayAccountType != PstAccountType.EAS
                    && displayAccountType != PstAccountType.Exchange && StoreEntryId != null)
                    ImportMails = ImportTasks = ImportEvents = ImportContacts = ImportCategories = true;
                else
                    ImportMails = ImportTasks = ImportEvents = ImportContacts = ImportCategories = false;
            }
        }

        private bool importMails;
        /// <summary>
        /// Gets or sets whether mails will be imported. It used by importers.
        /// </summary>
        public bool ImportMails
        {
            get
            {
                return importMails;
            }
            set
            {
                // Except for the Store type, an account without a .pst path ignores every change,
                // and the flag keeps its last value.
                if (displayAccountType != PstAccountType.Store && string.IsNullOrEmpty(FileName))
                {
                    return;
                }

                // Switching mail import on for an IMAP account asks for confirmation first, and
                // only a Yes answer turns it on; No or Cancel leave it off. Clearing the flag, or
                // setting it again while it is already on, skips the dialog.
                if (value && importMails == false && DisplayAccountType == PstAccountType.IMAP)
                {
                    DialogResult dResult = MessageBox.Show(Resources.Importers.Importers_base.IMAPAccountMessagesImportWarning, Resources.Importers.Importers_base.IMAPAccountMessagesImportWarningTitle,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    
                    if (dResult == DialogResult.Yes)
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

        private bool importEvents;
        /// <summary>
        /// Gets or sets whether events will be imported. It used by importers.
        /// </summary>
        public bool ImportEvents
        {
            get
            {
                return importEvents;
            }
            set
            {
                // Only Store accounts, and POP3 accounts that have a .pst path, accept a change;
                // for every other type the value is ignored. Contacts, tasks and categories use
                // the same guard.
                if (displayAccountType != PstAccountType.Store
                    && (displayAccountType != PstAccountType.POP3 || string.IsNullOrEmpty(FileName)))
                {
                    return;
                }

                importEvents = value;
            }
        }

        private bool importContacts;
        /// <summary>
        /// Gets or sets whether contacts will be imported. It used by importers.
        /// </summary>
        public bool ImportContacts
        {
            get
            {
                return importContacts;
            }
            set
            {
                if (displayAccountType != PstAccountType.Store
                    && (displayAccountType != PstAccountType.POP3 || string.IsNullOrEmpty(FileName)))
                {
                    return;
                }

                importContacts = value;
            }
        }

        private bool importTasks;
        /// <summary>
        /// Gets or sets whether tasks will be imported. It used by importers.
        /// </summary>
        public bool ImportTasks
        {
            get
            {
                return importTasks;
            }
            set
            {
                if (displayAccountType != PstAccountType.Store
                    && (displayAccountType != PstAccountType.POP3 || string.IsNullOrEmpty(FileName)))
                {
                    return;
                }

                importTasks = value;
            }
        }

        private bool importCategories;
        /// <summary>
        /// Gets or sets whether categories will be imported. It used by importers.
        /// </summary>
        public bool ImportCategories
        {
            get
            {
                return importCategories;
            }
            set
            {
                if (displayAccountType != PstAccountType.Store
                    && (displayAccountType != PstAccountType.POP3 || string.IsNullOrEmpty(FileName)))
                {
                    return;
                }

                importCategories = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the path of the .pst file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the path of the .pst file without the parent directories.
        /// </summary>
        public string NiceFileName
        {
            get
            {
                // An unset path gives an empty string; otherwise only the last path part is kept,
                // so a path ending in backup.pst gives backup.pst.
                if (string.IsNullOrEmpty(FileName)) return string.Empty;
                return System.IO.Path.GetFileName(FileName);
            }
        }

        /// <summary>
        /// Import account data for the renrivel.
        /// </summary>
        private PstAccount accountData;

        /// <summary>
        /// Contains account info. (PR_ENTRYID)
        /// </summary>
        public byte[] StoreEntryId { get; set; }

        public bool ForceImportToLocalFolders { get; set; }

        public string AccountId { get; set; }

        public IAccountWithFolder ImportedAccount { get; set; }

        public bool BetterConfigurationFound
        {
            get { return betterConfigurationFound; }
        }

        public AccountType ProviderAccountType { get { return providerAccountType; } }

        public AccountType ImportAccountType { get; set; }

        /// <summary>
        /// Set to true by the constructor; it is kept apart from CanChangeFromPop3ToImap, which
        /// only FindBetterConfiguration sets.
        /// </summary>
        public bool ChangeFromPop3ToImap { get; set; }

        public bool CanChangeFromPop3ToImap { get { return canChangeFromPop3ToImap; } }

        public ProviderXml Provider { get { return provider; } }

        #region Constructors
        public PstImportAccount()
        {
            // New accounts start selected for import, allow the POP3-to-IMAP switch and are not
            // forced into local folders.
            Import = true;
            ChangeFromPop3ToImap = true;
            ForceImportToLocalFolders = false;
        }

        public PstImportAccount(Dictionary<string, string> preferences)
            : this()
        {
            // Only this constructor creates account data; without it AccountName falls back to
            // DisplayAccountName and findSuitableProvider returns null.
            accountData = new PstAccount(preferences);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Searches a better configuration among the known service providers.
        /// </summary>
        /// <returns></returns>
        public bool FindBetterConfiguration()
        {
            // Provider is replaced on every call, even when the lookup gives null.
            provider = findSuitableProvider();
            
            betterConfigurationFound = false;

            // A non-null provider implies account data exists, because findSuitableProvider
            // returns null without it, so accountData can be used below.
            if (provider != null)
            {
                if (provider.Account != null)
                {
                    // For POP3, any IMAP entry in the provider's protocols is enough to offer the
                    // switch to IMAP.
                    if (displayAccountType == PstAccountType.POP3)
                    {
                        foreach (ProtocolXml protocol in provider.Account.Protocol)
                        {
                            if (protocol.Type == "IMAP")
                            {
                                canChangeFromPop3ToImap = true;
                                betterConfigurationFound = true;
                                break;
                            }
                        }
                    }
                    else if (displayAccountType == PstAccountType.EAS)
                    {
                        // For EAS the displayed name becomes the account's display name, and IMAP
                        // and SMTP are marked as available.
                        this.DisplayAccountName = accountData.DisplayName;
                        providerAccountType |= AccountType.IMAP;
                        providerAccountType |= AccountType.SMTP;
                        betterConfigurationFound = true;
                    }
                }

                // These checks run for any matched provider, even one without account protocols,
                // and each supported type adds its bit and marks the configuration as better. For
                // example, a provider that can display IMAP and SMTP but not Exchange yields
                // IMAP|SMTP and true.
                if (provider.CanDisplay(AccountType.IMAP))
                {
                    providerAccountType |= AccountType.IMAP;
                    betterConfigurationFound = true;
                }

                if (provider.CanDisplay(AccountType.SMTP))
                {
                    providerAccountType |= AccountType.SMTP;
                    betterConfigurationFound = true;
                }

                if (provider.CanDisplay(AccountType.Exchange))
                {
                    providerAccountType |= AccountType.Exchange;
                    betterConfigurationFound = true;
                }
            }

            return betterConfigurationFound;
        }

        public override string ToString()
        {
            // Store entries are labelled by their .pst path and all others by type and displayed
            // name, for example [POP3] : [Home].
            if (DisplayAccountType == PstAccountType.Store)
            {
                return string.Format("[PST] : [{0}]", FileName);
            }
            else
            {
                return string.Format("[{0}] : [{1}]", DisplayAccountType, DisplayAccountName);
            }
        }

        /// <summary>
        /// Finds the provider matching the e-mail address or the servers of the account.
        /// </summary>
        private ProviderXml findSuitableProvider()
        {
            // Without account data there is no address or server to match against.
            if (accountData == null) return null;

            // A provider found from the e-mail address wins; servers are compared only when this
            // lookup returns null.
            ProviderXml suitableProvider = XmlProviderServices.FindMatchingProviderFromEmail(new MailAddress(accountData.Email));

            if (suitableProvider == null)
            {
                string incomingServer = accountData.GetIncomingValue("Server");
                string smtpServer = accountData.SMTPServer;

                // Scans all known providers in order and stops at the first match, skipping
                // providers without account protocols.
                foreach (ProviderXml candidate in XmlProviderServices.GetServiceProviders(null).Provider)
                {
                    if (candidate.Account == null) continue;

                    bool incomingServerMatches = false;
                    bool smtpServerMatches = false;

                    foreach (ProtocolXml protocol in candidate.Account.Protocol)
                    {
                        // The incoming server counts only for a protocol of the same kind as the
                        // displayed type, compared without regard to case. EAS, Exchange and Store
                        // accounts therefore never match in this loop.
                        if ((protocol.Type == "IMAP" && displayAccountType == PstAccountType.IMAP)
                            || (protocol.Type == "POP3" && displayAccountType == PstAccountType.POP3))
                        {
                            if (protocol.Server.Equals(incomingServer, StringComparison.InvariantCultureIgnoreCase))
                            {
                                incomingServerMatches = true;
                            }
                        }

                        // The SMTP server uses exact, case-sensitive equality, unlike the incoming
                        // server.
                        if (protocol.Type == "SMTP" && protocol.Server == smtpServer)
                        {
                            smtpServerMatches = true;
                        }
                    }

                    // An account with no SMTP server needs only the incoming match; otherwise both
                    // servers must match within the same provider.
                    if (incomingServerMatches && (smtpServerMatches || string.IsNullOrEmpty(smtpServer)))
                    {
                        suitableProvider = candidate;
                        break;
                    }
                }
            }

            return suitableProvider;
        }
        #endregion
    }
}
