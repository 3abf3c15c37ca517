/*
 * Turns the Protocol entries of an Outlook-style autodiscover XML response into one mail account
 * configuration with bound sub-accounts. TryCreateAccount walks the entries once, deriving a login
 * name and TLS mode for each and building a configuration by Type. For IMAP, POP3, SMTP, EXCH and
 * EXPR, a later entry overwrites an earlier one; DAV-style and GDATA entries are collected, and
 * XMPP, AirSync and licence entries are appended at once. It then puts the primary accounts in
 * front: Exchange if an EWS URL was found, otherwise IMAP or POP3, then SMTP and the collected DAV
 * entries. Finally it wraps everything in a MailAccountConfiguration, binds each sub-account to it
 * and shares credentials when usernames agree.
 */
using RenriVel.Accounts.Mail;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover;

/// <summary>
/// Represents a provider that builds upon the outlook autodiscovery mechanism.
/// Since this class's logic may differ between providers, this has been created to
/// reuse the functionality.
/// </summary>
public abstract class XmlProvider : Provider
{
    /// <summary>
    /// Used as the XmlRoot namespace of ProtocolXml, so entries are read from Protocol elements in
    /// this namespace.
    /// </summary>
    public const string OutlookResponseNamespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

    protected static AutoDiscoverResult TryCreateAccount(
        string? displayName,
        ProtocolXml[] protocols,
        MailAddress email,
        RenriVel.AuthenticationSource authenticationSource,
        bool isInternal)
    {
        // Result order: service accounts are appended during the loop, then the primary accounts
        // are inserted at the front after it.
        List<IBindableAccountConfiguration> accountConfigurations = new List<IBindableAccountConfiguration>();

        // Last-seen configuration per type, held aside so they can be ordered after the loop.
        IBindableAccountConfiguration? imap = null, pop3 = null, exchange = null, oab = null, exprExchange = null,
            exprOab = null, smtp = null;

        var dav = new List<IBindableAccountConfiguration>();

        //prefer EXCH over EXPR (EXPR exists in the remote domains as well)

        var emailHasSmtpAuth = false; // use pop auth for smtp

        // protocol parser
        foreach (ProtocolXml protocol in protocols)
        {
            IBindableAccountConfiguration? serviceAccount = null;

            string loginName = protocol.LoginName ?? (!string.IsNullOrEmpty(protocol.DomainRequired) &&
                protocol.DomainRequired.Equals("on", StringComparison.InvariantCultureIgnoreCase)
                    ? email.Address
                    : email.User);

            // Encryption takes precedence over SSL. An unrecognised Encryption value leaves Auto,
            // and SSL set to anything other than on also gives Auto.
            TlsType security = TlsType.Auto;

             if (!string.IsNullOrEmpty(protocol.Encryption))
            {
                switch (protocol.Encryption.ToLower())
                {
                    case "none":
                        security = TlsType.None;
                        break;
                    case "ssl":
                        security = TlsType.SslTls;
                        break;
                    case "tls":
                        security = TlsType.Tls;
                        break;
                    case "auto":
                        security = TlsType.Auto;
                        break;
                }
            }
            else if (!string.IsNullOrEmpty(protocol.SSL))
            {
                if (protocol.SSL.Equals("on", StringComparison.InvariantCultureIgnoreCase))
                {
                    security = TlsType.SslTls;
                }
                else
                {
                    security = TlsType.Auto;
                }
            }

            switch (protocol.Type)
            {
                case "IMAP":
                    ImapAccountConfiguration imapConfig = new ImapAccountConfiguration(email.Address, loginName, string.Empty, false, true, 0, protocol.Server, protocol.Port, security, CredentialsModelTypes.UseOwnCredentials, new NotificationSettingCollection());

                    // x-iceserver - https://docs.icewarp.com/icewarp-cloud-mobile-api/autodiscovery
                    if (protocols.Any(p => p.Type != null? p.Type.StartsWith("X-ICEWARP", StringComparison.OrdinalIgnoreCase) : false))
                    {
                        imapConfig.ProviderName = "IceWarp";
                    }

                    imap = imapConfig;

                    break;
                case "POP3":
                    pop3 = new Pop3AccountConfiguration(email.Address, loginName, string.Empty, false, true, 0, protocol.Server, protocol.Port, security, CredentialsModelTypes.UseOwnCredentials, true, 7, true, new NotificationSettingCollection());

                    break;
                case "SMTP":
                    // Only the exact lowercase string on enables copying the incoming username to
                    // SMTP later, and each SMTP entry overwrites the flag.
                    emailHasSmtpAuth = protocol.UsePOPAuth == "on";

                    var smtpAuthRequired = true;
                    // Authentication is assumed unless AuthRequired is off, in which case SMTP
                    // reuses the receiving server's credentials.
                    if (!string.IsNullOrEmpty(protocol.AuthRequired) &&
                        protocol.AuthRequired.Equals("off", StringComparison.InvariantCultureIgnoreCase))
                    {
                        smtpAuthRequired = false;
                    }

                    smtp = new SmtpAccountConfiguration(
                        email.Address,
                        loginName,
                        string.Empty,
                        false,
                        true,
                        0,
                        protocol.Server,
                        protocol.Port,
                        security,
                        smtpAuthRequired ? CredentialsModelTypes.UseOwnCredentials : CredentialsModelTypes.UseCredentialsFromReceiver);
                    break;
                case "DAV":
                case "WebDAV":
                case "CalDAV":
                case "CardDAV":
                    string serverUrl = protocol.Server.Replace("{email}", email.Address); // kerio string pattern modification
                    var calDavConfig = new CalDavAccountConfiguration(email.Address, loginName, string.Empty, false, true, serverUrl, CredentialsModelTypes.UseOwnCredentials, new NotificationSettingCollection());

                    calDavConfig.UseSrvBootstrap = true;
                    // CalDAV and CardDAV clear the other feature's bit from the mask, while DAV
                    // and WebDAV keep both.
                    if (protocol.Type == "CalDAV")
                    {
                        calDavConfig.DavOptionsMask &= ~DavOptions.CardDav;
                    }
                    else if (protocol.Type == "CardDAV")
                    {
                        calDavConfig.DavOptionsMask &= ~DavOptions.CalendarAccess;
                    }

                    dav.Add(calDavConfig);
                    break;
                case "XMPP":
                    string serverPassword, serverName;
                    int atsign = loginName?.IndexOf('@') ?? -1;
                    if (atsign != -1)
                    {
                        serverPassword = string.IsNullOrEmpty(protocol.DomainRequired) ?
                            loginName.Substring(0, atsign) : loginName;

                        serverName = loginName.Substring(atsign + 1);
                    }
                    else
                    {
                        serverPassword = loginName;
                        serverName = protocol.LoginName == null ? email.Host : protocol.Server;
                    }

                    // The boolean argument is true only for SslTls; Tls and Auto both pass false.
                    serviceAccount = new JabberAccountConfiguration(email.Address, serverPassword, string.Empty, false, true, protocol.Server, protocol.Port, serverName, security == TlsType.SslTls, OnlineStatus.Online, CredentialsModelTypes.UseOwnCredentials, new NotificationSettingCollection());
                    break;
                case "AirSync":
                case "DeltaSync":
                    serviceAccount = new AirSyncAccountConfiguration(email.Address, loginName, string.Empty, false, true, protocol.Server);

                    break;
                case "EXCH":
                    // EXCH and EXPR store their EWS and OAB configurations separately, with the
                    // full address as username, and only when the URL is present.
                    if (protocol.EwsUrl != null)
                    {
                        exchange = new ExchangeAccountConfiguration(email.Address, email.Address, string.Empty, false, true, protocol.EwsUrl);
                    }

                    if (protocol.OABUrl != null)
                    {
                        oab = new OabAccountConfiguration(email.Address, email.Address, string.Empty, false, true, protocol.OABUrl);
                    }

                    break;
                case "EXPR":
                    if (protocol.EwsUrl != null)
                    {
                        exprExchange = new ExchangeAccountConfiguration(email.Address, email.Address, string.Empty, false, true, protocol.EwsUrl);
                    }

                    if (protocol.OABUrl != null)
                    {
                        exprOab = new OabAccountConfiguration(email.Address, email.Address, string.Empty, false, true, protocol.OABUrl);
                    }

                    break;
                case "GDATA":
                    // GDATA yields three configurations that follow the DAV entries: they are
                    // added only when no Exchange account is chosen.
                    dav.Add(new GdataContactsAccountConfiguration(email.Address, loginName, true));
                    dav.Add(new GdataCalendarAccountConfiguration(email.Address, loginName, true));
                    dav.Add(new GdataSettingsAccountConfiguration(email.Address, loginName, true));
                    break;
                case "X-ICEWARP-LICENSE":
                    {
                        // extension to the autodiscovery protocol: license info parsing

                        serviceAccount = new RenriVel.Licensing.LicensingAccountConfiguration(email.Address, protocol.Server, loginName, string.Empty, true, true);
                    }

                    break;
            }

            // Appended in protocol order, so these end up after the primary accounts inserted
            // below.
            if (serviceAccount != null)
            {
                accountConfigurations.Add(serviceAccount);
            }
        }
        // final validation & insert

        if (exprExchange != null || exchange != null)
        {
            // EXCH is chosen when the request is internal and EXCH exists, or when no EXPR exists;
            // the outer test then guarantees exchange is non-null. An external request with both
            // gives EXPR, and an internal one with only EXPR also gives EXPR.
            if ((isInternal && exchange != null) || exprExchange == null)
            {
                accountConfigurations.Insert(0, exchange!);

                // An OAB is inserted only with its own kind, so the EXCH OAB is dropped when EXPR
                // is chosen, and the reverse.
                if (oab != null)
                {
                    accountConfigurations.Insert(1, oab);
                }
            }
            else
            {
                accountConfigurations.Insert(0, exprExchange);

                if (exprOab != null)
                {
                    accountConfigurations.Insert(1, exprOab);
                }
            }

            // With Exchange selected, SMTP and the collected DAV and GDATA configurations are left
            // out.
            smtp = null;
        }
        else
        {
            // IMAP is preferred over POP3, and at most one incoming account is inserted.
            if (imap != null)
            {
                accountConfigurations.Insert(0, imap);
            }
            else if (pop3 != null)
            {
                accountConfigurations.Insert(0, pop3);
            }

            if (smtp != null)
            {
                // Index 0 when there is no incoming account, otherwise directly after it.
                accountConfigurations.Insert(imap == null && pop3 == null ? 0 : 1, smtp);
                if (emailHasSmtpAuth)
                {
                    if (imap != null)
                    {
                        smtp.Username = imap.Username;
                    }
                    else if (pop3 != null)
                    {
                        smtp.Username = pop3.Username;
                    }
                }
            }

            foreach (IBindableAccountConfiguration dv in dav)
            {
                accountConfigurations.Add(dv);
            }
        }

        if (accountConfigurations.Count > 0)
        {
            // After the insertions above, the first entry is the primary account, and its username
            // is the reference for credential sharing.
            string? firstUsername = accountConfigurations[0].Username;
            bool sameUsername = true;
            // For Windows login, EWS configurations get the address as MailboxId and usernames are
            // not compared, so sharing always applies.
            if (authenticationSource == RenriVel.AuthenticationSource.WindowsLogin)
            {
                if (exchange != null)
                {
                    ((ExchangeAccountConfiguration)exchange).MailboxId = email.Address;
                }

                if (exprExchange != null)
                {
                    ((ExchangeAccountConfiguration)exprExchange).MailboxId = email.Address;
                }
            }
            else
            {
                foreach (IBindableAccountConfiguration account in accountConfigurations) // verify that all use the same username
                {
                    if (account.Username != firstUsername)
                    {
                        sameUsername = false;
                        break;
                    }
                }
            }

            // The display name falls back to the address's Name when the response supplied none.
            var mail = new MailAccountConfiguration(email.Address, displayName ?? email.Name, email.Address, authenticationSource, email.Address, string.Empty, false, true, true);
            foreach (IBindableAccountConfiguration account in accountConfigurations)
            {
                mail.AccountConfigurations.Add(account);
            }

            // Binding uses the mail account's ConfigurationUID, and every sub-account, including
            // service ones, points back to it.
            accountConfigurations.ForEach(a => a.BindingConfigurationUID = mail.ConfigurationUID);

            // Sub-accounts switch to the mail account's credentials, except an SMTP account set to
            // reuse the receiver's, and the mail account takes the shared username. When usernames
            // differ, each keeps its own credentials and the mail account's username is not
            // changed here.
            if (sameUsername)
            {
                foreach (IBindableAccountConfiguration account in accountConfigurations)
                {
                    if (authenticationSource == RenriVel.AuthenticationSource.WindowsLogin || account.Username == firstUsername)
                    {
                        if (account.AccountCredentialsModel != CredentialsModelTypes.UseCredentialsFromReceiver)
                        {
                            account.AccountCredentialsModel = CredentialsModelTypes.UseMailAccountCredentials;
                        }
                    }
                }

                mail.Username = firstUsername;
            }

            return AutoDiscoverResult.CreateSuccess(mail);
        }

        // Reached when no entry produced a usable configuration, such as unknown types or EXCH and
        // EXPR entries without an EWS URL.
        return AutoDiscoverResult.NotSupported;
    }

    [XmlRoot(
        ElementName = "Protocol",
        Namespace = OutlookResponseNamespace)] // Output namespace, because Outlook's http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006 misses <User> element...
    public class ProtocolXml
    {
        public string? Type;
        public string? Server;
        public string? ServerDN;
        public string? ServerVersion;
        public string? MdbDN;
        public string? ASUrl;
        public string? OOFUrl;
        public string? OABUrl;
        public string? UMUrl;
        public string? EwsUrl;
        public int Port;
        public int DirectoryPort;
        public int ReferralPort;
        public string? FBPublish;
        public string? SSL;
        public string? Encryption;
        public string? TTL;
        public string? AuthRequired;
        public string? AuthPackage;
        public string? CertPrincipalName;
        public string? LoginName;
        public string? DomainRequired;
        public string? DomainName;
        public string? UsePOPAuth;
        /// <summary>
        /// Receives child elements that match no field, kept as XML nodes.
        /// </summary>
        [XmlAnyElement]
        public object[]? OtherXml;
    }
}
