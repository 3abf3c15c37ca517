/*
 * Calendar-kind Gdata configuration that adds a default calendar id, a default tasks id and a flag
 * that turns off HTML support for events. It is built either from arguments or from a decoded NRBF
 * ClassRecord.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class GdataCalendarAccountConfiguration : GdataAccountConfiguration
{
    private string? defaultCalendarId;
    private string? defaultTasksId;
    private bool disableHTMLSupportForEvents;

    public GdataCalendarAccountConfiguration(string accountName, string userName, bool enabled, int priority, string? defaultCalendarId, string? defaultTasksId, bool disableHTMLSupportForEvents) : base(accountName, userName, enabled, priority)
    {
        this.defaultCalendarId = defaultCalendarId;
        this.defaultTasksId = defaultTasksId;
        this.disableHTMLSupportForEvents = disableHTMLSupportForEvents;
    }

    /// <summary>
    /// Missing ids read as null and a missing HTML flag reads as false. The binding UID is read
    /// here because the base record constructor leaves it unset.
    /// </summary>
    internal GdataCalendarAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        this.defaultCalendarId = record.HasMember(nameof(defaultCalendarId)) ? record.GetString(nameof(defaultCalendarId)) : null;
        this.defaultTasksId = record.HasMember(nameof(defaultTasksId)) ? record.GetString(nameof(defaultTasksId)) : null;
        this.disableHTMLSupportForEvents = record.HasMember(nameof(disableHTMLSupportForEvents)) && record.GetBoolean(nameof(disableHTMLSupportForEvents));
        this.BindingConfigurationUID = record.HasMember(nameof(bindingConfigurationUID)) ? record.GetString(nameof(bindingConfigurationUID)) : null;
    }

    public string? DefaultCalendarId => defaultCalendarId;

    public string? DefaultTasksId => defaultTasksId;

    public bool DisableHTMLSupportForEvents => disableHTMLSupportForEvents;
}
