using System.Collections.Generic;
using RenriVel.Mail;

namespace RenriVel.UI.MailDetail;

/// <summary>
/// Base for a message shown in the message view (a mail or a group of chat messages); subclasses
/// supply the mail and its display type, and two infos are equal only when both concrete types
/// match and their mails are equal.
/// </summary>
public abstract class CommonMessageDisplayInfo
{
    public abstract IMail Mail { get; protected set; }

    public abstract MessageDisplayInfoType MessageDisplayInfoType { get; }

    public string DetectedLanguage { get; set; } = string.Empty;

    public string TranslationTargetLanguage { get; set; } = string.Empty;

    public bool IsTranslated { get; set; }

    public bool IsLoaded { get; set; }

    public bool CloudAttachmentsLoaded { get; set; }

    public virtual IMailEnvelope MailEnvelope => Mail.Envelope;

    public virtual MailView View { get; protected set; }

    public virtual bool IsUnread => false;

    public virtual bool IsRecent => false;

    public virtual void MarkAsRead()
    {
    }

    public virtual void RemoveRecentFlag()
    {
    }

    public override bool Equals(object obj)
    {
        if (obj == null) { return false; }
        if (this == obj) { return true; }
        if (GetType() != obj.GetType()) { return false; }

        return Mail.Equals(((CommonMessageDisplayInfo)obj).Mail);
    }

    public override int GetHashCode()
    {
        return 1110429310 + EqualityComparer<IMail>.Default.GetHashCode(Mail);
    }
}
