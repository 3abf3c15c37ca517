/*
 * Base for items shown by the message detail view. Subclasses supply the mail and its kind, while
 * this class keeps per-display state such as translation, load and cloud-attachment flags. Unread
 * and recent default to false, with no-op marking methods, and equality follows the wrapped mail.
 */
using System.Text.Json.Serialization;
using RenriVel.Mail;
using RenriVel.UI.MailDetail;

namespace RenriVel.UI.Controls.ControlMessageDetail;

public abstract class MessageDisplayInfo : IMailInfo
{
    #region Public Properties

    public abstract IMail Mail { get; }

    public abstract MessageDisplayInfoType MessageDisplayInfoType { get; }

    public string DetectedLanguage
    {
        get => detectedLanguage;
        set => detectedLanguage = value;
    }

    public string TranslationTargetLanguage { get; set; } = string.Empty;
    public bool IsTranslated { get; set; } = false;

    public bool IsLoaded
    {
        get => isLoaded;
        set => isLoaded = value;
    }
    public bool CloudAttachmentsLoaded { get; set; } = false;

    /// <summary>
    /// Virtual so a subclass can supply an envelope another way; the default reads Mail on each
    /// call.
    /// </summary>
    public virtual IMailEnvelope MailEnvelope => Mail.Envelope;

    public ControlMessageDetail Owner { get; protected set; } = null;

    public virtual MailView View { get; protected set; }

    public virtual bool IsUnread => false;

    public virtual bool IsRecent => false;

    #endregion
    
    #region Methods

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
        // The runtime type must match exactly, so two different subclasses wrapping the same mail
        // are unequal.
        if (GetType() != obj.GetType()) { return false; }

        MessageDisplayInfo other = (MessageDisplayInfo)obj;
        return Mail.Equals(other.Mail);
    }

    public override int GetHashCode()
    {
        // Equal items share a Mail and therefore a hash. EqualityComparer.Default returns 0 for a
        // null Mail.
        return 1110429310 + EqualityComparer<IMail>.Default.GetHashCode(Mail);
    }

    #endregion

    #region Protected Fields

    protected bool isLoaded = false;
    protected string detectedLanguage = string.Empty;

    #endregion
}
