/*
 * Turns one imported AirSync account into current account configurations. Update is an iterator.
 * For one specific server host it first yields an IMAP and an SMTP configuration built from the
 * same name, credentials, enabled flag and priority. In every case it then yields an AirSync
 * configuration with the policy key, credentials model, contacts and calendar paths and
 * notification settings. Each yielded object gets its binding GUID by parsing
 * bindingConfigurationUID as an unsigned number and looking it up in the account id map.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Smtp;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts;

[System.Serializable]
internal class AirSyncAccountConfiguration : AccountConfiguration
{
    protected string bindingConfigurationUID;
    protected CredentialsModelTypes accountCredentialsModel;
    protected string server;
    protected string inboxPath;
    protected string sentPath;
    protected string draftsPath;
    protected string trashPath;
    protected string spamPath;
    protected string contactsPath;
    protected string calendarPath;
    protected string policyKey;
    protected NotificationSettingCollection notificationSettings;

    /// <summary>
    /// Strings start empty and notification settings start as an empty collection, so a freshly
    /// built object never returns null from these getters.
    /// </summary>
    protected AirSyncAccountConfiguration() : base()
    {
        this.bindingConfigurationUID = string.Empty;
        this.server = string.Empty;
        this.inboxPath = string.Empty;
        this.sentPath = string.Empty;
        this.draftsPath = string.Empty;
        this.trashPath = string.Empty;
        this.spamPath = string.Empty;
        this.contactsPath = string.Empty;
        this.calendarPath = string.Empty;
        this.policyKey = string.Empty;
        this.notificationSettings = new NotificationSettingCollection();
    }

    public string Server => this.server;

    public override string BindingConfigurationUID => this.bindingConfigurationUID;

    public CredentialsModelTypes AccountCredentialsModel => this.accountCredentialsModel;

    public string InboxPath => this.inboxPath;

    public string SentPath => this.sentPath;

    public string DraftsPath => this.draftsPath;

    public string TrashPath => this.trashPath;

    public string SpamPath => this.spamPath;

    public string ContactsPath => this.contactsPath;

    public string CalendarPath => this.calendarPath;

    public string PolicyKey => this.policyKey;

    public NotificationSettingCollection NotificationSettings => this.notificationSettings;

    /// <summary>
    /// Nothing runs until the result is enumerated. If bindingConfigurationUID is not a plain
    /// unsigned number, ulong.Parse throws at that point rather than when Update is called.
    /// </summary>
    public override IEnumerable<IAccountConfiguration> Update(IdToGuidMaps idMaps)
    {
        // Exact, case-sensitive string comparison; only this host produces the extra IMAP and SMTP
        // entries.
        if (Server == "m.hotmail.com")
        {
            // IMAP on port 993 with TLS on the dedicated port, the account-default credentials
            // model and the imported notification settings.
            yield return new ImapAccountConfiguration(
                AccountName,
                new CredentialsConfiguration(
                    SecretType.Password,
                    Username,
                    Sensitive.From(Password),
                    PasswordIsSet),
                Enabled,
                Priority,
                "imap-mail.outlook.com",
                993,
                TlsType.UseTlsOnSpecialPort,
                CredentialsModelTypes.UseAccountDefaults,
                NotificationSettings)
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID))
            };

            // SMTP on port 25 with TlsType.UseTlsAlways; no notification settings are passed to
            // this configuration.
            yield return new SmtpAccountConfiguration(
                AccountName,
                new CredentialsConfiguration(
                    SecretType.Password,
                    Username,
                    Sensitive.From(Password),
                    PasswordIsSet),
                Enabled,
                Priority,
                "smtp-mail.outlook.com",
                25,
                TlsType.UseTlsAlways,
                CredentialsModelTypes.UseAccountDefaults)
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID))
            };
        }

        // Yielded for every server, so the sequence has three entries for the host above and one
        // entry for any other host.
        yield return UpdateNotificationSettings(new RenriVel.Protocols.AirSync.AirSyncAccountConfiguration(
                AccountName,
                new CredentialsConfiguration(
                    SecretType.Password,
                    Username,
                    Sensitive.From(Password),
                    PasswordIsSet),
                Enabled,
                Server,
                Priority)
        {
            // The stored paths have no leading slash, so one is added; for example "Contacts"
            // becomes "/Contacts" and an empty path becomes "/".
            BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID)),
            AccountCredentialsModel = accountCredentialsModel,
            PolicyKey = policyKey,
            ContactsPath = "/" + ContactsPath,
            CalendarPath = "/" + CalendarPath
        }, NotificationSettings);
    }
}
