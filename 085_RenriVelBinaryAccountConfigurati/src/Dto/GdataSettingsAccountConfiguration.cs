/*
 * Settings-kind Gdata configuration that carries the account's mail aliases.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class GdataSettingsAccountConfiguration : GdataAccountConfiguration
{
    private MailAddress[]? aliases;

    public GdataSettingsAccountConfiguration(string accountName, string userName, bool enabled, int priority, MailAddress[]? aliases) : base(accountName, userName, enabled, priority)
    {
        this.aliases = aliases;
    }

    internal GdataSettingsAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        // A null array from the record becomes empty here; the public constructor may store null,
        // which the Aliases getter also maps to an empty array.
        this.aliases = record.GetMailAddressArray(nameof(aliases)) ?? [];

        this.BindingConfigurationUID = record.HasMember(nameof(bindingConfigurationUID)) ? record.GetString(nameof(bindingConfigurationUID)) : null;
    }

    public MailAddress[] Aliases => aliases ?? [];
}
