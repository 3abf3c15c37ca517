/*
 * Holds the settings of an account that other account configurations bind to: its own mail
 * address, aliases, automatic Bcc list, default folder paths and how it authenticates. It is built
 * either from arguments or from a decoded NRBF ClassRecord, which is read member by member using
 * each field's name. Alias and Bcc arrays that were never set come back from the properties as
 * empty arrays. The list of bound configurations is not serialized and is created empty on first
 * access.
 */
using System.Formats.Nrbf;
using RenriVel.Accounts;
using RenriVel.Collections;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public class BindingAccountConfiguration : AccountConfiguration
{
    private MailAddress emailAddress;
    private MailAddress[] aliases;
    private bool useAliasesFromSubaccounts;
    private MailAddress[] autoBcc;
    private string? defaultScheduleFolderPath;
    private string? defaultTaskFolderPath;
    private string? defaultContactFolderPath;

    private AuthenticationSource authentication;
    private string? oauthRefreshToken;

    /// <summary>
    /// Marked NonSerialized, so a rebuilt object starts with null here and the
    /// AccountConfigurations getter creates a fresh empty list.
    /// </summary>
    [NonSerialized]
    private IBindableList<IAccountConfiguration> boundAccountConfigurations;

    public BindingAccountConfiguration(string accountName, string personName, string address, AuthenticationSource authentication, string? username, string? password, bool passwordIsSet, bool enabled, int priority) : base(accountName, username, password, passwordIsSet, enabled, priority)
    {
        this.emailAddress = new MailAddress(personName, address);
        this.authentication = authentication;
        // New accounts take aliases from subaccounts by default, the same value the record
        // constructor passes as the fallback for this member.
        this.useAliasesFromSubaccounts = true;
    }

    internal BindingAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        var emailAddress = record.GetMailAddress(nameof(this.emailAddress));
        this.emailAddress = emailAddress;
        this.aliases = record.GetMailAddressArray(nameof(aliases));
        this.useAliasesFromSubaccounts = record.GetBoolValue(nameof(useAliasesFromSubaccounts), true);
        this.autoBcc = record.GetMailAddressArray(nameof(autoBcc));
        this.defaultScheduleFolderPath = record.HasMember(nameof(defaultScheduleFolderPath)) ? record.GetString(nameof(defaultScheduleFolderPath)) : null;
        this.defaultTaskFolderPath = record.HasMember(nameof(defaultTaskFolderPath)) ? record.GetString(nameof(defaultTaskFolderPath)) : null;
        this.defaultContactFolderPath = record.HasMember(nameof(defaultContactFolderPath)) ? record.GetString(nameof(defaultContactFolderPath)) : null;
        // Records without an authentication member fall back to Stored.
        this.authentication = record.GetEnum<AuthenticationSource>(nameof(authentication), AuthenticationSource.Stored);
        // The refresh token is read through GetSecret with the deserialization context, not with
        // GetString like the folder paths.
        this.oauthRefreshToken = record.GetSecret(nameof(oauthRefreshToken), context);
    }

    public MailAddress EmailAddress => emailAddress;

    /// <summary>
    /// The public constructor never sets aliases, so the field stays null unless a record supplies
    /// it; the getter hands out an empty array instead.
    /// </summary>
    public MailAddress[] Aliases => aliases ?? [];

    public bool UseAliasesFromSubaccounts => useAliasesFromSubaccounts;

    public MailAddress[] AutoBcc => autoBcc ?? [];

    public string? DefaultSchedulingFolderPath => defaultScheduleFolderPath;

    public string? DefaultTaskFolderPath => defaultTaskFolderPath;

    public string? DefaultContactFolderPath => defaultContactFolderPath;

    public IBindableList<IAccountConfiguration> AccountConfigurations => boundAccountConfigurations ??= new BindableList<IAccountConfiguration>();

    public AuthenticationSource Authentication => authentication;

    public string? OAuthRefreshToken => oauthRefreshToken;
}
