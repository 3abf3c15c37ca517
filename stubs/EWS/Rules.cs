// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// the server-side inbox rule model (Rule with its conditions, actions and exceptions). Plain data holders.
using System;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum FlaggedForAction { Any, Call, DoNotForward, FollowUp, FYI, Forward, NoResponseNecessary, Read, Reply, ReplyToAll, Review }

    /// <summary>
    /// This is a plain holder that raises no change notifications, unlike the real Rule, a complex
    /// property whose setters signal each change.
    /// </summary>
    public sealed class Rule
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public int Priority { get; set; } = 1;
        public bool IsEnabled { get; set; } = true;
        public bool IsNotSupported { get; internal set; }
        public bool IsInError { get; set; }
        public RulePredicates Conditions { get; } = new RulePredicates();
        public RuleActions Actions { get; } = new RuleActions();
        public RulePredicates Exceptions { get; } = new RulePredicates();
    }

    public sealed class RulePredicateDateRange
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
    }

    public sealed class RulePredicateSizeRange
    {
        public int? MinimumSize { get; set; }
        public int? MaximumSize { get; set; }
    }

    public sealed class RulePredicates
    {
        public StringList Categories { get; } = new StringList();
        public StringList ContainsBodyStrings { get; } = new StringList();
        public StringList ContainsHeaderStrings { get; } = new StringList();
        public StringList ContainsRecipientStrings { get; } = new StringList();
        public StringList ContainsSenderStrings { get; } = new StringList();
        public StringList ContainsSubjectOrBodyStrings { get; } = new StringList();
        public StringList ContainsSubjectStrings { get; } = new StringList();
        public FlaggedForAction? FlaggedForAction { get; set; }
        public EmailAddressCollection FromAddresses { get; } = new EmailAddressCollection();
        public bool HasAttachments { get; set; }
        public Importance? Importance { get; set; }
        public bool IsApprovalRequest { get; set; }
        public bool IsAutomaticForward { get; set; }
        public bool IsAutomaticReply { get; set; }
        public bool IsEncrypted { get; set; }
        public bool IsMeetingRequest { get; set; }
        public bool IsMeetingResponse { get; set; }
        public bool IsNonDeliveryReport { get; set; }
        public bool IsPermissionControlled { get; set; }
        public bool IsReadReceipt { get; set; }
        public bool IsSigned { get; set; }
        public bool IsVoicemail { get; set; }
        public StringList ItemClasses { get; } = new StringList();
        public StringList MessageClassifications { get; } = new StringList();
        public bool NotSentToMe { get; set; }
        public bool SentCcMe { get; set; }
        public bool SentOnlyToMe { get; set; }
        public EmailAddressCollection SentToAddresses { get; } = new EmailAddressCollection();
        public bool SentToMe { get; set; }
        public bool SentToOrCcMe { get; set; }
        public Sensitivity? Sensitivity { get; set; }
        public RulePredicateDateRange WithinDateRange { get; } = new RulePredicateDateRange();
        public RulePredicateSizeRange WithinSizeRange { get; } = new RulePredicateSizeRange();
    }

    public sealed class RuleActions
    {
        public StringList AssignCategories { get; } = new StringList();
        public FolderId CopyToFolder { get; set; }
        public bool Delete { get; set; }
        public EmailAddressCollection ForwardAsAttachmentToRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection ForwardToRecipients { get; } = new EmailAddressCollection();
        public Importance? MarkImportance { get; set; }
        public bool MarkAsRead { get; set; }
        public FolderId MoveToFolder { get; set; }
        public bool PermanentDelete { get; set; }
        public EmailAddressCollection RedirectToRecipients { get; } = new EmailAddressCollection();
        public ItemId ServerReplyWithMessage { get; set; }
        public bool StopProcessingRules { get; set; }
    }
}
