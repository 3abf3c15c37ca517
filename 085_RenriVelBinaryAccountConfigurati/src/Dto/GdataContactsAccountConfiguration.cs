/*
 * Contacts-kind Gdata configuration that adds only a default contacts id, either passed in or read
 * from a decoded NRBF ClassRecord.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class GdataContactsAccountConfiguration : GdataAccountConfiguration
{
    private string? defaultContactsId;

    public GdataContactsAccountConfiguration(string accountName, string userName, bool enabled, int priority, string? defaultContactsId) : base(accountName, userName, enabled, priority)
    {
        this.defaultContactsId = defaultContactsId;
    }

    internal GdataContactsAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        this.defaultContactsId = record.HasMember(nameof(defaultContactsId)) ? record.GetString(nameof(defaultContactsId)) : null;
        // Read here rather than in the base, as in the other Gdata kinds; a missing member means
        // null.
        this.BindingConfigurationUID = record.HasMember(nameof(bindingConfigurationUID)) ? record.GetString(nameof(bindingConfigurationUID)) : null;
    }

    public string? DefaultContactsId => defaultContactsId;
}
