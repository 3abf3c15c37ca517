/*
 * Turns one mail-app account record and its sub-account records into a compound mail account
 * configuration, and into the importers for the kinds of data it holds. GetAccountConfiguration
 * picks an email address and builds a parent MailAccountConfiguration. It then converts the
 * sub-accounts, plus the top record unless its type is Unknown, through
 * CreateAccountFromAccountData into protocol configurations bound to the parent's
 * ConfigurationUID. The IMAP and SMTP builders fall back to the parent record for fields the
 * sub-account leaves null. GetSupportedData ORs flags over the sub-account tree, and GetImporters
 * yields one importer per flag that is both requested and supported.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;

namespace RenriVel.Import.MailApp
{
    public class MailAppImportAccount : IImportAccount
    {
        public string ProfileName => null;

        public string AccountName => AccountData.AccountName;

        /// <summary>
        /// Recomputed on every read by walking the whole sub-account tree again.
        /// </summary>
        public AccountType SupportedData => GetSupportedData(AccountData);
        public virtual MailAppAccountData AccountData { get; private set; }

        public MailAppImportAccount(MailAppAccountData data)
        {
            AccountData = data;
        }

        public IAccountConfiguration GetAccountConfiguration()
        {
            // Local records get no configuration, yet GetSupportedData reports mail, calendar and
            // contacts for them, so their data reaches the import only through GetImporters.
            if (AccountData.AccountType == MailAppAccountType.Local)
            {
                return null;
            }
            string emailAddress = AccountData.EmailId;
            if (string.IsNullOrEmpty(emailAddress))
            {
                // The loop never breaks, so when several sub-accounts carry an address the last
                // one wins: sub-addresses "", "a", "b" give "b".
                foreach (MailAppAccountData subAccount in AccountData.SubaccountsData)
                {
                    if (!string.IsNullOrEmpty(subAccount.EmailId))
                    {
                        emailAddress = subAccount.EmailId;
                    }
                }
            }
            if (string.IsNullOrEmpty(emailAddress))
            {
                // The user name is the last resort, so the address may not look like an email
                // address.
                emailAddress = AccountData.UserName;
            }
            // The compound configuration holds only the user name and no secret; connection
            // details live in the protocol configurations added below.
            var compoundAccount = new MailAccountConfiguration(AccountData.AccountName, AccountData.UserDisplayName, emailAddress, AuthenticationSource.Stored,
                new CredentialsConfiguration(SecretType.None, AccountData.UserName, Sensitive.None, false), true, true, 0);
            var accounts = new List<MailAppAccountData>();
            accounts.AddRange(AccountData.SubaccountsData);
            // Sub-accounts come first. An Unknown top record acts as a pure container and adds no
            // configuration of its own.
            if (AccountData.AccountType != MailAppAccountType.Unknown)
            {
                accounts.Add(AccountData);
            }

            // Aliases of every listed record are merged; records with null aliases are skipped and
            // duplicates are kept.
            compoundAccount.Aliases = accounts.Where(d => d.Aliases != null).SelectMany(d => d.Aliases).ToArray();

            foreach (MailAppAccountData subAccountData in accounts)
            {
                var account = CreateAccountFromAccountData(subAccountData, AccountData);
                // Record types without a builder come back null and are dropped here.
                if (account != null)
                {
                    // Each protocol configuration points back to the compound one through its UID.
                    account.BindingConfigurationUID = compoundAccount.ConfigurationUID;
                    compoundAccount.AccountConfigurations.Add(account);
                }
            }
            return compoundAccount;
        }

        public IEnumerable<Importer> GetImporters(AccountType importData)
        {
            // The flag must be requested, supported and be the one tested; an IMAP-only tree
            // reports no supported data, so it yields no importers.
            if ((importData & SupportedData & AccountType.Mail) != 0)
            {
                // The mail folder is named after the first IMAP or POP sub-account, or the top
                // record's Id when none exists. It is mailRoot combined with that Id, and no mail
                // importer is yielded when either part is empty.
                MailAppAccountData accountData = AccountData.SubaccountsData.FirstOrDefault(a => a.AccountType == MailAppAccountType.IMAP || a.AccountType == MailAppAccountType.POP);
                string accountId = accountData != null ? accountData.Id : AccountData.Id;
                string mailRoot = MailAppImporter.GetMailRootFolder();
                if (!string.IsNullOrEmpty(accountId) && !string.IsNullOrEmpty(mailRoot))
                {
                    yield return new MailObleVexImporter(Path.Combine(mailRoot, accountId));
                }
            }
            if ((importData & SupportedData & AccountType.Calendar) != 0)
            {
                yield return new CalendarImporter();
            }

            if ((importData & SupportedData & AccountType.Contact) != 0)
            {
                yield return new ContactImporter();
            }
        }

        private static IBindableAccountConfiguration CreateAccountFromAccountData(MailAppAccountData accountData, MailAppAccountData parent)
        {
            IBindableAccountConfiguration account = null;
            // Local, Unknown and any other uncovered types leave account null.
            switch (accountData.AccountType)
            {
                case MailAppAccountType.IMAP:
                    {
                        // Only the IMAP and SMTP builders receive the parent for fallback values.
                        account = CreateImapAccount(accountData, parent);
                        break;
                    }
                case MailAppAccountType.POP:
                    {
                        account = CreatePop3Account(accountData);
                        break;
                    }
                case MailAppAccountType.SMTP:
                    {
                        account = CreateSmtpAccount(accountData, parent);
                        break;
                    }
                case MailAppAccountType.Hotmail:
                    {
                        account = CreateAirSyncAccount(accountData);
                        break;
                    }
                case MailAppAccountType.Exchange:
                    {
                        account = CreateExchangeAccount(accountData);
                        break;
                    }

                case MailAppAccountType.CalDAV:
                case MailAppAccountType.CardDAV:
                    {
                        account = CreateCalDAVAccount(accountData);
                        break;
                    }
            }
            return account;
        }

        private static IBindableAccountConfiguration CreatePop3Account(MailAppAccountData accountData)
        {
            var tls = TlsType.NoTls;
            int port = 110;
            // A null UseSSL counts as false here, and POP never looks at a parent record.
            if (accountData.UseSSL == true)
            {
                tls = TlsType.UseTlsAlways;
            }
            // Any explicit port other than 110 switches to special-port TLS, even without SSL.
            // Port 995 with UseSSL false gives UseTlsOnSpecialPort on 995, while port 110 with
            // UseSSL true stays UseTlsAlways on 110.
            if (accountData.Port != null)
            {
                if (accountData.Port != 110)
                {
                    tls = TlsType.UseTlsOnSpecialPort;
                    port = accountData.Port.Value;
                }
            }
            return new Pop3AccountConfiguration(accountData.AccountName, new CredentialsConfiguration(SecretType.None, accountData.UserName, Sensitive.None, false), true, 0, accountData.ServerName ?? string.Empty, port, tls,
                accountData.CredentialsModel, true, 7, true, new NotificationSettingCollection());
        }

        private static IBindableAccountConfiguration CreateImapAccount(MailAppAccountData accountData, MailAppAccountData parent)
        {
            var tls = TlsType.NoTls;
            ushort port;
            // The sub-account's value wins, then the parent's, then false.
            if (accountData.UseSSL ?? parent.UseSSL ?? false)
            {
                tls = TlsType.UseTlsAlways;
            }
            // With the sub-account port null and the parent port 993, the port is 993 and TLS
            // becomes UseTlsOnSpecialPort whatever UseSSL said; only 143 keeps the SSL-based
            // choice.
            port = accountData.Port ?? parent.Port ?? (ushort)143;
            if (port != 143)
            {
                tls = TlsType.UseTlsOnSpecialPort;
            }
            return new ImapAccountConfiguration(accountData.AccountName ?? parent.AccountName, new CredentialsConfiguration(SecretType.None, accountData.UserName ?? parent.UserName, Sensitive.None, false), true, 0, accountData.ServerName ?? parent.ServerName ?? string.Empty, port, tls,
                accountData.CredentialsModel, new NotificationSettingCollection());
        }

        private static IBindableAccountConfiguration CreateCalDAVAccount(MailAppAccountData accountData)
        {
            // CalDAV and CardDAV records share this builder, with no parent fallback.
            return new CalDavAccountConfiguration(accountData.AccountName, new CredentialsConfiguration(SecretType.None, accountData.UserName, Sensitive.None, false), true, accountData.ServerName ?? string.Empty, accountData.CredentialsModel, new NotificationSettingCollection(), 0);
        }

        private static IBindableAccountConfiguration CreateAirSyncAccount(MailAppAccountData accountData)
        {
            // Any other server address returns null, so the record adds no configuration.
            if (accountData.ServerName != "https://mail.services.live.com/DeltaSync_v2.0.0/sync.aspx")
            {
                return null;
            }
            // The host is fixed and the credentials model is forced to OAuth, whatever the record
            // holds.
            return new AirSyncAccountConfiguration(accountData.AccountName, new CredentialsConfiguration(SecretType.None, accountData.UserName, Sensitive.None, false), true, "m.hotmail.com", 0)
            {
                AccountCredentialsModel = CredentialsModelTypes.OAuth
            };
        }

        private static IBindableAccountConfiguration CreateExchangeAccount(MailAppAccountData accountData)
        {
            string userName = accountData.UserName;
            return new ExchangeAccountConfiguration(accountData.AccountName, new CredentialsConfiguration(SecretType.None, userName, Sensitive.None, false), true, accountData.ServerName ?? string.Empty, 0, true);
        }

        private static IBindableAccountConfiguration CreateSmtpAccount(MailAppAccountData accountData, MailAppAccountData parent)
        {
            string userName = string.Empty;
            CredentialsModelTypes auth;
            // Anonymous access leaves the user name empty and ignores the record's credentials
            // model.
            if (accountData.AllowAnonymous ?? parent.AllowAnonymous ?? false)
            {
                auth = CredentialsModelTypes.Anonymous;
            }
            else
            {
                auth = accountData.CredentialsModel;
                userName = accountData.UserName ?? parent.UserName;
            }

            TlsType tls = TlsType.NoTls;
            if (accountData.UseSSL ?? parent.UseSSL ?? false)
            {
                tls = TlsType.UseTlsAlways;
            }

            // Default 25; any other port, for example 587, forces special-port TLS.
            int port = accountData.Port ?? parent.Port ?? 25;
            if (port != 25)
            {
                tls = TlsType.UseTlsOnSpecialPort;
            }
            // The password comes only from the sub-account and is marked as stored only when
            // non-empty. The server falls back from the outgoing server of the sub-account, then
            // of the parent, to their general server names, then to empty.
            return new SmtpAccountConfiguration(accountData.AccountName ?? parent.AccountName, new CredentialsConfiguration(SecretType.Password, userName, Sensitive.From(accountData.Password), !string.IsNullOrEmpty(accountData.Password)), true, 0, accountData.OutgoingServer ?? parent.OutgoingServer ?? accountData.ServerName ?? parent.ServerName ?? string.Empty, port, tls, auth);
        }

        public static AccountType GetSupportedData(MailAppAccountData accountData)
        {
            // Only Local (all three kinds) and POP (mail) contribute flags themselves; every other
            // type adds only what its sub-accounts report.
            AccountType supportedData = 0;
            if (accountData.AccountType == MailAppAccountType.Local)
            {
                supportedData = AccountType.Mail | AccountType.Calendar | AccountType.Contact;
            }
            if (accountData.AccountType == MailAppAccountType.POP)
            {
                supportedData = AccountType.Mail;
            }
            foreach (var account in accountData.SubaccountsData)
            {
                // An Unknown top record with one POP sub-account yields Mail.
                supportedData |= GetSupportedData(account);
            }
            return supportedData;
        }
    }
}
