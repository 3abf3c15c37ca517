/*
 * Holds two Gmail flags about hiding the Important tag, set directly or read from a decoded NRBF
 * ClassRecord.
 */
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public class GmailSpecialTagsConfiguration
{
    private bool hideTagImportantManualMode;
    private bool hideTagImportant;

    public bool HideTagImportantManualMode => hideTagImportantManualMode;

    public bool HideTagImportant => hideTagImportant;

    public GmailSpecialTagsConfiguration(bool hideTagImportantManualMode, bool hideTagImportant)
    {
        this.hideTagImportantManualMode = hideTagImportantManualMode;
        this.hideTagImportant = hideTagImportant;
    }

    /// <summary>
    /// Chains to the public constructor; a flag missing from the record reads as false because
    /// HasMember short-circuits before GetBoolean.
    /// </summary>
    internal GmailSpecialTagsConfiguration(ClassRecord record) : this(record.HasMember(nameof(hideTagImportantManualMode)) && record.GetBoolean(nameof(hideTagImportantManualMode)), record.HasMember(nameof(hideTagImportant)) && record.GetBoolean(nameof(hideTagImportant)))
    {
    }
}
