/*
 * Exposes the application's saved preferences as typed properties and get/set method pairs over
 * one shared KeyValueStore, with each member bound to a fixed key (or a key built from a prefix
 * and an argument) and a default returned when the key is absent. Raw int and string properties
 * hold what the store keeps. A second layer of enum-typed properties converts to and from them by
 * unchecked casts or by switch expressions over fixed tokens, so both views read and write the
 * same key. The two passphrase policies and the biometrics flag compare before writing and raise a
 * change event; every other setter writes straight through. Nullable sync properties, hashed-host
 * certificate lookup and the closing dynamic-key methods let callers reach keys by name or tell an
 * absent key from a default.
 */
namespace RenriVel.Settings
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using RenriVel.Security;
    using RenriVel.Settings.Schema;
    using RenriVel.Storage;

    public partial class Settings
    {
        /// <summary>
        /// Occurs when the PGP passphrase remember policy changes.
        /// </summary>
        public event EventHandler PGPPassphraseRememberChanged;

        /// <summary>
        /// Gets the PGP passphrase remember policy.
        /// </summary>
        public PassphraseStoragePolicy PGPPassphraseRemember
        {
            // Reads the stored number, with 0 as the fallback for a missing key, and keeps it only
            // when Enum.IsDefined accepts it. A stored number that names no member is reported as
            // SingleRun instead of being cast through, so callers only ever see a defined policy
            // from this getter.
            get
            {
                int value = this.store.GetValue("PGPPassphraseRemember", 0);
                return Enum.IsDefined(typeof(PassphraseStoragePolicy), value)
                    ? (PassphraseStoragePolicy)value
                    : PassphraseStoragePolicy.SingleRun;
            }

            // The comparison uses the getter's interpreted value, not the raw number. If the store
            // holds an undefined number that reads as SingleRun, assigning SingleRun counts as no
            // change: nothing is written, no event fires and the raw number stays in the store.
            set
            {
                if (value != this.PGPPassphraseRemember)
                {
                    // Stored as the enum's underlying int, the same form the getter reads back and
                    // validates.
                    this.store.SetValue("PGPPassphraseRemember", (int)value);
                    // Raised only after the store write, with a null sender and empty arguments,
                    // so handlers learn only that the policy changed and must read
                    // PGPPassphraseRemember again to get the new value.
                    this.PGPPassphraseRememberChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether biometrics are required to access passwords
        /// </summary>
        public bool BiometricsRequiredForPasswordsAccess
        {
            // A missing key reads as false, so biometrics are not required until something stores
            // true.
            get => this.store.GetValue("BiometricsRequiredForPasswordsAccess", false);

            set
            {
                // Writes and notifies only on a real change. Assigning the value already stored is
                // silent, so handlers do not react to redundant saves from a settings page.
                if (this.BiometricsRequiredForPasswordsAccess != value)
                {
                    this.store.SetValue("BiometricsRequiredForPasswordsAccess", value);
                    // Same notification shape as the passphrase policies: null sender, empty
                    // arguments, raised after the write.
                    this.BiometricsRequiredForPasswordsAccessChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Nullable view over the key that TryGetAppInactivityLockscreenTimeout and
        /// SetAppInactivityLockscreenTimeout also use. Null means the key is absent, which is
        /// distinct from a stored 0.
        /// </summary>
        public int? AppInactivityLockscreenTimeoutOrNull
        {
            // A stored 300 reads as 300; a missing key reads as null.
            get => this.TryGetAppInactivityLockscreenTimeout(out int timeoutSeconds)
                ? timeoutSeconds
                : null;

            set
            {
                // Skips the write only when a timeout is stored and equals the incoming value. A
                // lifted int comparison with null is false, so assigning null always falls through
                // to the delete below, even when the key is already gone.
                if (this.TryGetAppInactivityLockscreenTimeout(out int existingTimeout)
                    && existingTimeout == value)
                {
                    return;
                }

                // Neither branch raises a change event, unlike the passphrase and biometrics
                // properties above.
                if (value.HasValue)
                {
                    // Stored as a plain int, the form TryGetAppInactivityLockscreenTimeout reads
                    // back.
                    this.store.SetValue("AppInactivityLockscreenTimeout", value.Value);
                }
                else
                {
                    // Deleting the key instead of storing a sentinel lets
                    // TryGetAppInactivityLockscreenTimeout return false and this getter return
                    // null afterwards.
                    this.store.DeleteValue("AppInactivityLockscreenTimeout");
                }
            }
        }

        /// <summary>
        /// Occurs when the requirement of biometrics to access passwords changes.
        /// </summary>
        public event EventHandler BiometricsRequiredForPasswordsAccessChanged;

        /// <summary>
        /// Occurs when the chat end-to-end passphrase remember policy changes.
        /// </summary>
        public event EventHandler ChatEndToEndPassphraseRememberChanged;

        /// <summary>
        /// Gets a policy about how chat end-to-end passphrases should be stored.
        /// </summary>
        public PassphraseStoragePolicy ChatEndToEndPassphraseRemember
        {
            // Never serves both as the fallback for a missing key and as the replacement for an
            // undefined stored number. The PGP policy differs: its missing-key fallback is the raw
            // 0, and only undefined numbers become SingleRun.
            get
            {
                PassphraseStoragePolicy defaultValue = PassphraseStoragePolicy.Never;
                int value = this.store.GetValue("ChatEndToEndPassphraseRemember", (int)defaultValue);
                return Enum.IsDefined(typeof(PassphraseStoragePolicy), value) ? (PassphraseStoragePolicy)value : defaultValue;
            }

            set
            {
                // As with the PGP policy, the interpreted value is compared. An undefined stored
                // number that reads as Never stays untouched when Never is assigned, because the
                // two look equal here.
                if (this.ChatEndToEndPassphraseRemember != value)
                {
                    this.store.SetValue("ChatEndToEndPassphraseRemember", (int)value);
                    // Raised after the write with a null sender; handlers re-read
                    // ChatEndToEndPassphraseRemember for the new policy.
                    this.ChatEndToEndPassphraseRememberChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Unchecked cast over the raw CloudStorageAttachmentPasteAction int, which defaults to 0.
        /// Any stored number passes straight through in both directions, whether or not the enum
        /// defines it, and both views share one key.
        /// </summary>
        public CloudStorageAttachmentPasteAction CloudStorageAttachmentPasteActionOption
        {
            get => (CloudStorageAttachmentPasteAction)this.CloudStorageAttachmentPasteAction;
            set => this.CloudStorageAttachmentPasteAction = (int)value;
        }

        /// <summary>
        /// Casts the raw SendLater int, which is -1 when absent. An empty store therefore yields
        /// (SendLaterOption)(-1), whether or not the enum defines that number.
        /// </summary>
        public SendLaterOption SendLaterOptions
        {
            get => (SendLaterOption)this.SendLater;
            set => this.SendLater = (int)value;
        }

        /// <summary>
        /// Casts the raw UndoSend int, default 2. The version-10 store upgrade rewrites a stored 8
        /// to 7 before this view is used.
        /// </summary>
        public UndoSendOption UndoSendOptions
        {
            get => (UndoSendOption)this.UndoSend;
            set => this.UndoSend = (int)value;
        }

        /// <summary>
        /// Wraps AgendaDefaultTaskDueDate, whose missing-key default is 3. Setting this view writes
        /// the member's underlying number.
        /// </summary>
        public AgendaDefaultTaskDueDateOption AgendaDefaultTaskDueDateOption
        {
            get => (AgendaDefaultTaskDueDateOption)this.AgendaDefaultTaskDueDate;
            set => this.AgendaDefaultTaskDueDate = (int)value;
        }

        /// <summary>
        /// Wraps PrivacyExternalContent, default 1. The version-6 upgrade may fill this key from an
        /// older setting.
        /// </summary>
        public PrivacyExternalContentOption PrivacyExternalContentOption
        {
            get => (PrivacyExternalContentOption)this.PrivacyExternalContent;
            set => this.PrivacyExternalContent = (int)value;
        }

        /// <summary>
        /// Wraps PrivacyExternalContentBlockExceptions, which defaults to 7 when absent. The cast
        /// keeps whatever number is stored without checking it against the enum's members.
        /// </summary>
        public PrivacyExternalContentBlockExceptionsOptions PrivacyExternalContentBlockExceptionsOptions
        {
            get => (PrivacyExternalContentBlockExceptionsOptions)this.PrivacyExternalContentBlockExceptions;
            set => this.PrivacyExternalContentBlockExceptions = (int)value;
        }

        /// <summary>
        /// Wraps PrivacyTracking, default 1, with no range check on either side of the cast.
        /// </summary>
        public PrivacyTrackingOptions PrivacyTrackingOption
        {
            get => (PrivacyTrackingOptions)this.PrivacyTracking;
            set => this.PrivacyTracking = (int)value;
        }

        /// <summary>
        /// Wraps MailComposeSelectedAccountPolicy, whose default 0 reads as the enum member with
        /// underlying value 0.
        /// </summary>
        public MailComposeSelectedAccountPolicyOption MailComposeSelectedAccountPolicyOptions
        {
            get => (MailComposeSelectedAccountPolicyOption)this.MailComposeSelectedAccountPolicy;
            set => this.MailComposeSelectedAccountPolicy = (int)value;
        }

        /// <summary>
        /// Event and task invitations share the ScheduleItemInvitationOptions type but use separate
        /// keys, EventInvitation and TaskInvitation, each defaulting to 1.
        /// </summary>
        public ScheduleItemInvitationOptions EventInvitationSendingOption
        {
            get => (ScheduleItemInvitationOptions)this.EventInvitation;
            set => this.EventInvitation = (int)value;
        }

        /// <summary>
        /// Wraps CalendarsIMIPPreview, default 1, with unchecked casts in both directions.
        /// </summary>
        public CalendarsInIMIPPreview CalendarsIMIPPreviewOption
        {
            get => (CalendarsInIMIPPreview)this.CalendarsIMIPPreview;
            set => this.CalendarsIMIPPreview = (int)value;
        }

        /// <summary>
        /// Wraps EmailForRepliesAndForwards, default 2. The version-11 upgrade writes through this
        /// property when it converts the older boolean key.
        /// </summary>
        public EmailForRepliesAndForwardsOption EmailForRepliesAndForwardsOptions
        {
            get => (EmailForRepliesAndForwardsOption)this.EmailForRepliesAndForwards;
            set => this.EmailForRepliesAndForwards = (int)value;
        }

        /// <summary>
        /// Reads TaskInvitation, so this choice changes independently of
        /// EventInvitationSendingOption even though the type is shared.
        /// </summary>
        public ScheduleItemInvitationOptions TaskInvitationSendingOption
        {
            get => (ScheduleItemInvitationOptions)this.TaskInvitation;
            set => this.TaskInvitation = (int)value;
        }

        public ConversationsModeOptions ConversationsModeOptions
        {
            // Only "everywhere" and "message_detail" are recognised on read. Any other text,
            // including "disable", an empty string or differently cased text, becomes Disable. A
            // fresh store returns Everywhere because the raw default is "everywhere".
            get => this.ConversationsMode switch
            {
                "everywhere" => ConversationsModeOptions.Everywhere,
                "message_detail" => ConversationsModeOptions.MessageDetail,
                _ => ConversationsModeOptions.Disable,
            };

            // Disable and any undefined enum value are both written as "disable", so an
            // out-of-range value comes back as Disable after a round trip.
            set => this.ConversationsMode = value switch
            {
                ConversationsModeOptions.Disable => "disable",
                ConversationsModeOptions.MessageDetail => "message_detail",
                ConversationsModeOptions.Everywhere => "everywhere",
                _ => "disable",
            };
        }

        public ShowTagsOptionsCompact InlinedTagsInCompactOptions
        {
            // Only an exact, case-sensitive "full" gives Full; everything else, null included,
            // gives Icons. Because the raw default is "full", a fresh store shows Full.
            get => this.InlinedTagsInCompact == "full" ? ShowTagsOptionsCompact.Full : ShowTagsOptionsCompact.Icons;

            // Only two tokens are ever written, so any value other than Full, defined or not, is
            // saved as "icons".
            set => this.InlinedTagsInCompact = value == ShowTagsOptionsCompact.Full ? "full" : "icons";
        }

        public ShowTagsOptionsSingleline InlinedTagsInSinglelineOptions
        {
            // Three-way mapping in which "disabled" itself has no arm. It and any unknown text
            // fall to the default arm and read as Disabled.
            get => this.InlinedTagsInSingleline switch
            {
                "full" => ShowTagsOptionsSingleline.Full,
                "icons" => ShowTagsOptionsSingleline.Icons,
                _ => ShowTagsOptionsSingleline.Disabled,
            };

            // Full and Icons round-trip; Disabled and any undefined value are written as
            // "disabled".
            set => this.InlinedTagsInSingleline = value switch
            {
                ShowTagsOptionsSingleline.Full => "full",
                ShowTagsOptionsSingleline.Icons => "icons",
                _ => "disabled",
            };
        }

        public ShowTagsOptionsCompact InlinedTagsInCompactContactListOptions
        {
            // Uses the same two-token scheme as InlinedTagsInCompactOptions but on the
            // InlinedTagsInCompactContactList key, whose raw default is also "full".
            get => this.InlinedTagsInCompactContactList == "full" ? ShowTagsOptionsCompact.Full : ShowTagsOptionsCompact.Icons;

            // Writes "full" only for Full; every other value becomes "icons".
            set => this.InlinedTagsInCompactContactList = value == ShowTagsOptionsCompact.Full ? "full" : "icons";
        }

        public MailPanelPosition MailPanelPositionOptions
        {
            // Inside this class the bare name MailPanelPosition binds to the string property, so
            // the enum members carry the namespace prefix. Unknown text reads as Right, which
            // matches the raw default "right".
            get => this.MailPanelPosition switch
            {
                "hidden" => RenriVel.Settings.MailPanelPosition.Hidden,
                "bottom" => RenriVel.Settings.MailPanelPosition.Bottom,
                _ => RenriVel.Settings.MailPanelPosition.Right,
            };

            // Right and any undefined value are saved as "right", the same token the version-7
            // upgrade writes for a visible panel that is not at the bottom.
            set => this.MailPanelPosition = value switch
            {
                RenriVel.Settings.MailPanelPosition.Hidden => "hidden",
                RenriVel.Settings.MailPanelPosition.Bottom => "bottom",
                _ => "right",
            };
        }

        public SidebarState SidebarStateOptions
        {
            // Fully qualified for the same reason as MailPanelPositionOptions, because
            // SidebarState here is the string property. Unrecognised text, and the raw default
            // "minimized", both read as Minimized.
            get => this.SidebarState switch
            {
                "hidden" => RenriVel.Settings.SidebarState.Hidden,
                "expanded" => RenriVel.Settings.SidebarState.Expanded,
                _ => RenriVel.Settings.SidebarState.Minimized,
            };

            // Minimized and undefined values are both written as "minimized", the token the
            // version-7 upgrade uses for a visible, minimized sidebar.
            set => this.SidebarState = value switch
            {
                RenriVel.Settings.SidebarState.Hidden => "hidden",
                RenriVel.Settings.SidebarState.Expanded => "expanded",
                _ => "minimized",
            };
        }

        public SendBeforeClose SendMessagesBeforeCloseOptions
        {
            // The stored tokens are not the enum names: "closeWithoutSending" maps to
            // CloseImmediately and "sendAndClose" to SendAndClose. Anything else, including the
            // raw default "alwaysAsk", reads as Ask.
            get => this.SendMessagesBeforeClose switch
            {
                "closeWithoutSending" => SendBeforeClose.CloseImmediately,
                "sendAndClose" => SendBeforeClose.SendAndClose,
                _ => SendBeforeClose.Ask,
            };

            // Ask is saved as "alwaysAsk", the token the version-7 upgrade writes when the old
            // closing dialog was still shown.
            set => this.SendMessagesBeforeClose = value switch
            {
                SendBeforeClose.CloseImmediately => "closeWithoutSending",
                SendBeforeClose.SendAndClose => "sendAndClose",
                _ => "alwaysAsk",
            };
        }

        /// <summary>
        /// Casts the raw RemoveWatchForReplyFromUnrepliedFolder int, default 0, without validation.
        /// </summary>
        public MailNotificationNotifyWhenRepliedClearFolderOptions RemoveWatchForReplyFromUnrepliedFolderSelectedOption
        {
            get => (MailNotificationNotifyWhenRepliedClearFolderOptions)this.RemoveWatchForReplyFromUnrepliedFolder;
            set => this.RemoveWatchForReplyFromUnrepliedFolder = (int)value;
        }

        /// <summary>
        /// Casts the raw UseFolderColorFor int, whose missing-key default is 1.
        /// </summary>
        public UseFolderColorFor UseFolderColorForSelectedOption
        {
            get => (UseFolderColorFor)this.UseFolderColorFor;
            set => this.UseFolderColorFor = (int)value;
        }

        /// <summary>
        /// Casts DefaultMeetingType, whose default -1 appears here as
        /// (DefaultMeetingTypeOptions)(-1) on a fresh store.
        /// </summary>
        public DefaultMeetingTypeOptions DefaultMeetingTypeOption
        {
            get => (DefaultMeetingTypeOptions)this.DefaultMeetingType;
            set => this.DefaultMeetingType = (int)value;
        }

        /// <summary>
        /// Each list's left and right swipes share one enum type but have their own key and
        /// default; for mail, left defaults to 2 and right to 0.
        /// </summary>
        public MailSwipeAction MailSwipeLeftActionOption
        {
            get => (MailSwipeAction)this.MailSwipeLeftAction;
            set => this.MailSwipeLeftAction = (int)value;
        }

        /// <summary>
        /// Reads MailSwipeRightAction, which is 0 when absent.
        /// </summary>
        public MailSwipeAction MailSwipeRightActionOption
        {
            get => (MailSwipeAction)this.MailSwipeRightAction;
            set => this.MailSwipeRightAction = (int)value;
        }

        /// <summary>
        /// Notes swipe left defaults to 1 when absent.
        /// </summary>
        public NotesSwipeAction NotesSwipeLeftActionOption
        {
            get => (NotesSwipeAction)this.NotesSwipeLeftAction;
            set => this.NotesSwipeLeftAction = (int)value;
        }

        /// <summary>
        /// Notes swipe right defaults to 0.
        /// </summary>
        public NotesSwipeAction NotesSwipeRightActionOption
        {
            get => (NotesSwipeAction)this.NotesSwipeRightAction;
            set => this.NotesSwipeRightAction = (int)value;
        }

        /// <summary>
        /// Tasks swipe left defaults to 1, the same as notes.
        /// </summary>
        public TasksSwipeAction TasksSwipeLeftActionOption
        {
            get => (TasksSwipeAction)this.TasksSwipeLeftAction;
            set => this.TasksSwipeLeftAction = (int)value;
        }

        /// <summary>
        /// Tasks swipe right defaults to 0.
        /// </summary>
        public TasksSwipeAction TasksSwipeRightActionOption
        {
            get => (TasksSwipeAction)this.TasksSwipeRightAction;
            set => this.TasksSwipeRightAction = (int)value;
        }

        /// <summary>
        /// Contacts swipe left defaults to 3, the only swipe default above 2.
        /// </summary>
        public ContactsSwipeAction ContactsSwipeLeftActionOption
        {
            get => (ContactsSwipeAction)this.ContactsSwipeLeftAction;
            set => this.ContactsSwipeLeftAction = (int)value;
        }

        /// <summary>
        /// Contacts swipe right defaults to 0, like every right-swipe key here.
        /// </summary>
        public ContactsSwipeAction ContactsSwipeRightActionOption
        {
            get => (ContactsSwipeAction)this.ContactsSwipeRightAction;
            set => this.ContactsSwipeRightAction = (int)value;
        }

        /// <summary>
        /// Reply and forward use different enum types and different raw defaults:
        /// OriginalMessageOnReplyStyle is 2 when absent, OriginalMessageOnForwardStyle is 0.
        /// </summary>
        public OriginalMessageOnReplyStyle OriginalMessageOnReplyStyleOptions
        {
            get => (OriginalMessageOnReplyStyle)this.OriginalMessageOnReplyStyle;
            set => this.OriginalMessageOnReplyStyle = (int)value;
        }

        /// <summary>
        /// Casts OriginalMessageOnForwardStyle, default 0, without a range check.
        /// </summary>
        public OriginalMessageOnForwardStyle OriginalMessageOnForwardStyleOptions
        {
            get => (OriginalMessageOnForwardStyle)this.OriginalMessageOnForwardStyle;
            set => this.OriginalMessageOnForwardStyle = (int)value;
        }

        public SubjectStyle SubjectForwardsStyleOptions
        {
            // The three known names are matched first, so the common case needs no parsing. Other
            // text goes to Enum.Parse, which is case-sensitive here. A numeric string such as "1"
            // gives the member with that value, "smart" or any unknown name throws
            // ArgumentException, and a null matches no arm, so the switch expression throws.
            get => this.SubjectForwardsStyle switch
            {
                nameof(SubjectStyle.Collapsed) => SubjectStyle.Collapsed,
                nameof(SubjectStyle.Expanded) => SubjectStyle.Expanded,
                nameof(SubjectStyle.Smart) => SubjectStyle.Smart,
                string style => Enum.Parse<SubjectStyle>(style),
            };

            // Smart and any undefined value are written as "Smart", the same text the raw
            // SubjectForwardsStyle property returns when absent, so a reset store and a new store
            // agree.
            set => this.SubjectForwardsStyle = value switch
            {
                SubjectStyle.Collapsed => nameof(SubjectStyle.Collapsed),
                SubjectStyle.Expanded => nameof(SubjectStyle.Expanded),
                _ => nameof(SubjectStyle.Smart),
            };
        }

        public SubjectStyle SubjectRepliesStyleOptions
        {
            // Same read rules as SubjectForwardsStyleOptions, applied to the SubjectRepliesStyle
            // key.
            get => this.SubjectRepliesStyle switch
            {
                nameof(SubjectStyle.Collapsed) => SubjectStyle.Collapsed,
                nameof(SubjectStyle.Expanded) => SubjectStyle.Expanded,
                nameof(SubjectStyle.Smart) => SubjectStyle.Smart,
                string style => Enum.Parse<SubjectStyle>(style),
            };

            // Member names are written via nameof, so renaming an enum member changes the stored
            // text; text already saved under the old name would then reach Enum.Parse and throw.
            set => this.SubjectRepliesStyle = value switch
            {
                SubjectStyle.Collapsed => nameof(SubjectStyle.Collapsed),
                SubjectStyle.Expanded => nameof(SubjectStyle.Expanded),
                _ => nameof(SubjectStyle.Smart),
            };
        }

        public HeaderStyle ReplyHeaderStyleOptions
        {
            // Reply and forward headers share HeaderStyle but keep separate raw ints, both 0 when
            // absent.
            get => (HeaderStyle)this.ReplyHeaderStyle;
            set => this.ReplyHeaderStyle = (int)value;
        }

        public HeaderStyle ForwardHeaderStyleOptions
        {
            // Casts ForwardHeaderStyle with no validation, like ReplyHeaderStyleOptions.
            get => (HeaderStyle)this.ForwardHeaderStyle;
            set => this.ForwardHeaderStyle = (int)value;
        }

        public MailClassificationTabsDefaultOptions DefaultMailClassificationTabsGmailOptions
        {
            // Parsed through ParseMailClassificationTabsDefault. This raw key defaults to the
            // GmailStyle member name, while the other two classification-tab keys default to the
            // OutlookStyle name.
            get => ParseMailClassificationTabsDefault(this.DefaultMailClassificationTabsGmail);
            // Written through the static ToString overload below, which stores member names.
            set => this.DefaultMailClassificationTabsGmail = ToString(value);
        }

        public MailClassificationTabsDefaultOptions DefaultMailClassificationTabsNonGmailOptions
        {
            // Raw key defaults to the OutlookStyle name, so a fresh store reads OutlookStyle here.
            get => ParseMailClassificationTabsDefault(this.DefaultMailClassificationTabsNonGmail);
            set => this.DefaultMailClassificationTabsNonGmail = ToString(value);
        }

        public MailClassificationTabsDefaultOptions DefaultMailClassificationTabsGlobalFoldersOptions
        {
            // Same conversion pair, on the key for global folders, whose raw default is also the
            // OutlookStyle name.
            get => ParseMailClassificationTabsDefault(this.DefaultMailClassificationTabsGlobalFolders);
            set => this.DefaultMailClassificationTabsGlobalFolders = ToString(value);
        }

        /// <summary>
        /// Accepts the three member names that ToString writes. Any other text goes to Enum.Parse,
        /// which is case-sensitive: a numeric string is taken as a value, an unknown name throws
        /// ArgumentException, and a null matches no arm, so the switch expression throws.
        /// </summary>
        private static MailClassificationTabsDefaultOptions ParseMailClassificationTabsDefault(string option)
        {
            return option switch
            {
                nameof(MailClassificationTabsDefaultOptions.GmailStyle) =>
                    MailClassificationTabsDefaultOptions.GmailStyle,

                nameof(MailClassificationTabsDefaultOptions.OutlookStyle) =>
                    MailClassificationTabsDefaultOptions.OutlookStyle,

                nameof(MailClassificationTabsDefaultOptions.Custom) =>
                    MailClassificationTabsDefaultOptions.Custom,

                string value =>
                    Enum.Parse<MailClassificationTabsDefaultOptions>(value),
            };
        }

        /// <summary>
        /// Static overload with an enum parameter, so the unqualified ToString(value) calls in the
        /// setters above bind here and not to object.ToString. OutlookStyle and any undefined value
        /// are both stored as the OutlookStyle name.
        /// </summary>
        private static string ToString(MailClassificationTabsDefaultOptions option)
        {
            return option switch
            {
                MailClassificationTabsDefaultOptions.GmailStyle =>
                    nameof(MailClassificationTabsDefaultOptions.GmailStyle),

                MailClassificationTabsDefaultOptions.Custom =>
                    nameof(MailClassificationTabsDefaultOptions.Custom),

                _ =>
                    nameof(MailClassificationTabsDefaultOptions.OutlookStyle),
            };
        }

        public MailClassificationTabsCountStyleOptions MailClassificationTabsCountStyleOptions
        {
            // Lower-case tokens; anything unrecognised, including the raw default "badge", reads
            // as Badge.
            get => this.MailClassificationTabsCountStyle switch
            {
                "parenthesis" => MailClassificationTabsCountStyleOptions.Parenthesis,
                "dot" => MailClassificationTabsCountStyleOptions.Dot,
                _ => MailClassificationTabsCountStyleOptions.Badge,
            };

            // Badge and undefined values are written as "badge".
            set => this.MailClassificationTabsCountStyle = value switch
            {
                MailClassificationTabsCountStyleOptions.Parenthesis => "parenthesis",
                MailClassificationTabsCountStyleOptions.Dot => "dot",
                _ => "badge",
            };
        }

        public ConversationActionDefault ConversationActionDefaultActionOptions
        {
            // Ask has no token of its own. The raw default is an empty string, and any text other
            // than "currentFolder" or "all" reads as Ask.
            get => this.ConversationActionDefaultAction switch
            {
                "currentFolder" => ConversationActionDefault.CurrentFolder,
                "all" => ConversationActionDefault.All,
                _ => ConversationActionDefault.Ask,
            };

            // Ask and undefined values are stored as an empty string, matching the raw default, so
            // a cleared choice and a never-set choice read the same.
            set => this.ConversationActionDefaultAction = value switch
            {
                ConversationActionDefault.CurrentFolder => "currentFolder",
                ConversationActionDefault.All => "all",
                _ => string.Empty,
            };
        }

        public DefaultMoveToSpamAction MoveToSpamDefaultActionOptions
        {
            // Three tokens name the move actions; an empty string (the raw default) or any other
            // text reads as Ask.
            get => this.MoveToSpamDefaultAction switch
            {
                "move" => DefaultMoveToSpamAction.JustMove,
                "blacklistEmail" => DefaultMoveToSpamAction.MoveAndBlacklistEmail,
                "blacklistDomain" => DefaultMoveToSpamAction.MoveAndBlacklistDomain,
                _ => DefaultMoveToSpamAction.Ask,
            };

            // Ask and undefined values are stored as an empty string, as with
            // ConversationActionDefaultActionOptions.
            set => this.MoveToSpamDefaultAction = value switch
            {
                DefaultMoveToSpamAction.JustMove => "move",
                DefaultMoveToSpamAction.MoveAndBlacklistEmail => "blacklistEmail",
                DefaultMoveToSpamAction.MoveAndBlacklistDomain => "blacklistDomain",
                _ => string.Empty,
            };
        }

        public TextAndBackgroundStyleForUnreadOptions TextAndBackgroundStyleForUnreadOptions
        {
            // Casts the raw TextAndBackgroundStyleForUnread int, default 0.
            get => (TextAndBackgroundStyleForUnreadOptions)this.TextAndBackgroundStyleForUnread;
            set => this.TextAndBackgroundStyleForUnread = (int)value;
        }

        public ScrollbarsStyleOptions ScrollbarsStyleOptions
        {
            // Casts the raw ScrollbarsStyle int, default 0.
            get => (ScrollbarsStyleOptions)this.ScrollbarsStyle;
            set => this.ScrollbarsStyle = (int)value;
        }

        public DownloadAndOpenAttachmentMouseClickOptions DownloadAndOpenAttachmentMouseClickOptions
        {
            // Casts the raw DownloadAndOpenAttachmentMouseClick int, declared further down with a
            // default of 0.
            get => (DownloadAndOpenAttachmentMouseClickOptions)this.DownloadAndOpenAttachmentMouseClick;
            set => this.DownloadAndOpenAttachmentMouseClick = (int)value;
        }

        public ContactFileAsTypeOptions ContactFileAsTypeOptions
        {
            // Matching is exact, so "Surname, Name" with an extra space, or different casing,
            // falls to the default arm and reads as SurnameCommaName, which is also the raw
            // default.
            get => this.ContactFileAsType switch
            {
                "Surname,Name" => ContactFileAsTypeOptions.SurnameCommaName,
                "Name,Surname" => ContactFileAsTypeOptions.NameCommaSurname,
                "Surname Name" => ContactFileAsTypeOptions.SurnameSpaceName,
                "Name Surname" => ContactFileAsTypeOptions.NameSpaceSurname,
                _ => ContactFileAsTypeOptions.SurnameCommaName,
            };

            // The four tokens differ only in order and separator; an undefined value is saved as
            // "Surname,Name".
            set => this.ContactFileAsType = value switch
            {
                ContactFileAsTypeOptions.SurnameCommaName => "Surname,Name",
                ContactFileAsTypeOptions.NameCommaSurname => "Name,Surname",
                ContactFileAsTypeOptions.SurnameSpaceName => "Surname Name",
                ContactFileAsTypeOptions.NameSpaceSurname => "Name Surname",
                _ => "Surname,Name",
            };
        }

        /// <summary>
        /// Read-only tri-state: null until a bool is stored under the key, otherwise the stored
        /// flag, so callers can tell "not chosen" from false.
        /// </summary>
        public bool? CopyToSentFolder
        {
            get => this.store.TryGetValue("CopyToSentFolder", out bool retval) ? retval : null;
        }

        /// <summary>
        /// Alias with no key of its own. It reads and writes "SendAndReceiveOnStartup" (default
        /// true), so a change through either name shows in both.
        /// </summary>
        public bool ReceivePOP3OnStartup
        {
            get => this.SendAndReceiveOnStartup;
            set => this.SendAndReceiveOnStartup = value;
        }

        public long? SyncServerVersion
        {
            // Only a boxed long counts. A missing key, or a stored value of any other type (a
            // boxed int included), reads as null.
            get => this.store.TryGetValue("SyncServerVersion", out object value)
                    && value is long serverVersion
                ? serverVersion
                : null;

            // The nullable value goes to the store as given, with no comparison and no event.
            set => this.store.SetValue("SyncServerVersion", value);
        }

        public int? EmSyncPayloadFormatVersion
        {
            get
            {
                // Accepts a boxed int directly, or a boxed long narrowed under checked: a stored
                // 5L gives 5, while a long beyond int range throws OverflowException instead of
                // wrapping. Missing keys and other types give null.
                return this.store.TryGetValue("EmSyncPayloadFormatVersion", out object value)
                    ? value switch
                    {
                        int intValue => intValue,
                        long longValue => checked((int)longValue),
                        _ => null,
                    }
                    : null;
            }

            // Stores the int? as given; the getter above reads either an int or a long back.
            set => this.store.SetValue("EmSyncPayloadFormatVersion", value);
        }

        public bool? IsModifiedOnClient
        {
            // Tri-state, null until first written. The ValueStored handler in the other part of
            // this class sets it to true after changes to sync-tracked keys, and excludes this key
            // so that its own write does not feed back.
            get => this.store.TryGetValue("IsModifiedOnClient", out bool retval) ? retval : null;
            // A plain write; it skips the marking logic because the handler ignores this key.
            set => this.store.SetValue("IsModifiedOnClient", value);
        }

        public Guid? SyncServerId
        {
            // Held as text. A missing key feeds null to Guid.TryParse, which returns false, so
            // both an absent key and malformed text read as null.
            get => Guid.TryParse(this.store.TryGetValue("SyncServerId", out string syncServerId) ? syncServerId : null, out Guid id)
                    ? id
                    : null;

            // Guid.ToString() with no format writes 32 hexadecimal digits in hyphenated groups, a
            // form Guid.TryParse accepts back; a null Guid passes null.
            set => this.store.SetValue("SyncServerId", value?.ToString());
        }

        /// <summary>
        /// Disposes the single store that every accessor in this class goes through, so no reads or
        /// writes should follow. The upgrading constructor also calls this before rethrowing when
        /// the store is marked newer than this code.
        /// </summary>
        public void Dispose()
        {
            this.store.Dispose();
        }

        public bool GetCalendarWorkDay(int day, bool defaultValue)
        {
            // Builds "CalendarWorkDay" plus the number, so day 3 reads the same key as the
            // CalendarWorkDay3 property. Numbers outside 1 to 7 are not rejected and make keys
            // that no fixed property uses, such as "CalendarWorkDay0".
            return this.store.GetValue($"CalendarWorkDay{day}", defaultValue);
        }

        public int GetWidgetColumnRelativeWidth(int column, int defaultValue)
        {
            // The key is the prefix plus the column number, so column 2 reads
            // "WidgetColumnRelativeWidth2". The column is not checked against WidgetColumnCount.
            return this.store.GetValue($"WidgetColumnRelativeWidth{column}", defaultValue);
        }

        public void SetWidgetColumnRelativeWidth(int column, int value)
        {
            // Writes the same per-column key the getter reads.
            this.store.SetValue($"WidgetColumnRelativeWidth{column}", value);
        }

        public int GetPrioritySearchFolder(string folder, int defaultValue)
        {
            // Appends the folder text to a fixed prefix; a null folder concatenates as empty and
            // gives the bare "PrioritySearchFolder_" key.
            return this.store.GetValue("PrioritySearchFolder_" + folder, defaultValue);
        }

        public void SetPrioritySearchFolder(string folder, int value)
        {
            // Same key scheme as GetPrioritySearchFolder, so a value set here is what that getter
            // returns.
            this.store.SetValue("PrioritySearchFolder_" + folder, value);
        }

        public bool GetShowGlobalFolder(string type, bool defaultValue)
        {
            // One visibility flag per folder type, with the caller's default; a type of "Mail"
            // would read "ShowGlobalFolder_Mail".
            return this.store.GetValue("ShowGlobalFolder_" + type, defaultValue);
        }

        public void SetShowGlobalFolder(string type, bool value)
        {
            // Writes the flag under the same type-suffixed key.
            this.store.SetValue("ShowGlobalFolder_" + type, value);
        }

        public int GetPriorityGlobalFolder(string type)
        {
            // Unlike most getters here, the fallback is fixed at -1 instead of being supplied by
            // the caller, so -1 marks a type with no stored priority.
            return this.store.GetValue("PriorityGlobalFolder_" + type, -1);
        }

        public void SetPriorityGlobalFolder(string type, int value)
        {
            // Stores the priority for the type; no range is enforced, so -1 can also be stored
            // explicitly.
            this.store.SetValue("PriorityGlobalFolder_" + type, value);
        }

        public int GetColorGlobalFolder(string type)
        {
            // Also falls back to -1 when the type has no stored colour.
            return this.store.GetValue("ColorGlobalFolder_" + type, -1);
        }

        public void SetColorGlobalFolder(string type, int value)
        {
            // Writes the colour number as given.
            this.store.SetValue("ColorGlobalFolder_" + type, value);
        }

        public int GetPriorityFavoriteFolder(string folder)
        {
            // Favorite folders use the same -1 fallback as global folders, under a separate prefix
            // keyed by folder text.
            return this.store.GetValue("PriorityFavoriteFolder_" + folder, -1);
        }

        public void SetPriorityFavoriteFolder(string folder, int value)
        {
            // Writes under "PriorityFavoriteFolder_" plus the folder.
            this.store.SetValue("PriorityFavoriteFolder_" + folder, value);
        }

        public string GetLegacyUsePasswordProtectedStartupKey()
        {
            // The ?? turns a null result from the store into an empty string, so callers receive
            // non-null text.
            return this.store.GetValue("UsePasswordProtectedStartupKey", string.Empty) ?? string.Empty;
        }

        #region Notifications

        public bool GetNotificationPopup(string name, bool defaultValue)
        {
            // Keys have the shape "notification_" + name + "_popup"; a name of "mail" uses
            // "notification_mail_popup", and the siblings below change only the suffix.
            return this.store.GetValue("notification_" + name + "_popup", defaultValue);
        }

        public void SetNotificationPopup(string name, bool value)
        {
            // Writes the popup flag under the same per-name key.
            this.store.SetValue("notification_" + name + "_popup", value);
        }

        public bool GetNotificationPlaySound(string name, bool defaultValue)
        {
            // Suffix "_playSound"; the caller supplies the default for names never stored.
            return this.store.GetValue("notification_" + name + "_playSound", defaultValue);
        }

        public void SetNotificationPlaySound(string name, bool value)
        {
            // Writes the sound flag for the name.
            this.store.SetValue("notification_" + name + "_playSound", value);
        }

        public bool GetNotificationShowIcon(string name, bool defaultValue)
        {
            // The stored suffix is "_notifyIcon", not the method's wording, so searching the store
            // by method name will not find it.
            return this.store.GetValue("notification_" + name + "_notifyIcon", defaultValue);
        }

        public void SetNotificationShowIcon(string name, bool value)
        {
            // Writes under the "_notifyIcon" suffix.
            this.store.SetValue("notification_" + name + "_notifyIcon", value);
        }

        public string GetNotificationSoundPath(string name, string defaultValue)
        {
            // Suffix "_soundPath"; a string with a caller-given fallback.
            return this.store.GetValue("notification_" + name + "_soundPath", defaultValue);
        }

        public void SetNotificationSoundPath(string name, string value)
        {
            // Writes the path text as given.
            this.store.SetValue("notification_" + name + "_soundPath", value);
        }
        #endregion

        #region MCPServer
        public bool GetMcpToolEnabled(string name, bool defaultValue)
        {
            // One flag per tool, under "mcpTool_" + name + "_enabled", with the caller's default.
            return this.store.GetValue("mcpTool_" + name + "_enabled", defaultValue);
        }

        public void SetMcpToolEnabled(string name, bool value)
        {
            // Writes the per-tool flag.
            this.store.SetValue("mcpTool_" + name + "_enabled", value);
        }

        public bool GetMcpAccountEnabled(string uid, bool defaultValue)
        {
            // One flag per account uid, under "mcpAccount_" + uid + "_enabled".
            return this.store.GetValue("mcpAccount_" + uid + "_enabled", defaultValue);
        }

        public void SetMcpAccountEnabled(string uid, bool value)
        {
            // Writes the per-account flag.
            this.store.SetValue("mcpAccount_" + uid + "_enabled", value);
        }
        #endregion

        #region Allow Edit

        public bool GetAllowEdit(string name)
        {
            // Appends "-AllowEdit" to any setting name; with no stored flag the answer is true, so
            // a setting is editable unless explicitly locked.
            return this.store.GetValue(name + "-AllowEdit", true);
        }

        public void SetAllowEdit(string name, bool value)
        {
            // Stores the lock flag for that name.
            this.store.SetValue(name + "-AllowEdit", value);
        }

        public void DeleteAllowEdit(string name)
        {
            // Removing the key, instead of storing true, returns the name to the default-true
            // state.
            this.store.DeleteValue(name + "-AllowEdit");
        }
        #endregion

        #region ICertificateLookupServiceSettings

        public bool TryGetCertificatePolicy(string hash, out bool value)
        {
            // Key is "CertificatePolicy_" + hash; a false return means no decision is stored for
            // that hash.
            return this.store.TryGetValue("CertificatePolicy_" + hash, out value);
        }

        public void SetCertificatePolicy(string hash, bool value)
        {
            // Writes the bool decision under the key shape that GetCertificatesAllowedFor scans.
            this.store.SetValue("CertificatePolicy_" + hash, value);
        }

        public string[] GetCertificatesAllowedFor(string host)
        {
            // Hashes the host's UTF-8 bytes with SHA-1 and joins the 20 bytes as upper-case hex,
            // giving "_" plus 40 digits, 41 characters in all. The EndsWith below ignores case, so
            // keys whose tail uses lower-case hex match too.
            string hostPostfix = "_" + string.Join(string.Empty, SHA1.HashData(Encoding.UTF8.GetBytes(host)).Select(b => $"{b:X2}"));
            // Keeps entries under the prefix whose value counts as set and whose key ends with the
            // host suffix, then cuts off the 18-character prefix and the 41-character suffix. A
            // key "CertificatePolicy_" + "AB12" + suffix yields "AB12"; entries stored as false
            // are skipped.
            return this.store.GetValuesWithPrefix("CertificatePolicy_")
                .Where(kv => IsSet(kv.Value) && kv.Key.EndsWith(hostPostfix, StringComparison.OrdinalIgnoreCase))
                .Select(kv => kv.Key["CertificatePolicy_".Length..^hostPostfix.Length])
                .ToArray();
        }

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Accepts the forms a stored flag may take: bool true, or an int or long other than 0.
        /// Strings, including "1" and "true", and any other type count as not set.
        /// </summary>
        private static bool IsSet(object value) => value switch
        {
            long vl => vl != 0,
            int vi => vi != 0,
            bool vb => vb,
            _ => false,
        };
#pragma warning restore IDE1006 // Naming Styles
        #endregion

        public bool TryGetThemeStyle(out string value)
        {
            // Unlike ThemeStyle, which answers "default" for a missing key, this reports whether
            // the key exists at all.
            return this.store.TryGetValue("ThemeStyle", out value);
        }

        public bool IsEnableEmailFadeInAnimationSet
        {
            // Passes true where TryGetDynamicKeyStringValue passes its bypassCache flag and
            // discards the value, so the result says only whether the key holds a bool.
            // EnableEmailFadeInAnimation would hide absence behind its default of true.
            get => this.store.TryGetValue("EnableEmailFadeInAnimation", true, out bool _);
        }

        /// <summary>
        /// Diagnostic switch, off when the key is missing. Like every plain property below, the
        /// setter writes straight through with no comparison and no event, so consumers see a
        /// change only on their next read.
        /// </summary>
        public bool LogDatabase
        {
            get => this.store.GetValue("LogDatabase", false);
            set => this.store.SetValue("LogDatabase", value);
        }

        /// <summary>
        /// Off unless stored as true; written through without notification.
        /// </summary>
        public bool LogFilters
        {
            get => this.store.GetValue("LogFilters", false);
            set => this.store.SetValue("LogFilters", value);
        }

        /// <summary>
        /// Same shape as the other log switches: false when absent, no change event.
        /// </summary>
        public bool LogImport
        {
            get => this.store.GetValue("LogImport", false);
            set => this.store.SetValue("LogImport", value);
        }

        /// <summary>
        /// Off by default; stored under a key identical to the property name.
        /// </summary>
        public bool LogUpdates
        {
            get => this.store.GetValue("LogUpdates", false);
            set => this.store.SetValue("LogUpdates", value);
        }

        /// <summary>
        /// Raw int behind DownloadAndOpenAttachmentMouseClickOptions, 0 when absent; writing here
        /// changes what that enum view returns.
        /// </summary>
        public int DownloadAndOpenAttachmentMouseClick
        {
            get => this.store.GetValue("DownloadAndOpenAttachmentMouseClick", 0);
            set => this.store.SetValue("DownloadAndOpenAttachmentMouseClick", value);
        }

        /// <summary>
        /// Off unless stored; the key matches the property name exactly.
        /// </summary>
        public bool LogXMPP
        {
            get => this.store.GetValue("LogXMPP", false);
            set => this.store.SetValue("LogXMPP", value);
        }

        /// <summary>
        /// False when absent, written through as given.
        /// </summary>
        public bool LogIndexer
        {
            get => this.store.GetValue("LogIndexer", false);
            set => this.store.SetValue("LogIndexer", value);
        }

        /// <summary>
        /// Separate from LogIndexer, with its own key and its own default of false.
        /// </summary>
        public bool LogSpotlightIndexer
        {
            get => this.store.GetValue("LogSpotlightIndexer", false);
            set => this.store.SetValue("LogSpotlightIndexer", value);
        }

        /// <summary>
        /// Off by default; no event on change.
        /// </summary>
        public bool LogLicensing
        {
            get => this.store.GetValue("LogLicensing", false);
            set => this.store.SetValue("LogLicensing", value);
        }

        /// <summary>
        /// False when the key is missing.
        /// </summary>
        public bool LogTranslations
        {
            get => this.store.GetValue("LogTranslations", false);
            set => this.store.SetValue("LogTranslations", value);
        }

        /// <summary>
        /// Off unless set; written straight to the store.
        /// </summary>
        public bool LogAccountManager
        {
            get => this.store.GetValue("LogAccountManager", false);
            set => this.store.SetValue("LogAccountManager", value);
        }

        /// <summary>
        /// Off by default, like every other log switch in this group.
        /// </summary>
        public bool LogSecurity
        {
            get => this.store.GetValue("LogSecurity", false);
            set => this.store.SetValue("LogSecurity", value);
        }

        /// <summary>
        /// False when absent.
        /// </summary>
        public bool LogOperations
        {
            get => this.store.GetValue("LogOperations", false);
            set => this.store.SetValue("LogOperations", value);
        }

        /// <summary>
        /// Off unless stored as true.
        /// </summary>
        public bool LogMcp
        {
            get => this.store.GetValue("LogMcp", false);
            set => this.store.SetValue("LogMcp", value);
        }

        /// <summary>
        /// Independent of LogAIFeatures; each has its own key, both defaulting to false.
        /// </summary>
        public bool LogAIAssistant
        {
            get => this.store.GetValue("LogAIAssistant", false);
            set => this.store.SetValue("LogAIAssistant", value);
        }

        /// <summary>
        /// False when absent, written through.
        /// </summary>
        public bool LogAIFeatures
        {
            get => this.store.GetValue("LogAIFeatures", false);
            set => this.store.SetValue("LogAIFeatures", value);
        }

        /// <summary>
        /// Off by default.
        /// </summary>
        public bool LogWidget
        {
            get => this.store.GetValue("LogWidget", false);
            set => this.store.SetValue("LogWidget", value);
        }

        /// <summary>
        /// Off unless stored.
        /// </summary>
        public bool LogPushNotifications
        {
            get => this.store.GetValue("LogPushNotifications", false);
            set => this.store.SetValue("LogPushNotifications", value);
        }

        /// <summary>
        /// Off when absent.
        /// </summary>
        public bool LogExtendedApplicationInfo
        {
            get => this.store.GetValue("LogExtendedApplicationInfo", false);
            set => this.store.SetValue("LogExtendedApplicationInfo", value);
        }

        /// <summary>
        /// Off by default; independent of the EmSync bookkeeping keys the ValueStored handler
        /// manages.
        /// </summary>
        public bool LogEmSync
        {
            get => this.store.GetValue("LogEmSync", false);
            set => this.store.SetValue("LogEmSync", value);
        }

        /// <summary>
        /// Raw text behind MailPanelPositionOptions. The setter accepts any string, and the enum
        /// view reads unrecognised text as Right, the same as this default "right".
        /// </summary>
        public string MailPanelPosition
        {
            get => this.store.GetValue("MailPanelPosition", "right");
            set => this.store.SetValue("MailPanelPosition", value);
        }

        /// <summary>
        /// Raw text behind SidebarStateOptions, default "minimized"; the version-7 upgrade derives
        /// it from two older flags.
        /// </summary>
        public string SidebarState
        {
            get => this.store.GetValue("SidebarState", "minimized");
            set => this.store.SetValue("SidebarState", value);
        }

        /// <summary>
        /// True when absent; written without comparison.
        /// </summary>
        public bool AllowInCellEditing
        {
            get => this.store.GetValue("AllowInCellEditing", true);
            set => this.store.SetValue("AllowInCellEditing", value);
        }

        /// <summary>
        /// Grid lines are on by default.
        /// </summary>
        public bool ShowGridLinesInLists
        {
            get => this.store.GetValue("ShowGridLinesInLists", true);
            set => this.store.SetValue("ShowGridLinesInLists", value);
        }

        /// <summary>
        /// True unless stored otherwise.
        /// </summary>
        public bool UseAlternatingColorInLists
        {
            get => this.store.GetValue("UseAlternatingColorInLists", true);
            set => this.store.SetValue("UseAlternatingColorInLists", value);
        }

        /// <summary>
        /// Off by default, unlike the neighbouring list-display flags.
        /// </summary>
        public bool UseCategoryColorsForLists
        {
            get => this.store.GetValue("UseCategoryColorsForLists", false);
            set => this.store.SetValue("UseCategoryColorsForLists", value);
        }

        /// <summary>
        /// An integer with 37 as the fallback. No range check is made on write, so 0 or negative
        /// numbers are stored as given.
        /// </summary>
        public int ListsGroupHeight
        {
            get => this.store.GetValue("ListsGroupHeight", 37);
            set => this.store.SetValue("ListsGroupHeight", value);
        }

        /// <summary>
        /// Falls back to 21 when absent; stored as given.
        /// </summary>
        public int ListsMultilineLineHeight
        {
            get => this.store.GetValue("ListsMultilineLineHeight", 21);
            set => this.store.SetValue("ListsMultilineLineHeight", value);
        }

        /// <summary>
        /// Falls back to 32, larger than the multiline line height default of 21.
        /// </summary>
        public int ListsRowHeight
        {
            get => this.store.GetValue("ListsRowHeight", 32);
            set => this.store.SetValue("ListsRowHeight", value);
        }

        /// <summary>
        /// Folder rows fall back to 30, slightly below the 32 used for list rows.
        /// </summary>
        public int FolderListsRowHeight
        {
            get => this.store.GetValue("FolderListsRowHeight", 30);
            set => this.store.SetValue("FolderListsRowHeight", value);
        }

        /// <summary>
        /// Falls back to 7 when absent.
        /// </summary>
        public int FolderListsIndent
        {
            get => this.store.GetValue("FolderListsIndent", 7);
            set => this.store.SetValue("FolderListsIndent", value);
        }

        /// <summary>
        /// Empty text when no theme path is stored.
        /// </summary>
        public string ThemePath
        {
            get => this.store.GetValue("ThemePath", string.Empty);
            set => this.store.SetValue("ThemePath", value);
        }

        /// <summary>
        /// Answers "default" for a missing key; TryGetThemeStyle reads the same key without a
        /// fallback.
        /// </summary>
        public string ThemeStyle
        {
            get => this.store.GetValue("ThemeStyle", "default");
            set => this.store.SetValue("ThemeStyle", value);
        }

        /// <summary>
        /// The key is spelled "toolStripItems_HtmlEditor", so the stored name differs from the
        /// property name; empty when absent.
        /// </summary>
        public string ToolStripItemsHtmlEditor
        {
            get => this.store.GetValue("toolStripItems_HtmlEditor", string.Empty);
            set => this.store.SetValue("toolStripItems_HtmlEditor", value);
        }

        /// <summary>
        /// Stored under "toolStripItems_formSendMail", with a lower-case "form".
        /// </summary>
        public string ToolStripItemsFormSendMail
        {
            get => this.store.GetValue("toolStripItems_formSendMail", string.Empty);
            set => this.store.SetValue("toolStripItems_formSendMail", value);
        }

        /// <summary>
        /// Stored under "toolStripItems_Mail".
        /// </summary>
        public string ToolStripItemsMail
        {
            get => this.store.GetValue("toolStripItems_Mail", string.Empty);
            set => this.store.SetValue("toolStripItems_Mail", value);
        }

        /// <summary>
        /// Stored under "toolStripItems_Main_Mail".
        /// </summary>
        public string ToolStripItemsMainMail
        {
            get => this.store.GetValue("toolStripItems_Main_Mail", string.Empty);
            set => this.store.SetValue("toolStripItems_Main_Mail", value);
        }

        /// <summary>
        /// Stored under "ToolbarAlignment_Main", with "center" when absent.
        /// </summary>
        public string ToolbarAlignmentMain
        {
            get => this.store.GetValue("ToolbarAlignment_Main", "center");
            set => this.store.SetValue("ToolbarAlignment_Main", value);
        }

        /// <summary>
        /// Stored under "ToolbarAlignment_Other", also "center" by default.
        /// </summary>
        public string ToolbarAlignmentOther
        {
            get => this.store.GetValue("ToolbarAlignment_Other", "center");
            set => this.store.SetValue("ToolbarAlignment_Other", value);
        }

        /// <summary>
        /// Grouping is on unless stored false.
        /// </summary>
        public bool UseGroupsInCalendarView
        {
            get => this.store.GetValue("UseGroupsInCalendarView", true);
            set => this.store.SetValue("UseGroupsInCalendarView", value);
        }

        /// <summary>
        /// Falls back to 1000 when absent.
        /// </summary>
        public int CalendarShowBalloonInterval
        {
            get => this.store.GetValue("CalendarShowBalloonInterval", 1000);
            set => this.store.SetValue("CalendarShowBalloonInterval", value);
        }

        /// <summary>
        /// On by default; independent of the interval above.
        /// </summary>
        public bool CalendarShowBalloons
        {
            get => this.store.GetValue("CalendarShowBalloons", true);
            set => this.store.SetValue("CalendarShowBalloons", value);
        }

        /// <summary>
        /// Falls back to 15 when absent; any integer is accepted on write.
        /// </summary>
        public int CalendarGranularity
        {
            get => this.store.GetValue("CalendarGranularity", 15);
            set => this.store.SetValue("CalendarGranularity", value);
        }

        /// <summary>
        /// A free-text token, "Work Day Hours" by default, stored and returned unparsed.
        /// </summary>
        public string CalendarShowRange
        {
            get => this.store.GetValue("CalendarShowRange", "Work Day Hours");
            set => this.store.SetValue("CalendarShowRange", value);
        }

        public string GetCalendarSourceOfColor(string defaultValue)
        {
            // The caller supplies the fallback, so different callers may see different answers for
            // a missing key.
            return this.store.GetValue("CalendarSourceOfColor", defaultValue);
        }

        public void SetCalendarSourceOfColor(string value)
        {
            // Writes the text as given.
            this.store.SetValue("CalendarSourceOfColor", value);
        }

        public bool ShowWeekNumbers
        {
            // Off by default.
            get => this.store.GetValue("ShowWeekNumbers", false);
            set => this.store.SetValue("ShowWeekNumbers", value);
        }

        public bool GoToTodayWhenOpeningCalendar
        {
            // On unless stored false.
            get => this.store.GetValue("GoToTodayWhenOpeningCalendar", true);
            set => this.store.SetValue("GoToTodayWhenOpeningCalendar", value);
        }

        public int CalendarFirstDayOfWeek
        {
            // An integer with 0 as the fallback.
            get => this.store.GetValue("CalendarFirstDayOfWeek", 0);
            set => this.store.SetValue("CalendarFirstDayOfWeek", value);
        }

        public string CalendarFirstWeekOfYear
        {
            // Text token, "System" by default.
            get => this.store.GetValue("CalendarFirstWeekOfYear", "System");
            set => this.store.SetValue("CalendarFirstWeekOfYear", value);
        }

        public bool CalendarWorkDay1
        {
            // Same key as GetCalendarWorkDay(1). All seven days default to true when absent, so a
            // fresh store marks every day a work day.
            get => this.store.GetValue("CalendarWorkDay1", true);
            set => this.store.SetValue("CalendarWorkDay1", value);
        }

        public bool CalendarWorkDay2
        {
            // Same key as GetCalendarWorkDay(2); true when absent.
            get => this.store.GetValue("CalendarWorkDay2", true);
            set => this.store.SetValue("CalendarWorkDay2", value);
        }

        public bool CalendarWorkDay3
        {
            // Same key as GetCalendarWorkDay(3).
            get => this.store.GetValue("CalendarWorkDay3", true);
            set => this.store.SetValue("CalendarWorkDay3", value);
        }

        public bool CalendarWorkDay4
        {
            // Same key as GetCalendarWorkDay(4).
            get => this.store.GetValue("CalendarWorkDay4", true);
            set => this.store.SetValue("CalendarWorkDay4", value);
        }

        public bool CalendarWorkDay5
        {
            // Same key as GetCalendarWorkDay(5).
            get => this.store.GetValue("CalendarWorkDay5", true);
            set => this.store.SetValue("CalendarWorkDay5", value);
        }

        public bool CalendarWorkDay6
        {
            // Same key as GetCalendarWorkDay(6); also true by default.
            get => this.store.GetValue("CalendarWorkDay6", true);
            set => this.store.SetValue("CalendarWorkDay6", value);
        }

        public bool CalendarWorkDay7
        {
            // Same key as GetCalendarWorkDay(7); also true by default.
            get => this.store.GetValue("CalendarWorkDay7", true);
            set => this.store.SetValue("CalendarWorkDay7", value);
        }

        public string WorkDayEnd
        {
            // Kept as unparsed text, "18:00" when absent.
            get => this.store.GetValue("WorkDayEnd", "18:00");
            set => this.store.SetValue("WorkDayEnd", value);
        }

        public string WorkDayStart
        {
            // The default "8:00" has a one-digit hour, while the end default "18:00" has two, so
            // readers that parse these see both widths.
            get => this.store.GetValue("WorkDayStart", "8:00");
            set => this.store.SetValue("WorkDayStart", value);
        }

        public bool GetEnableWeather(bool defaultValue)
        {
            // The caller supplies the fallback for a missing key.
            return this.store.GetValue("EnableWeather", defaultValue);
        }

        public void SetEnableWeather(bool value)
        {
            // Writes the flag under "EnableWeather".
            this.store.SetValue("EnableWeather", value);
        }

        public bool TryGetUseCelsiusWeatherFormat(out bool value)
        {
            // Returns false when no unit choice has been stored, letting callers supply their own
            // default.
            return this.store.TryGetValue("UseCelsiusWeatherFormat", out value);
        }

        public void SetUseCelsiusWeatherFormat(bool value)
        {
            // Once written, the TryGet form above returns true.
            this.store.SetValue("UseCelsiusWeatherFormat", value);
        }

        public bool UseAvatarLookup
        {
            // On unless stored false.
            get => this.store.GetValue("UseAvatarLookup", true);
            set => this.store.SetValue("UseAvatarLookup", value);
        }

        public bool ShowMonogramAvatars
        {
            // On by default.
            get => this.store.GetValue("ShowMonogramAvatars", true);
            set => this.store.SetValue("ShowMonogramAvatars", value);
        }

        public bool UseGroupsInContactsView
        {
            // Grouping in the contacts view is on unless stored false.
            get => this.store.GetValue("UseGroupsInContactsView", true);
            set => this.store.SetValue("UseGroupsInContactsView", value);
        }

        public string InlinedTagsInCompactContactList
        {
            // Raw text behind InlinedTagsInCompactContactListOptions, "full" when absent.
            get => this.store.GetValue("InlinedTagsInCompactContactList", "full");
            set => this.store.SetValue("InlinedTagsInCompactContactList", value);
        }

        public bool ShowAvatarsInContactList
        {
            // On by default.
            get => this.store.GetValue("ShowAvatarsInContactList", true);
            set => this.store.SetValue("ShowAvatarsInContactList", value);
        }

        public string ContactFileAsType
        {
            // Raw text behind ContactFileAsTypeOptions; the default "Surname,Name" is also that
            // view's fallback for unknown text.
            get => this.store.GetValue("ContactFileAsType", "Surname,Name");
            set => this.store.SetValue("ContactFileAsType", value);
        }

        public bool AskAfterDroppingFolder
        {
            // Confirmation prompts in this group all default to true, so each asks until it is
            // turned off.
            get => this.store.GetValue("AskAfterDroppingFolder", true);
            set => this.store.SetValue("AskAfterDroppingFolder", value);
        }

        public bool AskBeforeApplyingRule
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeApplyingRule", true);
            set => this.store.SetValue("AskBeforeApplyingRule", value);
        }

        public bool AskBeforeDeletingContact
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeDeletingContact", true);
            set => this.store.SetValue("AskBeforeDeletingContact", value);
        }

        public bool AskBeforeDeletingEvent
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeDeletingEvent", true);
            set => this.store.SetValue("AskBeforeDeletingEvent", value);
        }

        public bool AskBeforeDeletingFolder
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeDeletingFolder", true);
            set => this.store.SetValue("AskBeforeDeletingFolder", value);
        }

        public bool AskBeforeDeletingMail
        {
            // Independent of the permanent-delete prompt below, which has its own key.
            get => this.store.GetValue("AskBeforeDeletingMail", true);
            set => this.store.SetValue("AskBeforeDeletingMail", value);
        }

        public bool AskBeforeDeletingMailPermanently
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeDeletingMailPermanently", true);
            set => this.store.SetValue("AskBeforeDeletingMailPermanently", value);
        }

        public bool AskBeforeDeletingTask
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeDeletingTask", true);
            set => this.store.SetValue("AskBeforeDeletingTask", value);
        }

        public bool AskBeforeEmptyingFolder
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeEmptyingFolder", true);
            set => this.store.SetValue("AskBeforeEmptyingFolder", value);
        }

        public bool AskBeforeMailModification
        {
            // True when absent.
            get => this.store.GetValue("AskBeforeMailModification", true);
            set => this.store.SetValue("AskBeforeMailModification", value);
        }

        public string ConversationActionDefaultAction
        {
            // Raw text behind ConversationActionDefaultActionOptions; the empty default reads
            // there as Ask.
            get => this.store.GetValue("ConversationActionDefaultAction", string.Empty);
            set => this.store.SetValue("ConversationActionDefaultAction", value);
        }

        public string MoveToSpamDefaultAction
        {
            // Raw text behind MoveToSpamDefaultActionOptions; empty when absent, which reads there
            // as Ask.
            get => this.store.GetValue("MoveToSpamDefaultAction", string.Empty);
            set => this.store.SetValue("MoveToSpamDefaultAction", value);
        }

        public int MailComposeSelectedAccountPolicy
        {
            // Raw int behind MailComposeSelectedAccountPolicyOptions, 0 when absent.
            get => this.store.GetValue("MailComposeSelectedAccountPolicy", 0);
            set => this.store.SetValue("MailComposeSelectedAccountPolicy", value);
        }

        public bool NotifyLargeMessageOnSend
        {
            // On by default; the threshold lives in the separate NotifyLargeMessageOnSendSize key.
            get => this.store.GetValue("NotifyLargeMessageOnSend", true);
            set => this.store.SetValue("NotifyLargeMessageOnSend", value);
        }

        public int NotifyLargeMessageOnSendSize
        {
            // Falls back to 10; stored as given with no range check.
            get => this.store.GetValue("NotifyLargeMessageOnSendSize", 10);
            set => this.store.SetValue("NotifyLargeMessageOnSendSize", value);
        }

        public bool NotifyMissingAttachment
        {
            // On unless stored false.
            get => this.store.GetValue("NotifyMissingAttachment", true);
            set => this.store.SetValue("NotifyMissingAttachment", value);
        }

        public bool NotifySubjectNotSetOnSend
        {
            // On unless stored false.
            get => this.store.GetValue("NotifySubjectNotSetOnSend", true);
            set => this.store.SetValue("NotifySubjectNotSetOnSend", value);
        }

        public bool NotifyWhenGroupHeaderIsSelected
        {
            // On by default.
            get => this.store.GetValue("NotifyWhenGroupHeaderIsSelected", true);
            set => this.store.SetValue("NotifyWhenGroupHeaderIsSelected", value);
        }

        public bool NotifyGmailThrottling
        {
            // On by default.
            get => this.store.GetValue("NotifyGmailThrottling", true);
            set => this.store.SetValue("NotifyGmailThrottling", value);
        }

        public bool CloseToTray
        {
            // Off by default.
            get => this.store.GetValue("CloseToTray", false);
            set => this.store.SetValue("CloseToTray", value);
        }

        public bool EmptyTrashOnExit
        {
            // Off by default; EmptyTrashOnExitPending is a separate key.
            get => this.store.GetValue("EmptyTrashOnExit", false);
            set => this.store.SetValue("EmptyTrashOnExit", value);
        }

        public bool DeleteSpamOnExit
        {
            // Off by default; the version-8 upgrade sets it from whether
            // DeleteSpamOnExitOlderThanDays was above 0.
            get => this.store.GetValue("DeleteSpamOnExit", false);
            set => this.store.SetValue("DeleteSpamOnExit", value);
        }

        public int DeleteSpamOnExitOlderThanDays
        {
            // Falls back to -1; the version-8 upgrade treats values of 0 or below as "off".
            get => this.store.GetValue("DeleteSpamOnExitOlderThanDays", -1);
            set => this.store.SetValue("DeleteSpamOnExitOlderThanDays", value);
        }

        public int GoOnStartup
        {
            // An integer, 0 when absent.
            get => this.store.GetValue("GoOnStartup", 0);
            set => this.store.SetValue("GoOnStartup", value);
        }

        public bool MinimizeToTray
        {
            // Off by default.
            get => this.store.GetValue("MinimizeToTray", false);
            set => this.store.SetValue("MinimizeToTray", value);
        }

        public bool ShowInboxesFolder
        {
            // On unless stored false.
            get => this.store.GetValue("ShowInboxesFolder", true);
            set => this.store.SetValue("ShowInboxesFolder", value);
        }

        public bool ShowGlobalFolders
        {
            // On by default.
            get => this.store.GetValue("ShowGlobalFolders", true);
            set => this.store.SetValue("ShowGlobalFolders", value);
        }

        public bool IncludeLocalFoldersInFilteredGlobalFolders
        {
            // On by default.
            get => this.store.GetValue("IncludeLocalFoldersInFilteredGlobalFolders", true);
            set => this.store.SetValue("IncludeLocalFoldersInFilteredGlobalFolders", value);
        }

        public bool LocalFoldersContactProviderEnabled
        {
            // Off by default, unlike the folder-visibility flags around it.
            get => this.store.GetValue("LocalFoldersContactProviderEnabled", false);
            set => this.store.SetValue("LocalFoldersContactProviderEnabled", value);
        }

        public bool ShowLocalFolders
        {
            // On by default.
            get => this.store.GetValue("ShowLocalFolders", true);
            set => this.store.SetValue("ShowLocalFolders", value);
        }

        public string GetStartupFolder(string defaultValue)
        {
            // Caller-supplied fallback for a missing key.
            return this.store.GetValue("StartupFolder", defaultValue);
        }

        public void SetStartupFolder(string value)
        {
            // Writes the folder text as given.
            this.store.SetValue("StartupFolder", value);
        }

        public bool HideOperationsOnSendAndReceive
        {
            // On by default, while ShowOperationsOnSendAndReceive, a separate key, defaults to
            // off; the two are stored independently.
            get => this.store.GetValue("HideOperationsOnSendAndReceive", true);
            set => this.store.SetValue("HideOperationsOnSendAndReceive", value);
        }

        public bool ShowOperationsOnSendAndReceive
        {
            // Off by default.
            get => this.store.GetValue("ShowOperationsOnSendAndReceive", false);
            set => this.store.SetValue("ShowOperationsOnSendAndReceive", value);
        }

        public bool ShowWindowWhenErrorOccurs
        {
            // On by default.
            get => this.store.GetValue("ShowWindowWhenErrorOccurs", true);
            set => this.store.SetValue("ShowWindowWhenErrorOccurs", value);
        }

        public bool CheckForNewMessages
        {
            // On by default.
            get => this.store.GetValue("CheckForNewMessages", true);
            set => this.store.SetValue("CheckForNewMessages", value);
        }

        public bool CheckForNewMessagesInBackground
        {
            // On by default, independent of the foreground flag above.
            get => this.store.GetValue("CheckForNewMessagesInBackground", true);
            set => this.store.SetValue("CheckForNewMessagesInBackground", value);
        }

        public int CheckForNewMessagesFrequency
        {
            // Falls back to 10; any integer is stored as given.
            get => this.store.GetValue("CheckForNewMessagesFrequency", 10);
            set => this.store.SetValue("CheckForNewMessagesFrequency", value);
        }

        public bool SendAndReceiveOnStartup
        {
            // Default true; ReceivePOP3OnStartup reads and writes this same key.
            get => this.store.GetValue("SendAndReceiveOnStartup", true);
            set => this.store.SetValue("SendAndReceiveOnStartup", value);
        }

        public string GetCulture(string defaultValue)
        {
            // Caller-supplied fallback, so each caller chooses what a missing culture means.
            return this.store.GetValue("Culture", defaultValue);
        }

        public void SetCulture(string value)
        {
            // Writes the culture text unvalidated.
            this.store.SetValue("Culture", value);
        }

        public bool GetNotificationReminderSound(bool defaultValue)
        {
            // Caller-supplied fallback for a missing key.
            return this.store.GetValue("NotificationReminderSound", defaultValue);
        }

        public void SetNotificationReminderSound(bool value)
        {
            // Writes the flag under "NotificationReminderSound".
            this.store.SetValue("NotificationReminderSound", value);
        }

        public bool NotificationsDisableFullscreen
        {
            // Stored under "Notifications_DisableFullscreen", with an underscore the property name
            // lacks; true when absent.
            get => this.store.GetValue("Notifications_DisableFullscreen", true);
            set => this.store.SetValue("Notifications_DisableFullscreen", value);
        }

        public bool NotificationsDisableWhileActivePopup
        {
            // Stored under "Notifications_DisableWhileActivePopup".
            get => this.store.GetValue("Notifications_DisableWhileActivePopup", true);
            set => this.store.SetValue("Notifications_DisableWhileActivePopup", value);
        }

        public bool NotificationsDisableWhileActiveSound
        {
            // Stored under "Notifications_DisableWhileActiveSound".
            get => this.store.GetValue("Notifications_DisableWhileActiveSound", true);
            set => this.store.SetValue("Notifications_DisableWhileActiveSound", value);
        }

        public bool NotificationsHideAfterTimeout
        {
            // On by default; the duration is the separate NotificationsHideTimeout key.
            get => this.store.GetValue("NotificationsHideAfterTimeout", true);
            set => this.store.SetValue("NotificationsHideAfterTimeout", value);
        }

        public int NotificationsHideTimeout
        {
            // Falls back to 6000 when absent.
            get => this.store.GetValue("NotificationsHideTimeout", 6000);
            set => this.store.SetValue("NotificationsHideTimeout", value);
        }

        public int GroupNewMailNotificationsOver
        {
            // Falls back to 5 when absent.
            get => this.store.GetValue("GroupNewMailNotificationsOver", 5);
            set => this.store.SetValue("GroupNewMailNotificationsOver", value);
        }

        public bool GroupNewMailNotificationsByAccount
        {
            // Off by default.
            get => this.store.GetValue("GroupNewMailNotificationsByAccount", false);
            set => this.store.SetValue("GroupNewMailNotificationsByAccount", value);
        }

        public string? DefaultMailNotificationClassificationBlacklist
        {
            // The (string)null cast fixes the generic argument to string, since a bare null gives
            // the compiler nothing to infer T from; a missing key reads as null.
            get => this.store.GetValue("DefaultMailNotificationClassificationBlacklist", (string)null);
            set => this.store.SetValue("DefaultMailNotificationClassificationBlacklist", value);
        }

        public string? DefaultMailNotificationActions
        {
            // Null when absent, through the same typed-null fallback.
            get => this.store.GetValue("DefaultMailNotificationActions", (string)null);
            set => this.store.SetValue("DefaultMailNotificationActions", value);
        }

        public bool UseSystemNotificationCenter
        {
            // On by default.
            get => this.store.GetValue("UseSystemNotificationCenter", true);
            set => this.store.SetValue("UseSystemNotificationCenter", value);
        }

        public string? StartupPasswordHash
        {
            // Declared nullable, but a missing key reads as an empty string, not null.
            get => this.store.GetValue("StartupPasswordHash", string.Empty);
            set => this.store.SetValue("StartupPasswordHash", value);
        }

        public string? StartupPinHash
        {
            // Like StartupPasswordHash, absent reads as an empty string.
            get => this.store.GetValue("StartupPinHash", string.Empty);
            set => this.store.SetValue("StartupPinHash", value);
        }

        public bool TryGetAppInactivityLockscreenTimeout(out int value)
        {
            // Returns false when no timeout is stored; AppInactivityLockscreenTimeoutOrNull builds
            // its null case on this.
            return this.store.TryGetValue("AppInactivityLockscreenTimeout", out value);
        }

        public void SetAppInactivityLockscreenTimeout(int value)
        {
            // Writes without the equality check the OrNull setter performs, and there is no way to
            // delete the key through this method.
            this.store.SetValue("AppInactivityLockscreenTimeout", value);
        }

        public bool UsePasswordProtectedStartup
        {
            // Off by default.
            get => this.store.GetValue("UsePasswordProtectedStartup", false);
            set => this.store.SetValue("UsePasswordProtectedStartup", value);
        }

        public bool DisableScreenCapture
        {
            // Off by default.
            get => this.store.GetValue("DisableScreenCapture", false);
            set => this.store.SetValue("DisableScreenCapture", value);
        }

        public bool PrintMailOnSeparatePage
        {
            // Off by default.
            get => this.store.GetValue("PrintMailOnSeparatePage", false);
            set => this.store.SetValue("PrintMailOnSeparatePage", value);
        }

        public bool PrintUserNameInHeader
        {
            // Off by default.
            get => this.store.GetValue("PrintUserNameInHeader", false);
            set => this.store.SetValue("PrintUserNameInHeader", value);
        }

        public string SpellCheckerFile
        {
            // File name text, "en-US.dic" when absent, shared as a default with the two
            // spell-checker file keys below.
            get => this.store.GetValue("SpellCheckerFile", "en-US.dic");
            set => this.store.SetValue("SpellCheckerFile", value);
        }

        public int GetSpellCheckerType(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SpellCheckerType", defaultValue);
        }

        public void SetSpellCheckerType(int value)
        {
            // Writes the type number as given.
            this.store.SetValue("SpellCheckerType", value);
        }

        public bool UseSpellchecker
        {
            // On by default.
            get => this.store.GetValue("UseSpellchecker", true);
            set => this.store.SetValue("UseSpellchecker", value);
        }

        public string SpellCheckerIMFile
        {
            // Separate file key with the same "en-US.dic" default.
            get => this.store.GetValue("SpellCheckerIMFile", "en-US.dic");
            set => this.store.SetValue("SpellCheckerIMFile", value);
        }

        public int GetSpellCheckerIMType(int defaultValue)
        {
            // Caller-supplied fallback, independent of GetSpellCheckerType.
            return this.store.GetValue("SpellCheckerIMType", defaultValue);
        }

        public void SetSpellCheckerIMType(int value)
        {
            // Writes the chat spell-checker type.
            this.store.SetValue("SpellCheckerIMType", value);
        }

        public bool UseIMSpellchecker
        {
            // On by default.
            get => this.store.GetValue("UseIMSpellchecker", true);
            set => this.store.SetValue("UseIMSpellchecker", value);
        }

        public string SpellCheckerComposeFile
        {
            // Third file key, again "en-US.dic" by default.
            get => this.store.GetValue("SpellCheckerComposeFile", "en-US.dic");
            set => this.store.SetValue("SpellCheckerComposeFile", value);
        }

        public int GetSpellCheckerComposeType(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SpellCheckerComposeType", defaultValue);
        }

        public void SetSpellCheckerComposeType(int value)
        {
            // Writes the compose spell-checker type.
            this.store.SetValue("SpellCheckerComposeType", value);
        }

        public bool UseComposeSpellchecker
        {
            // On by default.
            get => this.store.GetValue("UseComposeSpellchecker", true);
            set => this.store.SetValue("UseComposeSpellchecker", value);
        }

        public bool AutoAcceptIncomingFiles
        {
            // Off by default.
            get => this.store.GetValue("AutoAcceptIncomingFiles", false);
            set => this.store.SetValue("AutoAcceptIncomingFiles", value);
        }

        /// <summary>
        /// Gets or sets the time in minutes for automatic away status.
        /// </summary>
        public int AutoAwayInterval
        {
            // Falls back to 5 when absent; AutoNAInterval's default of 20 is larger, so the
            // default order is away first.
            get => this.store.GetValue("AutoAwayInterval", 5);
            set => this.store.SetValue("AutoAwayInterval", value);
        }

        /// <summary>
        /// Gets or sets the time in minutes for automatic N/A status.
        /// </summary>
        public int AutoNAInterval
        {
            // Falls back to 20; no check keeps it above AutoAwayInterval.
            get => this.store.GetValue("AutoNAInterval", 20);
            set => this.store.SetValue("AutoNAInterval", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatically set away and N/A status when inactive.
        /// </summary>
        public bool AutoStatusChanging
        {
            // On by default.
            get => this.store.GetValue("AutoStatusChanging", true);
            set => this.store.SetValue("AutoStatusChanging", value);
        }

        public bool SendMessageOnEnter
        {
            // On by default.
            get => this.store.GetValue("SendMessageOnEnter", true);
            set => this.store.SetValue("SendMessageOnEnter", value);
        }

        public bool ShowQuickAnswerInNotification
        {
            // On by default.
            get => this.store.GetValue("ShowQuickAnswerInNotification", true);
            set => this.store.SetValue("ShowQuickAnswerInNotification", value);
        }

        public int ArchiveOlderThan
        {
            // Falls back to 21 when absent.
            get => this.store.GetValue("ArchiveOlderThan", 21);
            set => this.store.SetValue("ArchiveOlderThan", value);
        }

        public int ArchivingInterval
        {
            // Falls back to 7 when absent.
            get => this.store.GetValue("ArchivingInterval", 7);
            set => this.store.SetValue("ArchivingInterval", value);
        }

        public bool AskBeforeArchiving
        {
            // On by default.
            get => this.store.GetValue("AskBeforeArchiving", true);
            set => this.store.SetValue("AskBeforeArchiving", value);
        }

        public bool AutomaticArchivingEnabled
        {
            // Off by default, so archiving intervals apply only once this is stored as true.
            get => this.store.GetValue("AutomaticArchivingEnabled", false);
            set => this.store.SetValue("AutomaticArchivingEnabled", value);
        }

        public bool AutoSaveToDrafts
        {
            // On by default.
            get => this.store.GetValue("AutoSaveToDrafts", true);
            set => this.store.SetValue("AutoSaveToDrafts", value);
        }

        public int AutoSaveToDraftsInterval
        {
            // Falls back to 3 when absent.
            get => this.store.GetValue("AutoSaveToDraftsInterval", 3);
            set => this.store.SetValue("AutoSaveToDraftsInterval", value);
        }

        public bool CapitalizeFirstLetters
        {
            // Off by default.
            get => this.store.GetValue("CapitalizeFirstLetters", false);
            set => this.store.SetValue("CapitalizeFirstLetters", value);
        }

        public bool AutomaticLists
        {
            // On by default.
            get => this.store.GetValue("AutomaticLists", true);
            set => this.store.SetValue("AutomaticLists", value);
        }

        public bool CompleteAddresses
        {
            // On by default.
            get => this.store.GetValue("CompleteAddresses", true);
            set => this.store.SetValue("CompleteAddresses", value);
        }

        public bool ShowCCBCCInEditor
        {
            // Off by default.
            get => this.store.GetValue("ShowCCBCCInEditor", false);
            set => this.store.SetValue("ShowCCBCCInEditor", value);
        }

        public int NewMailFormat
        {
            // An integer format code, 0 when absent.
            get => this.store.GetValue("NewMailFormat", 0);
            set => this.store.SetValue("NewMailFormat", value);
        }

        public int ReplyMailFormat
        {
            // Separate from NewMailFormat, also 0 when absent.
            get => this.store.GetValue("ReplyMailFormat", 0);
            set => this.store.SetValue("ReplyMailFormat", value);
        }

        public string GetDefaultSendMessageFont(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("DefaultSendMessageFont", defaultValue);
        }

        public void SetDefaultSendMessageFont(string value)
        {
            // Writes the font text as given.
            this.store.SetValue("DefaultSendMessageFont", value);
        }

        public string GetDefaultSendMessageFontInvariant(string defaultValue)
        {
            // Separate key from DefaultSendMessageFont, with its own caller-supplied fallback.
            return this.store.GetValue("DefaultSendMessageFontInvariant", defaultValue);
        }

        public void SetDefaultSendMessageFontInvariant(string value)
        {
            // Writes the invariant font text.
            this.store.SetValue("DefaultSendMessageFontInvariant", value);
        }

        public int DefaultPasteFormat
        {
            // An integer, 0 when absent.
            get => this.store.GetValue("DefaultPasteFormat", 0);
            set => this.store.SetValue("DefaultPasteFormat", value);
        }

        public bool CreateRecipientsHistory
        {
            // On by default.
            get => this.store.GetValue("CreateRecipientsHistory", true);
            set => this.store.SetValue("CreateRecipientsHistory", value);
        }

        public bool ShowAliasesInSubmenu
        {
            // On by default.
            get => this.store.GetValue("ShowAliasesInSubmenu", true);
            set => this.store.SetValue("ShowAliasesInSubmenu", value);
        }

        public bool SpellcheckBeforeSend
        {
            // Off by default.
            get => this.store.GetValue("SpellcheckBeforeSend", false);
            set => this.store.SetValue("SpellcheckBeforeSend", value);
        }

        public string ConversationsMode
        {
            // Raw text behind ConversationsModeOptions; the default "everywhere" reads there as
            // Everywhere.
            get => this.store.GetValue("ConversationsMode", "everywhere");
            set => this.store.SetValue("ConversationsMode", value);
        }

        public bool AlwaysUseCompactLayoutInMailView
        {
            // On by default.
            get => this.store.GetValue("AlwaysUseCompactLayoutInMailView", true);
            set => this.store.SetValue("AlwaysUseCompactLayoutInMailView", value);
        }

        public int EmailSortOrder
        {
            // An integer, 2 when absent.
            get => this.store.GetValue("EmailSortOrder", 2);
            set => this.store.SetValue("EmailSortOrder", value);
        }

        public int MailViewCompactLayoutWidth
        {
            // Falls back to 600, the same default as NoteViewCompactLayoutWidth.
            get => this.store.GetValue("MailViewCompactLayoutWidth", 600);
            set => this.store.SetValue("MailViewCompactLayoutWidth", value);
        }

        public bool ShowCompleteDate
        {
            // Off by default.
            get => this.store.GetValue("ShowCompleteDate", false);
            set => this.store.SetValue("ShowCompleteDate", value);
        }

        public bool UseCompactLayoutInMailViewForSmallWidth
        {
            // On by default.
            get => this.store.GetValue("UseCompactLayoutInMailViewForSmallWidth", true);
            set => this.store.SetValue("UseCompactLayoutInMailViewForSmallWidth", value);
        }

        public bool UseGroupsInMailView
        {
            // On by default.
            get => this.store.GetValue("UseGroupsInMailView", true);
            set => this.store.SetValue("UseGroupsInMailView", value);
        }

        public bool ShowMailClassificationTabs
        {
            // On by default.
            get => this.store.GetValue("ShowMailClassificationTabs", true);
            set => this.store.SetValue("ShowMailClassificationTabs", value);
        }

        public string? DefaultMailClassificationTab
        {
            // Null when absent, through a typed-null fallback.
            get => this.store.GetValue("DefaultMailClassificationTab", (string)null);
            set => this.store.SetValue("DefaultMailClassificationTab", value);
        }

        public string DefaultMailClassificationTabsGmail
        {
            // Raw text behind DefaultMailClassificationTabsGmailOptions; its default is the
            // GmailStyle member name, the only one of the three tab keys that starts there.
            get => this.store.GetValue("DefaultMailClassificationTabsGmail", nameof(MailClassificationTabsDefaultOptions.GmailStyle));
            set => this.store.SetValue("DefaultMailClassificationTabsGmail", value);
        }

        public string? DefaultCustomMailClassificationTabsGmail
        {
            // Null when absent.
            get => this.store.GetValue("DefaultCustomMailClassificationTabsGmail", (string)null);
            set => this.store.SetValue("DefaultCustomMailClassificationTabsGmail", value);
        }

        public string DefaultMailClassificationTabsNonGmail
        {
            // Raw text behind DefaultMailClassificationTabsNonGmailOptions, defaulting to the
            // OutlookStyle name.
            get => this.store.GetValue("DefaultMailClassificationTabsNonGmail", nameof(MailClassificationTabsDefaultOptions.OutlookStyle));
            set => this.store.SetValue("DefaultMailClassificationTabsNonGmail", value);
        }

        public string? DefaultCustomMailClassificationTabsNonGmail
        {
            // Null when absent.
            get => this.store.GetValue("DefaultCustomMailClassificationTabsNonGmail", (string)null);
            set => this.store.SetValue("DefaultCustomMailClassificationTabsNonGmail", value);
        }

        public string DefaultMailClassificationTabsGlobalFolders
        {
            // Raw text behind DefaultMailClassificationTabsGlobalFoldersOptions, also defaulting
            // to the OutlookStyle name.
            get => this.store.GetValue("DefaultMailClassificationTabsGlobalFolders", nameof(MailClassificationTabsDefaultOptions.OutlookStyle));
            set => this.store.SetValue("DefaultMailClassificationTabsGlobalFolders", value);
        }

        public string? DefaultCustomMailClassificationTabsGlobalFolders
        {
            // Null when absent.
            get => this.store.GetValue("DefaultCustomMailClassificationTabsGlobalFolders", (string)null);
            set => this.store.SetValue("DefaultCustomMailClassificationTabsGlobalFolders", value);
        }

        public string MailClassificationTabsCountStyle
        {
            // Raw text behind MailClassificationTabsCountStyleOptions, "badge" when absent.
            get => this.store.GetValue("MailClassificationTabsCountStyle", "badge");
            set => this.store.SetValue("MailClassificationTabsCountStyle", value);
        }

        public bool MailClassificationTabsRecentCount
        {
            // On by default.
            get => this.store.GetValue("MailClassificationTabsRecentCount", true);
            set => this.store.SetValue("MailClassificationTabsRecentCount", value);
        }

        public bool MailClassificationTabsUnreadCount
        {
            // Off by default, the reverse of the recent-count flag above.
            get => this.store.GetValue("MailClassificationTabsUnreadCount", false);
            set => this.store.SetValue("MailClassificationTabsUnreadCount", value);
        }

        public bool AskBeforeMailReclassification
        {
            // On by default.
            get => this.store.GetValue("AskBeforeMailReclassification", true);
            set => this.store.SetValue("AskBeforeMailReclassification", value);
        }

        public string GetDefaultMessageFont(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("DefaultMessageFont", defaultValue);
        }

        public void SetDefaultMessageFont(string value)
        {
            // Writes the font text as given.
            this.store.SetValue("DefaultMessageFont", value);
        }

        public string GetDefaultMessageFontInvariant(string defaultValue)
        {
            // Separate key from DefaultMessageFont, with its own fallback.
            return this.store.GetValue("DefaultMessageFontInvariant", defaultValue);
        }

        public void SetDefaultMessageFontInvariant(string value)
        {
            // Writes the invariant font text.
            this.store.SetValue("DefaultMessageFontInvariant", value);
        }

        public string DefaultMessageBackgroudColor
        {
            // The key keeps the spelling "Backgroud"; "#FFFFFF" when absent.
            get => this.store.GetValue("DefaultMessageBackgroudColor", "#FFFFFF");
            set => this.store.SetValue("DefaultMessageBackgroudColor", value);
        }

        public string DefaultMessageTextColor
        {
            // "#000000" when absent.
            get => this.store.GetValue("DefaultMessageTextColor", "#000000");
            set => this.store.SetValue("DefaultMessageTextColor", value);
        }

        public bool UsePreferredFontForFixedPlainText
        {
            // On by default.
            get => this.store.GetValue("UsePreferredFontForFixedPlainText", true);
            set => this.store.SetValue("UsePreferredFontForFixedPlainText", value);
        }

        public bool CloseMessageWindowAfterDelete
        {
            // Off by default.
            get => this.store.GetValue("CloseMessageWindowAfterDelete", false);
            set => this.store.SetValue("CloseMessageWindowAfterDelete", value);
        }

        public int MarkInterval
        {
            // Falls back to 1 when absent.
            get => this.store.GetValue("MarkInterval", 1);
            set => this.store.SetValue("MarkInterval", value);
        }

        public bool OpenLinksInExternalApp
        {
            // On by default.
            get => this.store.GetValue("OpenLinksInExternalApp", true);
            set => this.store.SetValue("OpenLinksInExternalApp", value);
        }

        public bool MarkMessagesRead
        {
            // On by default.
            get => this.store.GetValue("MarkMessagesRead", true);
            set => this.store.SetValue("MarkMessagesRead", value);
        }

        public bool MarkMessagesRecent
        {
            // On by default.
            get => this.store.GetValue("MarkMessagesRecent", true);
            set => this.store.SetValue("MarkMessagesRecent", value);
        }

        public bool MarkMessagesReadSeparateWindow
        {
            // On by default.
            get => this.store.GetValue("MarkMessagesReadSeparateWindow", true);
            set => this.store.SetValue("MarkMessagesReadSeparateWindow", value);
        }

        public bool MarkMessagesReadMovedToTrash
        {
            // Off by default.
            get => this.store.GetValue("MarkMessagesReadMovedToTrash", false);
            set => this.store.SetValue("MarkMessagesReadMovedToTrash", value);
        }

        public bool MarkMessagesReadMovedToSpam
        {
            // Off by default.
            get => this.store.GetValue("MarkMessagesReadMovedToSpam", false);
            set => this.store.SetValue("MarkMessagesReadMovedToSpam", value);
        }

        public bool ReadInPlaintext
        {
            // Off by default.
            get => this.store.GetValue("ReadInPlaintext", false);
            set => this.store.SetValue("ReadInPlaintext", value);
        }

        public bool ReplaceEmoticonsOnRead
        {
            // Off by default.
            get => this.store.GetValue("ReplaceEmoticonsOnRead", false);
            set => this.store.SetValue("ReplaceEmoticonsOnRead", value);
        }

        public bool ShowEmailAddressInHeader
        {
            // Off by default.
            get => this.store.GetValue("ShowEmailAddressInHeader", false);
            set => this.store.SetValue("ShowEmailAddressInHeader", value);
        }

        public bool ShowNameFromContact
        {
            // On by default.
            get => this.store.GetValue("ShowNameFromContact", true);
            set => this.store.SetValue("ShowNameFromContact", value);
        }

        public bool EnableEmailFadeInAnimation
        {
            // On by default; IsEnableEmailFadeInAnimationSet tells whether this key was ever
            // stored.
            get => this.store.GetValue("EnableEmailFadeInAnimation", true);
            set => this.store.SetValue("EnableEmailFadeInAnimation", value);
        }

        public string MessageHeaderStyleRightLayout
        {
            // Text token, "normal" by default.
            get => this.store.GetValue("MessageHeaderStyleRightLayout", "normal");
            set => this.store.SetValue("MessageHeaderStyleRightLayout", value);
        }

        public string MessageHeaderStyleBottomLayout
        {
            // "compact" by default, unlike the right layout.
            get => this.store.GetValue("MessageHeaderStyleBottomLayout", "compact");
            set => this.store.SetValue("MessageHeaderStyleBottomLayout", value);
        }

        public string MessageHeaderStyleSeparateWindow
        {
            // "normal" by default.
            get => this.store.GetValue("MessageHeaderStyleSeparateWindow", "normal");
            set => this.store.SetValue("MessageHeaderStyleSeparateWindow", value);
        }

        public string MessageHeaderStylePreviewPopup
        {
            // "compact" by default.
            get => this.store.GetValue("MessageHeaderStylePreviewPopup", "compact");
            set => this.store.SetValue("MessageHeaderStylePreviewPopup", value);
        }

        public bool AlwaysRequestDeliveryReceipt
        {
            // Off by default.
            get => this.store.GetValue("AlwaysRequestDeliveryReceipt", false);
            set => this.store.SetValue("AlwaysRequestDeliveryReceipt", value);
        }

        public bool AlwaysRequestReceipt
        {
            // Off by default.
            get => this.store.GetValue("AlwaysRequestReceipt", false);
            set => this.store.SetValue("AlwaysRequestReceipt", value);
        }

        public int ReturningRequestMode
        {
            // An integer, 2 when absent.
            get => this.store.GetValue("ReturningRequestMode", 2);
            set => this.store.SetValue("ReturningRequestMode", value);
        }

        public bool TryGetForwardHeaderCustomStyle(out string value)
        {
            // False when no custom style is stored; the ForwardHeaderCustomStyle property in the
            // other part of this class reads the same key with an empty-string fallback.
            return this.store.TryGetValue("ForwardHeaderCustomStyle", out value);
        }

        public void SetForwardHeaderCustomStyle(string value)
        {
            // Writes the key that both readers share.
            this.store.SetValue("ForwardHeaderCustomStyle", value);
        }

        public bool TryGetForwardHeaderCustomHtmlStyle(out string value)
        {
            // False when absent; a separate key from the plain-text style.
            return this.store.TryGetValue("ForwardHeaderCustomHtmlStyle", out value);
        }

        public void SetForwardHeaderCustomHtmlStyle(string value)
        {
            // Writes the HTML style text.
            this.store.SetValue("ForwardHeaderCustomHtmlStyle", value);
        }

        public int ForwardHeaderStyle
        {
            // Raw int behind ForwardHeaderStyleOptions, 0 when absent.
            get => this.store.GetValue("ForwardHeaderStyle", 0);
            set => this.store.SetValue("ForwardHeaderStyle", value);
        }

        public bool CloseOriginalMessageOnReply
        {
            // Off by default.
            get => this.store.GetValue("CloseOriginalMessageOnReply", false);
            set => this.store.SetValue("CloseOriginalMessageOnReply", value);
        }

        public int OriginalMessageOnForwardStyle
        {
            // Raw int behind OriginalMessageOnForwardStyleOptions, 0 when absent.
            get => this.store.GetValue("OriginalMessageOnForwardStyle", 0);
            set => this.store.SetValue("OriginalMessageOnForwardStyle", value);
        }

        public int OriginalMessageOnReplyStyle
        {
            // Raw int behind OriginalMessageOnReplyStyleOptions, 2 when absent.
            get => this.store.GetValue("OriginalMessageOnReplyStyle", 2);
            set => this.store.SetValue("OriginalMessageOnReplyStyle", value);
        }

        public bool TryGetReplyHeaderCustomStyle(out string value)
        {
            // False when absent; the ReplyHeaderCustomStyle property reads the same key with an
            // empty-string fallback.
            return this.store.TryGetValue("ReplyHeaderCustomStyle", out value);
        }

        public void SetReplyHeaderCustomStyle(string value)
        {
            // Writes the shared reply style key.
            this.store.SetValue("ReplyHeaderCustomStyle", value);
        }

        public bool TryGetReplyHeaderCustomHtmlStyle(out string value)
        {
            // False when absent.
            return this.store.TryGetValue("ReplyHeaderCustomHtmlStyle", out value);
        }

        public void SetReplyHeaderCustomHtmlStyle(string value)
        {
            // Writes the reply HTML style text.
            this.store.SetValue("ReplyHeaderCustomHtmlStyle", value);
        }

        public int ReplyHeaderStyle
        {
            // Raw int behind ReplyHeaderStyleOptions, 0 when absent.
            get => this.store.GetValue("ReplyHeaderStyle", 0);
            set => this.store.SetValue("ReplyHeaderStyle", value);
        }

        public string SubjectForwardsStyle
        {
            // Raw text behind SubjectForwardsStyleOptions; "Smart" is also what that view writes
            // for Smart.
            get => this.store.GetValue("SubjectForwardsStyle", "Smart");
            set => this.store.SetValue("SubjectForwardsStyle", value);
        }

        public string SubjectRepliesStyle
        {
            // Raw text behind SubjectRepliesStyleOptions, "Smart" when absent.
            get => this.store.GetValue("SubjectRepliesStyle", "Smart");
            set => this.store.SetValue("SubjectRepliesStyle", value);
        }

        public string SendMessagesBeforeClose
        {
            // Raw text behind SendMessagesBeforeCloseOptions; "alwaysAsk" reads there as Ask.
            get => this.store.GetValue(
                "SendMessagesBeforeClose",
                "alwaysAsk");

            set => this.store.SetValue("SendMessagesBeforeClose", value);
        }

        public bool SendImmediately
        {
            // On by default.
            get => this.store.GetValue("SendImmediately", true);
            set => this.store.SetValue("SendImmediately", value);
        }

        public int UndoSend
        {
            // Raw int behind UndoSendOptions, 2 when absent; the version-10 upgrade rewrites a
            // stored 8 to 7.
            get => this.store.GetValue("UndoSend", 2);
            set => this.store.SetValue("UndoSend", value);
        }

        public bool ShowSentNotification
        {
            // On by default.
            get => this.store.GetValue("ShowSentNotification", true);
            set => this.store.SetValue("ShowSentNotification", value);
        }

        public bool AttachEmSignature
        {
            // Off by default.
            get => this.store.GetValue("AttachEmSignature", false);
            set => this.store.SetValue("AttachEmSignature", value);
        }

        public bool AttachSignatureToExternalMails
        {
            // Default true. The version-3 upgrade moves any stored value to
            // ApplyTemplateSignatureToExternalMails and deletes this key, so on upgraded stores
            // this reads true until written again.
            get => this.store.GetValue("AttachSignatureToExternalMails", true);
            set => this.store.SetValue("AttachSignatureToExternalMails", value);
        }

        public bool EnableMessageTranslating
        {
            // On by default.
            get => this.store.GetValue("EnableMessageTranslating", true);
            set => this.store.SetValue("EnableMessageTranslating", value);
        }

        public bool AskBeforeClearingLog
        {
            // On by default.
            get => this.store.GetValue("AskBeforeClearingLog", true);
            set => this.store.SetValue("AskBeforeClearingLog", value);
        }

        public bool AskAIChatResetSession
        {
            // On by default.
            get => this.store.GetValue("AskAIChatResetSession", true);
            set => this.store.SetValue("AskAIChatResetSession", value);
        }

        public bool AskAIChatCompactSession
        {
            // On by default.
            get => this.store.GetValue("AskAIChatCompactSession", true);
            set => this.store.SetValue("AskAIChatCompactSession", value);
        }

        public bool AskAIChatModelSwitch
        {
            // On by default.
            get => this.store.GetValue("AskAIChatModelSwitch", true);
            set => this.store.SetValue("AskAIChatModelSwitch", value);
        }

        public bool AskBeforeDeletingRule
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingRule", true);
            set => this.store.SetValue("AskBeforeDeletingRule", value);
        }

        public string GetAttachmentHistorySortOrder(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("AttachmentHistorySortOrder", defaultValue);
        }

        public void SetAttachmentHistorySortOrder(string value)
        {
            // Writes the sort-order text.
            this.store.SetValue("AttachmentHistorySortOrder", value);
        }

        public bool AttachmentHistoryUseGroups
        {
            // On by default.
            get => this.store.GetValue("AttachmentHistoryUseGroups", true);
            set => this.store.SetValue("AttachmentHistoryUseGroups", value);
        }

        public string CalendarDefaultView
        {
            // Text token, "Week View" when absent.
            get => this.store.GetValue("CalendarDefaultView", "Week View");
            set => this.store.SetValue("CalendarDefaultView", value);
        }

        public int CalendarTasksHeight
        {
            // Falls back to 100 when absent.
            get => this.store.GetValue("CalendarTasksHeight", 100);
            set => this.store.SetValue("CalendarTasksHeight", value);
        }

        public bool CalendarTasksMinimized
        {
            // On by default.
            get => this.store.GetValue("CalendarTasksMinimized", true);
            set => this.store.SetValue("CalendarTasksMinimized", value);
        }

        public bool CalendarTasksShowCompleted
        {
            // On by default.
            get => this.store.GetValue("CalendarTasksShowCompleted", true);
            set => this.store.SetValue("CalendarTasksShowCompleted", value);
        }

        public bool CalendarTasksSortByEndDate
        {
            // On by default.
            get => this.store.GetValue("CalendarTasksSortByEndDate", true);
            set => this.store.SetValue("CalendarTasksSortByEndDate", value);
        }

        public string CalendarTasksNewFolder
        {
            // Empty when absent.
            get => this.store.GetValue("CalendarTasksNewFolder", string.Empty);
            set => this.store.SetValue("CalendarTasksNewFolder", value);
        }

        public string GetCommunicationHistorySortOrder(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("CommunicationHistorySortOrder", defaultValue);
        }

        public void SetCommunicationHistorySortOrder(string value)
        {
            // Writes the sort-order text.
            this.store.SetValue("CommunicationHistorySortOrder", value);
        }

        public bool CommunicationHistoryUseGroups
        {
            // On by default.
            get => this.store.GetValue("CommunicationHistoryUseGroups", true);
            set => this.store.SetValue("CommunicationHistoryUseGroups", value);
        }

        public bool UseChatEmojiSuggestions
        {
            // On by default.
            get => this.store.GetValue("UseChatEmojiSuggestions", true);
            set => this.store.SetValue("UseChatEmojiSuggestions", value);
        }

        public bool ChatEmojiSuggestionsRequireTwoCharacters
        {
            // On by default.
            get => this.store.GetValue("ChatEmojiSuggestionsRequireTwoCharacters", true);
            set => this.store.SetValue("ChatEmojiSuggestionsRequireTwoCharacters", value);
        }

        public bool UseChatRecentEmojiSuggestions
        {
            // Off by default, unlike the other two chat emoji flags.
            get => this.store.GetValue("UseChatRecentEmojiSuggestions", false);
            set => this.store.SetValue("UseChatRecentEmojiSuggestions", value);
        }

        public bool ContactListMultiline
        {
            // On by default.
            get => this.store.GetValue("ContactListMultiline", true);
            set => this.store.SetValue("ContactListMultiline", value);
        }

        public bool GetContactListShowOnlyOnline(bool defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ContactListShowOnlyOnline", defaultValue);
        }

        public void SetContactListShowOnlyOnline(bool value)
        {
            // Writes the flag under "ContactListShowOnlyOnline".
            this.store.SetValue("ContactListShowOnlyOnline", value);
        }

        public string ContactListSortStyle
        {
            get => this.store.GetValue("ContactListSortStyle", "Alphabetically");
            // Text token, "Alphabetically" when absent.
            set => this.store.SetValue("ContactListSortStyle", value);
        }

        public string ContactsDefaultView
        {
            get => this.store.GetValue("ContactsDefaultView", "People");
            // Text token, "People" when absent.
            set => this.store.SetValue("ContactsDefaultView", value);
        }

        public bool CustomerEmail2
        {
            get => this.store.GetValue("CustomerEmail2", false);
            // Off by default.
            set => this.store.SetValue("CustomerEmail2", value);
        }

        public int EmailViewZoomFactor
        {
            get => this.store.GetValue("EmailViewZoomFactor", 100);
            // Falls back to 100; EmailPreviewZoomFactor has its own default of 70.
            set => this.store.SetValue("EmailViewZoomFactor", value);
        }

        public int EmailEditorZoomFactor
        {
            get => this.store.GetValue("EmailEditorZoomFactor", 100);
            // Falls back to 100, independent of the view zoom.
            set => this.store.SetValue("EmailEditorZoomFactor", value);
        }

        public bool FirstExecution
        {
            get => this.store.GetValue("FirstExecution", true);
            // True until something stores false, so a fresh store reports a first execution.
            set => this.store.SetValue("FirstExecution", value);
        }

        public bool FormAttachmentHistoryShowIncoming
        {
            get => this.store.GetValue("FormAttachmentHistoryShowIncoming", true);
            // On by default.
            set => this.store.SetValue("FormAttachmentHistoryShowIncoming", value);
        }

        public bool FormAttachmentHistoryShowOutgoing
        {
            get => this.store.GetValue("FormAttachmentHistoryShowOutgoing", true);
            // On by default.
            set => this.store.SetValue("FormAttachmentHistoryShowOutgoing", value);
        }

        public bool FormCommunicationHistoryShowIM
        {
            get => this.store.GetValue("FormCommunicationHistoryShowIM", true);
            // On by default.
            set => this.store.SetValue("FormCommunicationHistoryShowIM", value);
        }

        public bool FormCommunicationHistoryShowIncoming
        {
            get => this.store.GetValue("FormCommunicationHistoryShowIncoming", true);
            // On by default.
            set => this.store.SetValue("FormCommunicationHistoryShowIncoming", value);
        }

        public bool FormCommunicationHistoryShowMails
        {
            get => this.store.GetValue("FormCommunicationHistoryShowMails", true);
            // On by default.
            set => this.store.SetValue("FormCommunicationHistoryShowMails", value);
        }

        public bool FormCommunicationHistoryShowOutgoing
        {
            get => this.store.GetValue("FormCommunicationHistoryShowOutgoing", true);
            // On by default.
            set => this.store.SetValue("FormCommunicationHistoryShowOutgoing", value);
        }

        public bool FreebusyShowWorkingDays
        {
            get => this.store.GetValue("FreebusyShowWorkingDays", false);
            // Off by default.
            set => this.store.SetValue("FreebusyShowWorkingDays", value);
        }

        public bool FreebusyShowWorkingHours
        {
            get => this.store.GetValue("FreebusyShowWorkingHours", true);
            // On by default, the reverse of the working-days flag above.
            set => this.store.SetValue("FreebusyShowWorkingHours", value);
        }

        public bool GlobalFoldersCollapsed
        {
            get => this.store.GetValue("GlobalFoldersCollapsed", false);
            // Off by default.
            set => this.store.SetValue("GlobalFoldersCollapsed", value);
        }

        public bool HideCompletedTasks
        {
            get => this.store.GetValue("HideCompletedTasks", true);
            // On by default.
            set => this.store.SetValue("HideCompletedTasks", value);
        }

        public bool HidePastEvents
        {
            get => this.store.GetValue("HidePastEvents", true);
            // On by default.
            set => this.store.SetValue("HidePastEvents", value);
        }

        public bool IgnoreInvalidRecipientFormat
        {
            get => this.store.GetValue("IgnoreInvalidRecipientFormat", false);
            // Off by default.
            set => this.store.SetValue("IgnoreInvalidRecipientFormat", value);
        }

        public bool IncludeArchiveInSearch
        {
            get => this.store.GetValue("IncludeArchiveInSearch", false);
            // Off by default.
            set => this.store.SetValue("IncludeArchiveInSearch", value);
        }

        public bool InvitationsUseGroups
        {
            get => this.store.GetValue("InvitationsUseGroups", false);
            // Off by default.
            set => this.store.SetValue("InvitationsUseGroups", value);
        }

        public bool LeftSpineMinimized
        {
            get => this.store.GetValue("LeftSpineMinimized", false);
            // Off by default.
            set => this.store.SetValue("LeftSpineMinimized", value);
        }

        public bool NotifyExpandingDistributionList
        {
            get => this.store.GetValue("NotifyExpandingDistributionList", true);
            // On by default.
            set => this.store.SetValue("NotifyExpandingDistributionList", value);
        }

        public bool NotifyMassMailCcBcc
        {
            get => this.store.GetValue("NotifyMassMailCcBcc", true);
            // On by default.
            set => this.store.SetValue("NotifyMassMailCcBcc", value);
        }

        public bool NotifyMultipleRecipientsVariable
        {
            get => this.store.GetValue("NotifyMultipleRecipientsVariable", true);
            // On by default.
            set => this.store.SetValue("NotifyMultipleRecipientsVariable", value);
        }

        public bool ReplaceRecipientVariablesOnSend
        {
            get => this.store.GetValue("ReplaceRecipientVariablesOnSend", true);
            // On by default.
            set => this.store.SetValue("ReplaceRecipientVariablesOnSend", value);
        }

        public string SearchFields
        {
            get => this.store.GetValue("SearchFields", "SubjectSenderBody");
            // Text token, "SubjectSenderBody" when absent.
            set => this.store.SetValue("SearchFields", value);
        }

        public string SearchRange
        {
            get => this.store.GetValue("SearchRange", "CurrentFolder");
            // Text token, "CurrentFolder" when absent.
            set => this.store.SetValue("SearchRange", value);
        }

        public bool SendAllEmailAddressesInUpdateRequest
        {
            get => this.store.GetValue("SendAllEmailAddressesInUpdateRequest", false);
            // Off by default.
            set => this.store.SetValue("SendAllEmailAddressesInUpdateRequest", value);
        }

        public bool ShowContactDetailsInRightSpine
        {
            get => this.store.GetValue("ShowContactDetailsInRightSpine", false);
            // Off by default.
            set => this.store.SetValue("ShowContactDetailsInRightSpine", value);
        }

        public bool ShowContactsInRightSpine
        {
            get => this.store.GetValue("ShowContactsInRightSpine", false);
            // Off by default.
            set => this.store.SetValue("ShowContactsInRightSpine", value);
        }

        public bool ShowDeclinedEvents
        {
            get => this.store.GetValue("ShowDeclinedEvents", false);
            // Off by default.
            set => this.store.SetValue("ShowDeclinedEvents", value);
        }

        public bool ShowDialogOnCtrlEnter
        {
            get => this.store.GetValue("ShowDialogOnCtrlEnter", true);
            // On by default.
            set => this.store.SetValue("ShowDialogOnCtrlEnter", value);
        }

        public bool UseCtrlEnterForSend
        {
            get => this.store.GetValue("UseCtrlEnterForSend", true);
            // On by default.
            set => this.store.SetValue("UseCtrlEnterForSend", value);
        }

        public bool ShowGroupsInRoster
        {
            get => this.store.GetValue("ShowGroupsInRoster", true);
            // On by default.
            set => this.store.SetValue("ShowGroupsInRoster", value);
        }

        public bool ShowInitialWizard
        {
            get => this.store.GetValue("ShowInitialWizard", false);
            // Off by default.
            set => this.store.SetValue("ShowInitialWizard", value);
        }

        public bool ShowInitialWizardThemeSelect
        {
            get => this.store.GetValue("ShowInitialWizardThemeSelect", false);
            // Off by default.
            set => this.store.SetValue("ShowInitialWizardThemeSelect", value);
        }

        public bool ShowInvitationsInRightSpine
        {
            get => this.store.GetValue("ShowInvitationsInRightSpine", false);
            // Off by default.
            set => this.store.SetValue("ShowInvitationsInRightSpine", value);
        }

        public bool ShowToDoInRightSpine
        {
            get => this.store.GetValue("ShowToDoInRightSpine", false);
            // Off by default.
            set => this.store.SetValue("ShowToDoInRightSpine", value);
        }

        public bool GetShowTeamChatInLeftSpine(bool defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ShowTeamChatInLeftSpine", defaultValue);
        }

        public void SetShowTeamChatInLeftSpine(bool value)
        {
            // Writes the flag under "ShowTeamChatInLeftSpine".
            this.store.SetValue("ShowTeamChatInLeftSpine", value);
        }

        public bool GetShowFileSyncInLeftSpine(bool defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ShowFileSyncInLeftSpine", defaultValue);
        }

        public void SetShowFileSyncInLeftSpine(bool value)
        {
            // Writes the flag under "ShowFileSyncInLeftSpine".
            this.store.SetValue("ShowFileSyncInLeftSpine", value);
        }

        public bool ScheduleCommonOperationsDeleteDoTheSame
        {
            // Stored under "ScheduleCommonOperations_DeleteDoTheSame"; off by default.
            get => this.store.GetValue("ScheduleCommonOperations_DeleteDoTheSame", false);
            set => this.store.SetValue("ScheduleCommonOperations_DeleteDoTheSame", value);
        }

        public bool SidebarAttachmentHistoryShowIncoming
        {
            // On by default.
            get => this.store.GetValue("SidebarAttachmentHistoryShowIncoming", true);
            set => this.store.SetValue("SidebarAttachmentHistoryShowIncoming", value);
        }

        public bool SidebarAttachmentHistoryShowOnlyMyConversations
        {
            // On by default.
            get => this.store.GetValue("SidebarAttachmentHistoryShowOnlyMyConversations", true);
            set => this.store.SetValue("SidebarAttachmentHistoryShowOnlyMyConversations", value);
        }

        public bool SidebarAttachmentHistoryShowOutgoing
        {
            // On by default.
            get => this.store.GetValue("SidebarAttachmentHistoryShowOutgoing", true);
            set => this.store.SetValue("SidebarAttachmentHistoryShowOutgoing", value);
        }

        public bool SidebarAttachmentHistoryShowWholeDomain
        {
            // Off by default.
            get => this.store.GetValue("SidebarAttachmentHistoryShowWholeDomain", false);
            set => this.store.SetValue("SidebarAttachmentHistoryShowWholeDomain", value);
        }

        public bool SidebarCommunicationHistoryIncludeEntireDomain
        {
            // Off by default.
            get => this.store.GetValue("SidebarCommunicationHistoryIncludeEntireDomain", false);
            set => this.store.SetValue("SidebarCommunicationHistoryIncludeEntireDomain", value);
        }

        public bool SidebarCommunicationHistoryIncludeOtherSenders
        {
            // Off by default.
            get => this.store.GetValue("SidebarCommunicationHistoryIncludeOtherSenders", false);
            set => this.store.SetValue("SidebarCommunicationHistoryIncludeOtherSenders", value);
        }

        public bool SidebarCommunicationHistoryShowIM
        {
            // On by default.
            get => this.store.GetValue("SidebarCommunicationHistoryShowIM", true);
            set => this.store.SetValue("SidebarCommunicationHistoryShowIM", value);
        }

        public bool SidebarCommunicationHistoryShowIncoming
        {
            // On by default.
            get => this.store.GetValue("SidebarCommunicationHistoryShowIncoming", true);
            set => this.store.SetValue("SidebarCommunicationHistoryShowIncoming", value);
        }

        public bool SidebarCommunicationHistoryShowMails
        {
            // On by default.
            get => this.store.GetValue("SidebarCommunicationHistoryShowMails", true);
            set => this.store.SetValue("SidebarCommunicationHistoryShowMails", value);
        }

        public bool SidebarCommunicationHistoryShowOutgoing
        {
            // On by default.
            get => this.store.GetValue("SidebarCommunicationHistoryShowOutgoing", true);
            set => this.store.SetValue("SidebarCommunicationHistoryShowOutgoing", value);
        }

        public bool SidebarDetachedBoxOnTop
        {
            // On by default.
            get => this.store.GetValue("SidebarDetachedBoxOnTop", true);
            set => this.store.SetValue("SidebarDetachedBoxOnTop", value);
        }

        public int GetSidebarToDoBirthdayWindow(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SidebarToDoBirthdayWindow", defaultValue);
        }

        public void SetSidebarToDoBirthdayWindow(int value)
        {
            // Writes the window number as given.
            this.store.SetValue("SidebarToDoBirthdayWindow", value);
        }

        public int GetSidebarToDoEventWindow(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SidebarToDoEventWindow", defaultValue);
        }

        public void SetSidebarToDoEventWindow(int value)
        {
            // Writes the window number as given.
            this.store.SetValue("SidebarToDoEventWindow", value);
        }

        public bool SidebarToDoShowMails
        {
            get => this.store.GetValue("SidebarToDoShowMails", false);
            // Off by default.
            set => this.store.SetValue("SidebarToDoShowMails", value);
        }

        public bool SidebarToDoShowTasks
        {
            // On by default.
            get => this.store.GetValue("SidebarToDoShowTasks", true);
            set => this.store.SetValue("SidebarToDoShowTasks", value);
        }

        public bool ToDoUseGroups
        {
            // On by default.
            get => this.store.GetValue("ToDoUseGroups", true);
            set => this.store.SetValue("ToDoUseGroups", value);
        }

        public int WidgetColumnCount
        {
            // Falls back to 1; the per-column width keys are not checked against it.
            get => this.store.GetValue("WidgetColumnCount", 1);
            set => this.store.SetValue("WidgetColumnCount", value);
        }

        public string LastActivationKey
        {
            // Empty when absent.
            get => this.store.GetValue("LastActivationKey", string.Empty);
            set => this.store.SetValue("LastActivationKey", value);
        }

        public bool UseGroupsInTasksView
        {
            // On by default.
            get => this.store.GetValue("UseGroupsInTasksView", true);
            set => this.store.SetValue("UseGroupsInTasksView", value);
        }

        public bool EncryptByDefault
        {
            // Off by default.
            get => this.store.GetValue("EncryptByDefault", false);
            set => this.store.SetValue("EncryptByDefault", value);
        }

        public bool SignByDefault
        {
            // Off by default.
            get => this.store.GetValue("SignByDefault", false);
            set => this.store.SetValue("SignByDefault", value);
        }

        public bool IncludeCertificatesByDefault
        {
            // On by default.
            get => this.store.GetValue("IncludeCertificatesByDefault", true);
            set => this.store.SetValue("IncludeCertificatesByDefault", value);
        }

        public string GetFolderListsFont(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("FolderListsFont", defaultValue);
        }

        public void SetFolderListsFont(string value)
        {
            // Writes the font text.
            this.store.SetValue("FolderListsFont", value);
        }

        public string GetFolderListsFontInvariant(string defaultValue)
        {
            // Separate invariant key with its own fallback.
            return this.store.GetValue("FolderListsFontInvariant", defaultValue);
        }

        public void SetFolderListsFontInvariant(string value)
        {
            // Writes the invariant font text.
            this.store.SetValue("FolderListsFontInvariant", value);
        }

        public string GetListsFont(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ListsFont", defaultValue);
        }

        public void SetListsFont(string value)
        {
            // Writes the font text.
            this.store.SetValue("ListsFont", value);
        }

        public string GetListsFontInvariant(string defaultValue)
        {
            // Separate invariant key.
            return this.store.GetValue("ListsFontInvariant", defaultValue);
        }

        public void SetListsFontInvariant(string value)
        {
            // Writes the invariant font text.
            this.store.SetValue("ListsFontInvariant", value);
        }

        public string GetListsGroupFont(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ListsGroupFont", defaultValue);
        }

        public void SetListsGroupFont(string value)
        {
            // Writes the font text.
            this.store.SetValue("ListsGroupFont", value);
        }

        public string GetListsGroupFontInvariant(string defaultValue)
        {
            // Separate invariant key.
            return this.store.GetValue("ListsGroupFontInvariant", defaultValue);
        }

        public void SetListsGroupFontInvariant(string value)
        {
            // Writes the invariant font text.
            this.store.SetValue("ListsGroupFontInvariant", value);
        }

        public bool PrintDayUseCalendarRange
        {
            // On by default.
            get => this.store.GetValue("PrintDayUseCalendarRange", true);
            set => this.store.SetValue("PrintDayUseCalendarRange", value);
        }

        public bool PrintWeekUseCalendarRange
        {
            // On by default.
            get => this.store.GetValue("PrintWeekUseCalendarRange", true);
            set => this.store.SetValue("PrintWeekUseCalendarRange", value);
        }

        public bool PrintWeekPrintOnlyWorkdays
        {
            // Off by default.
            get => this.store.GetValue("PrintWeekPrintOnlyWorkdays", false);
            set => this.store.SetValue("PrintWeekPrintOnlyWorkdays", value);
        }

        public bool PrintMonthPrintOnlyWorkdays
        {
            // Off by default.
            get => this.store.GetValue("PrintMonthPrintOnlyWorkdays", false);
            set => this.store.SetValue("PrintMonthPrintOnlyWorkdays", value);
        }

        public bool PrintMonthLandscape
        {
            // On by default.
            get => this.store.GetValue("PrintMonthLandscape", true);
            set => this.store.SetValue("PrintMonthLandscape", value);
        }

        public bool PrintExactlyOneMonthPerPage
        {
            // On by default.
            get => this.store.GetValue("PrintExactlyOneMonthPerPage", true);
            set => this.store.SetValue("PrintExactlyOneMonthPerPage", value);
        }

        public bool PrintInGrayscale
        {
            // On by default.
            get => this.store.GetValue("PrintInGrayscale", true);
            set => this.store.SetValue("PrintInGrayscale", value);
        }

        public bool CategoriesTreeNodeDisplayedMail
        {
            // Off by default.
            get => this.store.GetValue("CategoriesTreeNodeDisplayedMail", false);
            set => this.store.SetValue("CategoriesTreeNodeDisplayedMail", value);
        }

        public bool CategoriesTreeNodeDisplayedNote
        {
            // Off by default.
            get => this.store.GetValue("CategoriesTreeNodeDisplayedNote", false);
            set => this.store.SetValue("CategoriesTreeNodeDisplayedNote", value);
        }

        public bool ShowSearchFolders
        {
            // Off by default; the version-5 upgrade sets it to true when the older custom-root
            // flag read true.
            get => this.store.GetValue("ShowSearchFolders", false);
            set => this.store.SetValue("ShowSearchFolders", value);
        }

        public bool ShowCategoryFolders
        {
            // Off by default; the version-5 upgrade sets it to true when the older category-root
            // flag read true.
            get => this.store.GetValue("ShowCategoryFolders", false);
            set => this.store.SetValue("ShowCategoryFolders", value);
        }

        public bool ShowCategoryFoldersNotes
        {
            // Off by default and untouched by the version-5 upgrade.
            get => this.store.GetValue("ShowCategoryFoldersNotes", false);
            set => this.store.SetValue("ShowCategoryFoldersNotes", value);
        }

        public bool ContactDetailsCommunicationHistoryShowIncoming
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsCommunicationHistoryShowIncoming", true);
            set => this.store.SetValue("ContactDetailsCommunicationHistoryShowIncoming", value);
        }

        public bool ContactDetailsCommunicationHistoryShowOutgoing
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsCommunicationHistoryShowOutgoing", true);
            set => this.store.SetValue("ContactDetailsCommunicationHistoryShowOutgoing", value);
        }

        public bool ContactDetailsCommunicationHistoryShowEmails
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsCommunicationHistoryShowEmails", true);
            set => this.store.SetValue("ContactDetailsCommunicationHistoryShowEmails", value);
        }

        public bool ContactDetailsCommunicationHistoryShowIM
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsCommunicationHistoryShowIM", true);
            set => this.store.SetValue("ContactDetailsCommunicationHistoryShowIM", value);
        }

        public bool ContactDetailsAttachmentHistoryShowIncoming
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsAttachmentHistoryShowIncoming", true);
            set => this.store.SetValue("ContactDetailsAttachmentHistoryShowIncoming", value);
        }

        public bool ContactDetailsAttachmentHistoryShowOutgoing
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsAttachmentHistoryShowOutgoing", true);
            set => this.store.SetValue("ContactDetailsAttachmentHistoryShowOutgoing", value);
        }

        public bool ContactDetailsAttachmentHistoryShowOnlyMyConversations
        {
            // On by default.
            get => this.store.GetValue("ContactDetailsAttachmentHistoryShowOnlyMyConversations", true);
            set => this.store.SetValue("ContactDetailsAttachmentHistoryShowOnlyMyConversations", value);
        }

        public bool ContactDetailsAttachmentHistoryShowWholeDomain
        {
            // Off by default.
            get => this.store.GetValue("ContactDetailsAttachmentHistoryShowWholeDomain", false);
            set => this.store.SetValue("ContactDetailsAttachmentHistoryShowWholeDomain", value);
        }

        public bool ShowContactTagBar
        {
            // On by default.
            get => this.store.GetValue("ShowContactTagBar", true);
            set => this.store.SetValue("ShowContactTagBar", value);
        }

        public bool AllowLongLeftSwipe
        {
            // On by default.
            get => this.store.GetValue("AllowLongLeftSwipe", true);
            set => this.store.SetValue("AllowLongLeftSwipe", value);
        }

        public bool AllowLongRightSwipe
        {
            // On by default.
            get => this.store.GetValue("AllowLongRightSwipe", true);
            set => this.store.SetValue("AllowLongRightSwipe", value);
        }

        public bool ShowMailTagBar
        {
            // On by default.
            get => this.store.GetValue("ShowMailTagBar", true);
            set => this.store.SetValue("ShowMailTagBar", value);
        }

        public bool DefaultMessageBackgroudColorUseTheme
        {
            // Keeps the "Backgroud" spelling of its colour sibling; on by default.
            get => this.store.GetValue("DefaultMessageBackgroudColorUseTheme", true);
            set => this.store.SetValue("DefaultMessageBackgroudColorUseTheme", value);
        }

        public bool ShowUnsubscribeBar
        {
            // On by default.
            get => this.store.GetValue("ShowUnsubscribeBar", true);
            set => this.store.SetValue("ShowUnsubscribeBar", value);
        }

        public bool EventDetailShowInAdvancedMode
        {
            // Off by default.
            get => this.store.GetValue("EventDetailShowInAdvancedMode", false);
            set => this.store.SetValue("EventDetailShowInAdvancedMode", value);
        }

        public bool ResizeLargeImages
        {
            // On by default.
            get => this.store.GetValue("ResizeLargeImages", true);
            set => this.store.SetValue("ResizeLargeImages", value);
        }

        public bool UseMailEmojiSuggestions
        {
            // On by default.
            get => this.store.GetValue("UseMailEmojiSuggestions", true);
            set => this.store.SetValue("UseMailEmojiSuggestions", value);
        }

        public bool MailEmojiSuggestionsRequireTwoCharacters
        {
            // On by default.
            get => this.store.GetValue("MailEmojiSuggestionsRequireTwoCharacters", true);
            set => this.store.SetValue("MailEmojiSuggestionsRequireTwoCharacters", value);
        }

        public bool UseMailRecentEmojiSuggestions
        {
            // Off by default, matching the chat counterpart.
            get => this.store.GetValue("UseMailRecentEmojiSuggestions", false);
            set => this.store.SetValue("UseMailRecentEmojiSuggestions", value);
        }

        public bool AskBeforeDeletingAttachment
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingAttachment", true);
            set => this.store.SetValue("AskBeforeDeletingAttachment", value);
        }

        public bool NotifyDecryptedTextInReply
        {
            // On by default.
            get => this.store.GetValue("NotifyDecryptedTextInReply", true);
            set => this.store.SetValue("NotifyDecryptedTextInReply", value);
        }

        public bool DefaultMessageTextColorUseTheme
        {
            // On by default.
            get => this.store.GetValue("DefaultMessageTextColorUseTheme", true);
            set => this.store.SetValue("DefaultMessageTextColorUseTheme", value);
        }

        public bool TaskDetailShowInAdvancedMode
        {
            // Off by default.
            get => this.store.GetValue("TaskDetailShowInAdvancedMode", false);
            set => this.store.SetValue("TaskDetailShowInAdvancedMode", value);
        }

        public bool MailPrintHeaderFooter
        {
            // On by default.
            get => this.store.GetValue("MailPrintHeaderFooter", true);
            set => this.store.SetValue("MailPrintHeaderFooter", value);
        }

        public bool TouchInputEnabled
        {
            // Off by default.
            get => this.store.GetValue("TouchInputEnabled", false);
            set => this.store.SetValue("TouchInputEnabled", value);
        }

        public bool ShowAllInboxesAfterStartup
        {
            // Off by default.
            get => this.store.GetValue("ShowAllInboxesAfterStartup", false);
            set => this.store.SetValue("ShowAllInboxesAfterStartup", value);
        }

        public bool FirstTimeInvitationsDisplayed
        {
            // Off by default.
            get => this.store.GetValue("FirstTimeInvitationsDisplayed", false);
            set => this.store.SetValue("FirstTimeInvitationsDisplayed", value);
        }

        public bool ShowIncompleteSearchWarning
        {
            // On by default.
            get => this.store.GetValue("ShowIncompleteSearchWarning", true);
            set => this.store.SetValue("ShowIncompleteSearchWarning", value);
        }

        public bool DictionaryNotDownloadedMessageShown
        {
            // Off by default.
            get => this.store.GetValue("DictionaryNotDownloadedMessageShown", false);
            set => this.store.SetValue("DictionaryNotDownloadedMessageShown", value);
        }

        public bool MailPrintLandscape
        {
            // Off by default.
            get => this.store.GetValue("MailPrintLandscape", false);
            set => this.store.SetValue("MailPrintLandscape", value);
        }

        public bool PropagatedCultureToRegistry
        {
            // Off by default.
            get => this.store.GetValue("PropagatedCultureToRegistry", false);
            set => this.store.SetValue("PropagatedCultureToRegistry", value);
        }

        public bool EmptyTrashOnExitPending
        {
            // Off by default; separate from the EmptyTrashOnExit choice.
            get => this.store.GetValue("EmptyTrashOnExitPending", false);
            set => this.store.SetValue("EmptyTrashOnExitPending", value);
        }

        public bool DeleteSpamOnExitPending
        {
            // Off by default; separate from the DeleteSpamOnExit choice.
            get => this.store.GetValue("DeleteSpamOnExitPending", false);
            set => this.store.SetValue("DeleteSpamOnExitPending", value);
        }

        public bool TelemetrySessionSubmitted2
        {
            // Stored under the dotted key "Telemetry.SessionSubmitted2"; off by default.
            get => this.store.GetValue("Telemetry.SessionSubmitted2", false);
            set => this.store.SetValue("Telemetry.SessionSubmitted2", value);
        }

        public bool TouchNotificationShown
        {
            // Off by default.
            get => this.store.GetValue("TouchNotificationShown", false);
            set => this.store.SetValue("TouchNotificationShown", value);
        }

        public bool Online
        {
            // The key is the lower-case "online"; true when absent.
            get => this.store.GetValue("online", true);
            set => this.store.SetValue("online", value);
        }

        public bool LicensingExists
        {
            // Off by default.
            get => this.store.GetValue("LicensingExists", false);
            set => this.store.SetValue("LicensingExists", value);
        }

        public bool ZaltavexAutoActivateDeclined
        {
            // Off by default.
            get => this.store.GetValue("ZaltavexAutoActivateDeclined", false);
            set => this.store.SetValue("ZaltavexAutoActivateDeclined", value);
        }

        public bool ZaltaVexUpdateServerIssue
        {
            // Off by default.
            get => this.store.GetValue("ZaltaVexUpdateServerIssue", false);
            set => this.store.SetValue("ZaltaVexUpdateServerIssue", value);
        }

        public bool ZaltaVexLicenseLookupFailed
        {
            // Off by default.
            get => this.store.GetValue("ZaltaVexLicenseLookupFailed", false);
            set => this.store.SetValue("ZaltaVexLicenseLookupFailed", value);
        }

        public bool IndexedAttachmentInitialScan
        {
            // Off by default.
            get => this.store.GetValue("IndexedAttachmentInitialScan", false);
            set => this.store.SetValue("IndexedAttachmentInitialScan", value);
        }

        public bool TasksAutofillStart
        {
            // Off by default, but the version-4 upgrade stores true unconditionally, so upgraded
            // stores read true.
            get => this.store.GetValue("TasksAutofillStart", false);
            set => this.store.SetValue("TasksAutofillStart", value);
        }

        public bool TasksAutofillEnd
        {
            // Off by default and not touched by the version-4 upgrade.
            get => this.store.GetValue("TasksAutofillEnd", false);
            set => this.store.SetValue("TasksAutofillEnd", value);
        }
        public bool ShowNoteTagBar
        {
            // On by default.
            get => this.store.GetValue("ShowNoteTagBar", true);
            set => this.store.SetValue("ShowNoteTagBar", value);
        }

        public bool NoteAutoSave
        {
            // On by default; the interval comes from GetNoteAutoSaveInterval.
            get => this.store.GetValue("NoteAutoSave", true);
            set => this.store.SetValue("NoteAutoSave", value);
        }

        public bool AskBeforeDeletingNote
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingNote", true);
            set => this.store.SetValue("AskBeforeDeletingNote", value);
        }

        public bool AskComposeBeforeDownloadingExternalContent
        {
            // On by default.
            get => this.store.GetValue("AskComposeBeforeDownloadingExternalContent", true);
            set => this.store.SetValue("AskComposeBeforeDownloadingExternalContent", value);
        }

        public bool UseGroupsInNotesView
        {
            // On by default.
            get => this.store.GetValue("UseGroupsInNotesView", true);
            set => this.store.SetValue("UseGroupsInNotesView", value);
        }

        public bool ShowCompleteDateInNotes
        {
            // Off by default.
            get => this.store.GetValue("ShowCompleteDateInNotes", false);
            set => this.store.SetValue("ShowCompleteDateInNotes", value);
        }

        public bool UseCompactLayoutInNoteViewForSmallWidth
        {
            // On by default.
            get => this.store.GetValue("UseCompactLayoutInNoteViewForSmallWidth", true);
            set => this.store.SetValue("UseCompactLayoutInNoteViewForSmallWidth", value);
        }

        public bool AlwaysUseCompactLayoutInNoteView
        {
            // On by default.
            get => this.store.GetValue("AlwaysUseCompactLayoutInNoteView", true);
            set => this.store.SetValue("AlwaysUseCompactLayoutInNoteView", value);
        }

        public bool UseConversations
        {
            // On by default.
            get => this.store.GetValue("UseConversations", true);
            set => this.store.SetValue("UseConversations", value);
        }

        public bool ShowAllInboxesFolder
        {
            // On by default.
            get => this.store.GetValue("ShowAllInboxesFolder", true);
            set => this.store.SetValue("ShowAllInboxesFolder", value);
        }

        public bool UserDeclinedReadContactsPermission
        {
            // Off by default.
            get => this.store.GetValue("UserDeclinedReadContactsPermission", false);
            set => this.store.SetValue("UserDeclinedReadContactsPermission", value);
        }

        public bool UserDeclinedNotificationsPermission
        {
            // Off by default.
            get => this.store.GetValue("UserDeclinedNotificationsPermission", false);
            set => this.store.SetValue("UserDeclinedNotificationsPermission", value);
        }

        public bool UserDeclinedExactAlarmsPermission
        {
            // Off by default.
            get => this.store.GetValue("UserDeclinedExactAlarmsPermission", false);
            set => this.store.SetValue("UserDeclinedExactAlarmsPermission", value);
        }

        public bool ApplyTemplateSignatureToExternalMails
        {
            // Default true; the version-3 upgrade copies any stored AttachSignatureToExternalMails
            // value here.
            get => this.store.GetValue("ApplyTemplateSignatureToExternalMails", true);
            set => this.store.SetValue("ApplyTemplateSignatureToExternalMails", value);
        }

        public bool RequestV8Trial
        {
            // Off by default.
            get => this.store.GetValue("RequestV8Trial", false);
            set => this.store.SetValue("RequestV8Trial", value);
        }

        public bool RequestV9Trial
        {
            // Off by default; a separate key from RequestV8Trial.
            get => this.store.GetValue("RequestV9Trial", false);
            set => this.store.SetValue("RequestV9Trial", value);
        }

        public bool SearchUseServerSearch
        {
            // On by default.
            get => this.store.GetValue("SearchUseServerSearch", true);
            set => this.store.SetValue("SearchUseServerSearch", value);
        }

        public bool AskEnableLocalFoldersForNotes
        {
            // On by default.
            get => this.store.GetValue("AskEnableLocalFoldersForNotes", true);
            set => this.store.SetValue("AskEnableLocalFoldersForNotes", value);
        }

        public bool ComposeDownloadExternalContent
        {
            // Off by default.
            get => this.store.GetValue("ComposeDownloadExternalContent", false);
            set => this.store.SetValue("ComposeDownloadExternalContent", value);
        }

        public bool WidgetsInitialized
        {
            // Off by default.
            get => this.store.GetValue("WidgetsInitialized", false);
            set => this.store.SetValue("WidgetsInitialized", value);
        }

        public bool IsLicenseDeactivated
        {
            // Off by default.
            get => this.store.GetValue("IsLicenseDeactivated", false);
            set => this.store.SetValue("IsLicenseDeactivated", value);
        }

        public bool LogZaltaVexAPI
        {
            // Off by default.
            get => this.store.GetValue("LogZaltaVexAPI", false);
            set => this.store.SetValue("LogZaltaVexAPI", value);
        }

        public bool LogReminders
        {
            // Off by default.
            get => this.store.GetValue("LogReminders", false);
            set => this.store.SetValue("LogReminders", value);
        }

        public bool LogAppHang
        {
            // The only log switch here that is on when absent.
            get => this.store.GetValue("LogAppHang", true);
            set => this.store.SetValue("LogAppHang", value);
        }

        public bool CaptureStdOut
        {
            // Off by default.
            get => this.store.GetValue("CaptureStdOut", false);
            set => this.store.SetValue("CaptureStdOut", value);
        }

        public bool CaptureStdErr
        {
            // Off by default.
            get => this.store.GetValue("CaptureStdErr", false);
            set => this.store.SetValue("CaptureStdErr", value);
        }

        public bool CloudStorageProvidersInitialized
        {
            // Off by default.
            get => this.store.GetValue("CloudStorageProvidersInitialized", false);
            set => this.store.SetValue("CloudStorageProvidersInitialized", value);
        }

        public bool EnableKeybook
        {
            // On by default.
            get => this.store.GetValue("EnableKeybook", true);
            set => this.store.SetValue("EnableKeybook", value);
        }

        public bool EnableKeysOpenPGPOrg
        {
            // On by default.
            get => this.store.GetValue("EnableKeysOpenPGPOrg", true);
            set => this.store.SetValue("EnableKeysOpenPGPOrg", value);
        }

        public bool EnableProtonMail
        {
            // On by default.
            get => this.store.GetValue("EnableProtonMail", true);
            set => this.store.SetValue("EnableProtonMail", value);
        }

        public bool ShowGlobalRootCustom
        {
            // Stored under "ShowGlobalRoot_Custom", default true. The version-5 upgrade deletes
            // this key when it read true, after which this property reads true again from the
            // default.
            get => this.store.GetValue("ShowGlobalRoot_Custom", true);
            set => this.store.SetValue("ShowGlobalRoot_Custom", value);
        }

        public bool LogCloudStorage
        {
            // Off by default.
            get => this.store.GetValue("LogCloudStorage", false);
            set => this.store.SetValue("LogCloudStorage", value);
        }

        public bool LogOnlineMeeting
        {
            // Off by default.
            get => this.store.GetValue("LogOnlineMeeting", false);
            set => this.store.SetValue("LogOnlineMeeting", value);
        }

        public int EmailPreviewZoomFactor
        {
            // Falls back to 70, lower than the 100 default of the view and editor zoom keys.
            get => this.store.GetValue("EmailPreviewZoomFactor", 70);
            set => this.store.SetValue("EmailPreviewZoomFactor", value);
        }

        public int CalendarMonthViewWeeks
        {
            // Falls back to 5 when absent.
            get => this.store.GetValue("CalendarMonthViewWeeks", 5);
            set => this.store.SetValue("CalendarMonthViewWeeks", value);
        }

        public int DefaultImageSize
        {
            // Falls back to 1 when absent.
            get => this.store.GetValue("DefaultImageSize", 1);
            set => this.store.SetValue("DefaultImageSize", value);
        }

        public int PGPFormat
        {
            // An integer, 0 when absent.
            get => this.store.GetValue("PGPFormat", 0);
            set => this.store.SetValue("PGPFormat", value);
        }

        public bool ShowEncryptionPageDuringAccountSetup
        {
            // On by default.
            get => this.store.GetValue("ShowEncryptionPageDuringAccountSetup", true);
            set => this.store.SetValue("ShowEncryptionPageDuringAccountSetup", value);
        }

        public int MailSwipeLeftAction
        {
            // Raw int behind MailSwipeLeftActionOption, 2 when absent.
            get => this.store.GetValue("MailSwipeLeftAction", 2);
            set => this.store.SetValue("MailSwipeLeftAction", value);
        }

        public int MailSwipeRightAction
        {
            // Raw int behind MailSwipeRightActionOption, 0 when absent.
            get => this.store.GetValue("MailSwipeRightAction", 0);
            set => this.store.SetValue("MailSwipeRightAction", value);
        }

        public int NotesSwipeLeftAction
        {
            // Raw int behind NotesSwipeLeftActionOption, 1 when absent.
            get => this.store.GetValue("NotesSwipeLeftAction", 1);
            set => this.store.SetValue("NotesSwipeLeftAction", value);
        }

        public int NotesSwipeRightAction
        {
            // Raw int behind NotesSwipeRightActionOption, 0 when absent.
            get => this.store.GetValue("NotesSwipeRightAction", 0);
            set => this.store.SetValue("NotesSwipeRightAction", value);
        }

        public int TasksSwipeLeftAction
        {
            // Raw int behind TasksSwipeLeftActionOption, 1 when absent.
            get => this.store.GetValue("TasksSwipeLeftAction", 1);
            set => this.store.SetValue("TasksSwipeLeftAction", value);
        }

        public int TasksSwipeRightAction
        {
            // Raw int behind TasksSwipeRightActionOption, 0 when absent.
            get => this.store.GetValue("TasksSwipeRightAction", 0);
            set => this.store.SetValue("TasksSwipeRightAction", value);
        }

        public int ContactsSwipeLeftAction
        {
            // Raw int behind ContactsSwipeLeftActionOption, 3 when absent.
            get => this.store.GetValue("ContactsSwipeLeftAction", 3);
            set => this.store.SetValue("ContactsSwipeLeftAction", value);
        }

        public int ContactsSwipeRightAction
        {
            // Raw int behind ContactsSwipeRightActionOption, 0 when absent.
            get => this.store.GetValue("ContactsSwipeRightAction", 0);
            set => this.store.SetValue("ContactsSwipeRightAction", value);
        }

        public int LicenseUnreachableLicenseCount
        {
            // Stored under the lower-case "licenseUnreachableLicenseCount"; 0 when absent.
            get => this.store.GetValue("licenseUnreachableLicenseCount", 0);
            set => this.store.SetValue("licenseUnreachableLicenseCount", value);
        }

        public int MessagePreviewNumberOfLines
        {
            // Falls back to 1 when absent.
            get => this.store.GetValue("MessagePreviewNumberOfLines", 1);
            set => this.store.SetValue("MessagePreviewNumberOfLines", value);
        }

        public int ExecutionCount1
        {
            // A separate counter key from ExecutionCount; both start at 0.
            get => this.store.GetValue("ExecutionCount1", 0);
            set => this.store.SetValue("ExecutionCount1", value);
        }

        public int ExecutionCount
        {
            // 0 when absent; the setter stores the given count without incrementing.
            get => this.store.GetValue("ExecutionCount", 0);
            set => this.store.SetValue("ExecutionCount", value);
        }

        public long LastArchivingCompleted
        {
            // The 0L literal makes the fallback a long, so the generic read returns long; 0 when
            // absent.
            get => this.store.GetValue("LastArchivingCompleted", 0L);
            set => this.store.SetValue("LastArchivingCompleted", value);
        }

        public long LicenseDemoStart
        {
            // Stored under "licenseDemoStart"; 0 when absent.
            get => this.store.GetValue("licenseDemoStart", 0L);
            set => this.store.SetValue("licenseDemoStart", value);
        }

        public long LicenseLastRetrieval
        {
            // Stored under "licenseLastRetrieval"; 0 when absent.
            get => this.store.GetValue("licenseLastRetrieval", 0L);
            set => this.store.SetValue("licenseLastRetrieval", value);
        }

        public long LicenseDemoExpiration
        {
            // Stored under "licenseDemoExpiration"; 0 when absent.
            get => this.store.GetValue("licenseDemoExpiration", 0L);
            set => this.store.SetValue("licenseDemoExpiration", value);
        }

        public long LastDisableLoggingAskedTicks
        {
            // A long, 0 when absent.
            get => this.store.GetValue("LastDisableLoggingAskedTicks", 0L);
            set => this.store.SetValue("LastDisableLoggingAskedTicks", value);
        }

        public long UpdatesPostponedUntil
        {
            // A long, 0 when absent.
            get => this.store.GetValue("UpdatesPostponedUntil", 0L);
            set => this.store.SetValue("UpdatesPostponedUntil", value);
        }

        public long TelemetrySessionDeadline2
        {
            // Stored under the dotted key "Telemetry.SessionDeadline2".
            get => this.store.GetValue("Telemetry.SessionDeadline2", 0L);
            set => this.store.SetValue("Telemetry.SessionDeadline2", value);
        }

        public long TrackingTime
        {
            // A long, 0 when absent.
            get => this.store.GetValue("TrackingTime", 0L);
            set => this.store.SetValue("TrackingTime", value);
        }

        public long V6MigrationDelayedDeletion
        {
            // A long, 0 when absent.
            get => this.store.GetValue("V6MigrationDelayedDeletion", 0L);
            set => this.store.SetValue("V6MigrationDelayedDeletion", value);
        }

        public int GetPrintWeekCalendarGranularity(int defaultValue)
        {
            // Caller-supplied fallback, independent of CalendarGranularity.
            return this.store.GetValue("PrintWeekCalendarGranularity", defaultValue);
        }

        public void SetPrintWeekCalendarGranularity(int value)
        {
            // Writes the print granularity.
            this.store.SetValue("PrintWeekCalendarGranularity", value);
        }

        public int GetPrintDayCalendarGranularity(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("PrintDayCalendarGranularity", defaultValue);
        }

        public void SetPrintDayCalendarGranularity(int value)
        {
            // Writes the print granularity.
            this.store.SetValue("PrintDayCalendarGranularity", value);
        }

        public int GetContactSplitterPosition(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ContactSplitterPosition", defaultValue);
        }

        public void SetContactSplitterPosition(int value)
        {
            // Writes the position as given.
            this.store.SetValue("ContactSplitterPosition", value);
        }

        public int GetMailSplitterPosition(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("MailSplitterPosition", defaultValue);
        }

        public void SetMailSplitterPosition(int value)
        {
            // Writes the position as given.
            this.store.SetValue("MailSplitterPosition", value);
        }

        public int GetNoteSplitterPosition(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("NoteSplitterPosition", defaultValue);
        }

        public void SetNoteSplitterPosition(int value)
        {
            // Writes the position as given.
            this.store.SetValue("NoteSplitterPosition", value);
        }

        public int GetTaskSplitterPosition(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("TaskSplitterPosition", defaultValue);
        }

        public void SetTaskSplitterPosition(int value)
        {
            // Writes the position as given.
            this.store.SetValue("TaskSplitterPosition", value);
        }

        public int GetMaxCategoryPriority(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("MaxCategoryPriority", defaultValue);
        }

        public void SetMaxCategoryPriority(int value)
        {
            // Writes the priority as given.
            this.store.SetValue("MaxCategoryPriority", value);
        }

        public int FormContactWidth
        {
            // Stored under the dotted key "FormContact.Width"; -1 when absent.
            get => this.store.GetValue("FormContact.Width", -1);
            set => this.store.SetValue("FormContact.Width", value);
        }

        public int GetSidebarWidth(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SidebarWidth", defaultValue);
        }

        public void SetSidebarWidth(int value)
        {
            // Writes the width as given.
            this.store.SetValue("SidebarWidth", value);
        }

        public int GetLeftSpineWidth(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineWidth", defaultValue);
        }

        public void SetLeftSpineWidth(int value)
        {
            // Writes the width as given.
            this.store.SetValue("LeftSpineWidth", value);
        }

        public long GetLastUpdateCheck(long defaultValue)
        {
            // A long with a caller-supplied fallback.
            return this.store.GetValue("LastUpdateCheck", defaultValue);
        }

        public void SetLastUpdateCheck(long value)
        {
            // Writes the long as given.
            this.store.SetValue("LastUpdateCheck", value);
        }

        public long GetLastPromptCatalogCheck(long defaultValue)
        {
            // A long with a caller-supplied fallback.
            return this.store.GetValue("LastPromptCatalogCheck", defaultValue);
        }

        public void SetLastPromptCatalogCheck(long value)
        {
            // Writes the long as given.
            this.store.SetValue("LastPromptCatalogCheck", value);
        }

        public int GetTelemetrySessionUserConsent2(int defaultValue)
        {
            // Stored under "Telemetry.SessionUserConsent2"; the caller supplies the fallback.
            return this.store.GetValue("Telemetry.SessionUserConsent2", defaultValue);
        }

        public void SetTelemetrySessionUserConsent2(int value)
        {
            // Writes the consent number as given.
            this.store.SetValue("Telemetry.SessionUserConsent2", value);
        }

        public int GetNoteAutoSaveInterval(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("NoteAutoSaveInterval", defaultValue);
        }

        public void SetNoteAutoSaveInterval(int value)
        {
            // Writes the interval as given.
            this.store.SetValue("NoteAutoSaveInterval", value);
        }

        public int DefaultMeetingType
        {
            // Raw int behind DefaultMeetingTypeOption, -1 when absent.
            get => this.store.GetValue("DefaultMeetingType", -1);
            set => this.store.SetValue("DefaultMeetingType", value);
        }

        public int NoteViewCompactLayoutWidth
        {
            // Falls back to 600, like MailViewCompactLayoutWidth.
            get => this.store.GetValue("NoteViewCompactLayoutWidth", 600);
            set => this.store.SetValue("NoteViewCompactLayoutWidth", value);
        }

        public long RequestV8TrialSuccess
        {
            // A long, 0 when absent.
            get => this.store.GetValue("RequestV8TrialSuccess", 0L);
            set => this.store.SetValue("RequestV8TrialSuccess", value);
        }

        public long RequestV9TrialSuccess
        {
            // A long, 0 when absent.
            get => this.store.GetValue("RequestV9TrialSuccess", 0L);
            set => this.store.SetValue("RequestV9TrialSuccess", value);
        }

        public long DelaySendLastValue
        {
            // A long, 0 when absent.
            get => this.store.GetValue("DelaySendLastValue", 0L);
            set => this.store.SetValue("DelaySendLastValue", value);
        }

        public long SnoozeLastValue
        {
            // A long, 0 when absent.
            get => this.store.GetValue("SnoozeLastValue", 0L);
            set => this.store.SetValue("SnoozeLastValue", value);
        }

        public long ExpirationDateLastValue
        {
            // A long, 0 when absent.
            get => this.store.GetValue("ExpirationDateLastValue", 0L);
            set => this.store.SetValue("ExpirationDateLastValue", value);
        }

        public bool TryGetLeftCalendarSplitterPosition(out int value)
        {
            // Returns false when no position is stored, so callers can compute their own layout.
            return this.store.TryGetValue("LeftCalendarSplitterPosition", out value);
        }

        public void SetLeftCalendarSplitterPosition(int value)
        {
            // Writes the position; the TryGet form then returns true.
            this.store.SetValue("LeftCalendarSplitterPosition", value);
        }

        public bool TryGetRemoteSettingsTelemetryDuration2(out int value)
        {
            // Stored under "RemoteSettings.Telemetry.Duration2"; false when absent.
            return this.store.TryGetValue("RemoteSettings.Telemetry.Duration2", out value);
        }

        public void SetRemoteSettingsTelemetryDuration2(int value)
        {
            // Writes the duration under the same dotted key.
            this.store.SetValue("RemoteSettings.Telemetry.Duration2", value);
        }

        public bool RemoteSettingsTelemetryForceSubmit
        {
            // Stored under "RemoteSettings.Telemetry.ForceSubmit"; off by default.
            get => this.store.GetValue("RemoteSettings.Telemetry.ForceSubmit", false);
            set => this.store.SetValue("RemoteSettings.Telemetry.ForceSubmit", value);
        }

        public string OnlineStatusTextOnline
        {
            // Stored under "OnlineStatusText_Online", with "Online" when absent.
            get => this.store.GetValue("OnlineStatusText_Online", "Online");
            set => this.store.SetValue("OnlineStatusText_Online", value);
        }

        public string OnlineStatusTextAway
        {
            // Stored under "OnlineStatusText_Away".
            get => this.store.GetValue("OnlineStatusText_Away", "Away");
            set => this.store.SetValue("OnlineStatusText_Away", value);
        }

        public string OnlineStatusTextNA
        {
            // Stored under "OnlineStatusText_NA", with "Not Available" when absent.
            get => this.store.GetValue("OnlineStatusText_NA", "Not Available");
            set => this.store.SetValue("OnlineStatusText_NA", value);
        }

        public string OnlineStatusTextDND
        {
            // Stored under "OnlineStatusText_DND".
            get => this.store.GetValue("OnlineStatusText_DND", "Do Not Disturb");
            set => this.store.SetValue("OnlineStatusText_DND", value);
        }

        public string ApplicationGUID
        {
            // Empty when absent; nothing here generates a value.
            get => this.store.GetValue(
                "ApplicationGUID",
                string.Empty);

            set => this.store.SetValue("ApplicationGUID", value);
        }

        public string DecodedLicenseInfo
        {
            // Stored under the lower-case "decodedLicenseInfo".
            get => this.store.GetValue("decodedLicenseInfo", string.Empty);
            set => this.store.SetValue("decodedLicenseInfo", value);
        }

        public string LastStoredVersionNumber
        {
            // Empty when absent.
            get => this.store.GetValue("LastStoredVersionNumber", string.Empty);
            set => this.store.SetValue("LastStoredVersionNumber", value);
        }

        public string LastPromptCatalogCheckVersionNumber
        {
            // Empty when absent.
            get => this.store.GetValue("LastPromptCatalogCheckVersionNumber", string.Empty);
            set => this.store.SetValue("LastPromptCatalogCheckVersionNumber", value);
        }

        public string SaveDialogDirectory
        {
            // Empty when absent.
            get => this.store.GetValue("SaveDialogDirectory", string.Empty);
            set => this.store.SetValue("SaveDialogDirectory", value);
        }

        public string FavoriteFoldersList
        {
            // Empty when absent.
            get => this.store.GetValue("FavoriteFoldersList", string.Empty);
            set => this.store.SetValue("FavoriteFoldersList", value);
        }

        /// <summary>
        /// Sidebar calendar - create new...
        /// </summary>
        public string SidebarCalendarNewFolder
        {
            // Empty when absent.
            get => this.store.GetValue("SidebarCalendarNewFolder", string.Empty);
            set => this.store.SetValue("SidebarCalendarNewFolder", value);
        }

        public string ContactListChatAccount
        {
            // Empty when absent.
            get => this.store.GetValue("ContactListChatAccount", string.Empty);
            set => this.store.SetValue("ContactListChatAccount", value);
        }

        /// <summary>
        /// Folders checked in the spine "Your contacts"
        /// </summary>
        public string LeftSpineContactFoldersChecked
        {
            // Empty when absent.
            get => this.store.GetValue("LeftSpineContactFoldersChecked", string.Empty);
            set => this.store.SetValue("LeftSpineContactFoldersChecked", value);
        }

        /// <summary>
        /// Folders checked in the spine "Your events"
        /// </summary>
        public string LeftSpineEventFoldersChecked
        {
            // Empty when absent.
            get => this.store.GetValue("LeftSpineEventFoldersChecked", string.Empty);
            set => this.store.SetValue("LeftSpineEventFoldersChecked", value);
        }

        public string InvitationsBoxSelectedAccount
        {
            // Empty when absent.
            get => this.store.GetValue("InvitationsBoxSelectedAccount", string.Empty);
            set => this.store.SetValue("InvitationsBoxSelectedAccount", value);
        }

        public string LeftSpineNoteFoldersChecked
        {
            // Empty when absent.
            get => this.store.GetValue("LeftSpineNoteFoldersChecked", string.Empty);
            set => this.store.SetValue("LeftSpineNoteFoldersChecked", value);
        }

        /// <summary>
        /// Folders checked in the spine "Your tasks"
        /// </summary>
        public string LeftSpineTaskFoldersChecked
        {
            // Empty when absent.
            get => this.store.GetValue("LeftSpineTaskFoldersChecked", string.Empty);
            set => this.store.SetValue("LeftSpineTaskFoldersChecked", value);
        }

        public string AddressBookFolder
        {
            // Empty when absent.
            get => this.store.GetValue("AddressBookFolder", string.Empty);
            set => this.store.SetValue("AddressBookFolder", value);
        }

        public string TranslateFromLanguage
        {
            // Empty when absent.
            get => this.store.GetValue("TranslateFromLanguage", string.Empty);
            set => this.store.SetValue("TranslateFromLanguage", value);
        }

        public string RecentEmojis
        {
            // Empty when absent.
            get => this.store.GetValue("RecentEmojis", string.Empty);
            set => this.store.SetValue("RecentEmojis", value);
        }

        public string TelemetrySessionId2
        {
            // Stored under "Telemetry.SessionId2".
            get => this.store.GetValue("Telemetry.SessionId2", string.Empty);
            set => this.store.SetValue("Telemetry.SessionId2", value);
        }

        public string RemoteSettingsTelemetrySessionId2
        {
            // Stored under "RemoteSettings.Telemetry.SessionId2", separate from the telemetry
            // session id.
            get => this.store.GetValue("RemoteSettings.Telemetry.SessionId2", string.Empty);
            set => this.store.SetValue("RemoteSettings.Telemetry.SessionId2", value);
        }

        public string BannerHash
        {
            // Empty when absent.
            get => this.store.GetValue("BannerHash", string.Empty);
            set => this.store.SetValue("BannerHash", value);
        }

        public string InviteFriendsHash
        {
            // Empty when absent.
            get => this.store.GetValue("InviteFriendsHash", string.Empty);
            set => this.store.SetValue("InviteFriendsHash", value);
        }

        public string DefaultAttachmentActions
        {
            // Empty when absent.
            get => this.store.GetValue("DefaultAttachmentActions", string.Empty);
            set => this.store.SetValue("DefaultAttachmentActions", value);
        }

        public string CustomColors
        {
            // Empty when absent; SerializedCustomColors is a separate key.
            get => this.store.GetValue("CustomColors", string.Empty);
            set => this.store.SetValue("CustomColors", value);
        }

        public string LicenseInfo
        {
            // Stored under "licenseInfo".
            get => this.store.GetValue("licenseInfo", string.Empty);
            set => this.store.SetValue("licenseInfo", value);
        }

        public string LicenseInfo1
        {
            // Stored under "licenseInfo1", separate from licenseInfo.
            get => this.store.GetValue("licenseInfo1", string.Empty);
            set => this.store.SetValue("licenseInfo1", value);
        }

        public string LicenseClientTag
        {
            // Stored under "licenseClientTag".
            get => this.store.GetValue("licenseClientTag", string.Empty);
            set => this.store.SetValue("licenseClientTag", value);
        }

        public string RestrictionsInfo
        {
            // Stored under "restrictionsInfo".
            get => this.store.GetValue("restrictionsInfo", string.Empty);
            set => this.store.SetValue("restrictionsInfo", value);
        }

        public string SubscriptionInfo
        {
            // Stored under "subscriptionInfo".
            get => this.store.GetValue("subscriptionInfo", string.Empty);
            set => this.store.SetValue("subscriptionInfo", value);
        }

        public string RestrictionsCustomUserInfo
        {
            // Stored under "restrictionsCustomUserInfo".
            get => this.store.GetValue("restrictionsCustomUserInfo", string.Empty);
            set => this.store.SetValue("restrictionsCustomUserInfo", value);
        }

        public string DefaultTranslateActions
        {
            // Empty when absent. The version-2 upgrade rewrites "-zh)" to "-zh-Hans)" inside this
            // text.
            get => this.store.GetValue("DefaultTranslateActions", string.Empty);
            set => this.store.SetValue("DefaultTranslateActions", value);
        }

        public string? V6MigrationDatabaseLocation
        {
            // Null when absent.
            get => this.store.GetValue("V6MigrationDatabaseLocation", (string)null);
            set => this.store.SetValue("V6MigrationDatabaseLocation", value);
        }

        public string? LicenceSettingsKey
        {
            // Null when absent.
            get => this.store.GetValue("LicenceSettingsKey", (string)null);
            set => this.store.SetValue("LicenceSettingsKey", value);
        }

        public string GetMailPrintMargin(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("MailPrintMargin", defaultValue);
        }

        public void SetMailPrintMargin(string value)
        {
            // Writes the margin text.
            this.store.SetValue("MailPrintMargin", value);
        }

        public string GetIncomingFilesDir(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("IncomingFilesDir", defaultValue);
        }

        public void SetIncomingFilesDir(string value)
        {
            // Writes the directory text.
            this.store.SetValue("IncomingFilesDir", value);
        }

        public string GetLoggingDirectory(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LoggingDirectory", defaultValue);
        }

        public void SetLoggingDirectory(string value)
        {
            // Writes the directory text.
            this.store.SetValue("LoggingDirectory", value);
        }

        public string GetPrintWeekPrintFrom(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("PrintWeekPrintFrom", defaultValue);
        }

        public void SetPrintWeekPrintFrom(string value)
        {
            // Writes the text as given.
            this.store.SetValue("PrintWeekPrintFrom", value);
        }

        public string GetPrintWeekPrintTo(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("PrintWeekPrintTo", defaultValue);
        }

        public void SetPrintWeekPrintTo(string value)
        {
            // Writes the text as given.
            this.store.SetValue("PrintWeekPrintTo", value);
        }

        public string GetPrintDayPrintFrom(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("PrintDayPrintFrom", defaultValue);
        }

        public void SetPrintDayPrintFrom(string value)
        {
            // Writes the text as given.
            this.store.SetValue("PrintDayPrintFrom", value);
        }

        public string GetPrintDayPrintTo(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("PrintDayPrintTo", defaultValue);
        }

        public void SetPrintDayPrintTo(string value)
        {
            // Writes the text as given.
            this.store.SetValue("PrintDayPrintTo", value);
        }

        public string GetLetterSelectorScript(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LetterSelectorScript", defaultValue);
        }

        public void SetLetterSelectorScript(string value)
        {
            // Writes the script text.
            this.store.SetValue("LetterSelectorScript", value);
        }

        public string GetRightSpineExpandedBox(string defaultValue)
        {
            // Stored under "rightSpine_ExpandedBox", with a lower-case "r".
            return this.store.GetValue("rightSpine_ExpandedBox", defaultValue);
        }

        public void SetRightSpineExpandedBox(string value)
        {
            // Writes the same key.
            this.store.SetValue("rightSpine_ExpandedBox", value);
        }

        public string GetLeftSpineContactFolders(string defaultValue)
        {
            // Caller-supplied fallback; separate from LeftSpineContactFoldersChecked.
            return this.store.GetValue("LeftSpineContactFolders", defaultValue);
        }

        public void SetLeftSpineContactFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineContactFolders", value);
        }

        public string GetLeftSpineEventFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineEventFolders", defaultValue);
        }

        public void SetLeftSpineEventFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineEventFolders", value);
        }

        public string GetLeftSpineMailFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineMailFolders", defaultValue);
        }

        public void SetLeftSpineMailFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineMailFolders", value);
        }

        public string GetLeftSpineNoteFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineNoteFolders", defaultValue);
        }

        public void SetLeftSpineNoteFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineNoteFolders", value);
        }

        public string GetLeftSpineTaskFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineTaskFolders", defaultValue);
        }

        public void SetLeftSpineTaskFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineTaskFolders", value);
        }

        public string GetAttachmentsDefaultView(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("AttachmentsDefaultView", defaultValue);
        }

        public void SetAttachmentsDefaultView(string value)
        {
            // Writes the view text.
            this.store.SetValue("AttachmentsDefaultView", value);
        }

        public string GetTasksDefaultView(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("TasksDefaultView", defaultValue);
        }

        public void SetTasksDefaultView(string value)
        {
            // Writes the view text.
            this.store.SetValue("TasksDefaultView", value);
        }

        public string GetThemesDirectory(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("ThemesDirectory", defaultValue);
        }

        public void SetThemesDirectory(string value)
        {
            // Writes the directory text.
            this.store.SetValue("ThemesDirectory", value);
        }

        public string GetLastSelectedFolder(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LastSelectedFolder", defaultValue);
        }

        public void SetLastSelectedFolder(string value)
        {
            // Writes the folder text.
            this.store.SetValue("LastSelectedFolder", value);
        }

        public string GetLastContactListView(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LastContactListView", defaultValue);
        }

        public void SetLastContactListView(string value)
        {
            // Writes the view text.
            this.store.SetValue("LastContactListView", value);
        }

        public string GetNewFolder(string defaultValue)
        {
            // Stored under the lower-case "newFolder".
            return this.store.GetValue("newFolder", defaultValue);
        }

        public void SetNewFolder(string value)
        {
            // Writes the same key.
            this.store.SetValue("newFolder", value);
        }

        public string GetSelectFolderFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SelectFolderFolders", defaultValue);
        }

        public void SetSelectFolderFolders(string value)
        {
            // Writes the folder text.
            this.store.SetValue("SelectFolderFolders", value);
        }

        public string GetTranslateToLanguage(string defaultValue)
        {
            // Caller-supplied fallback; TranslateFromLanguage is a property with an empty default.
            return this.store.GetValue("TranslateToLanguage", defaultValue);
        }

        public void SetTranslateToLanguage(string value)
        {
            // Writes the language text.
            this.store.SetValue("TranslateToLanguage", value);
        }

        public string LeftSpineIndexedAttachmentFolders
        {
            // Empty when absent.
            get => this.store.GetValue("LeftSpineIndexedAttachmentFolders", string.Empty);
            set => this.store.SetValue("LeftSpineIndexedAttachmentFolders", value);
        }

        public string? DefaultRootExportDirectory
        {
            // Null when absent.
            get => this.store.GetValue("DefaultRootExportDirectory", (string)null);
            set => this.store.SetValue("DefaultRootExportDirectory", value);
        }

        public string DefaultAccount
        {
            // Stored under the lower-case "defaultAccount".
            get => this.store.GetValue("defaultAccount", string.Empty);
            set => this.store.SetValue("defaultAccount", value);
        }

        public string SerializedCustomColors
        {
            // Empty when absent.
            get => this.store.GetValue("SerializedCustomColors", string.Empty);
            set => this.store.SetValue("SerializedCustomColors", value);
        }

        public string GetAndroidDrawablesCacheVersion(string defaultValue)
        {
            // Stored under "android_drawables_cache_version"; caller-supplied fallback.
            return this.store.GetValue("android_drawables_cache_version", defaultValue);
        }

        public void SetAndroidDrawablesCacheVersion(string value)
        {
            // Writes the version text.
            this.store.SetValue("android_drawables_cache_version", value);
        }

        public string ServerSettingsHash
        {
            // Empty when absent.
            get => this.store.GetValue("ServerSettingsHash", string.Empty);
            set => this.store.SetValue("ServerSettingsHash", value);
        }

        public string TranslationClientSecret
        {
            // Null when absent, not empty.
            get => this.store.GetValue("TranslationClientSecret", (string)null);
            set => this.store.SetValue("TranslationClientSecret", value);
        }

        public string TranslationProvider
        {
            // Null when absent.
            get => this.store.GetValue("TranslationProvider", (string)null);
            set => this.store.SetValue("TranslationProvider", value);
        }

        public string TranslationProviderUrl
        {
            // Null when absent.
            get => this.store.GetValue("TranslationProviderUrl", (string)null);
            set => this.store.SetValue("TranslationProviderUrl", value);
        }

        public string MailFoldersExpandedPaths
        {
            // Defaults to "favorites" rather than empty, unlike the other expanded-path keys.
            get => this.store.GetValue("MailFoldersExpandedPaths", "favorites");
            set => this.store.SetValue("MailFoldersExpandedPaths", value);
        }

        public string EventFoldersExpandedPaths
        {
            // Empty when absent.
            get => this.store.GetValue("EventFoldersExpandedPaths", string.Empty);
            set => this.store.SetValue("EventFoldersExpandedPaths", value);
        }

        public string TaskFoldersExpandedPaths
        {
            // Empty when absent.
            get => this.store.GetValue("TaskFoldersExpandedPaths", string.Empty);
            set => this.store.SetValue("TaskFoldersExpandedPaths", value);
        }

        public string ContactFoldersExpandedPaths
        {
            // Empty when absent.
            get => this.store.GetValue(
                "ContactFoldersExpandedPaths",
                string.Empty);

            set => this.store.SetValue("ContactFoldersExpandedPaths", value);
        }

        public string NoteFoldersExpandedPaths
        {
            // Empty when absent.
            get => this.store.GetValue("NoteFoldersExpandedPaths", string.Empty);
            set => this.store.SetValue("NoteFoldersExpandedPaths", value);
        }

        public string GetMailFavoriteFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue(
                "MailFavoriteFolders",
                defaultValue);
        }

        public void SetMailFavoriteFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("MailFavoriteFolders", value);
        }

        public string EventFoldersCheckedPaths
        {
            // Empty when absent.
            get => this.store.GetValue("EventFoldersCheckedPaths", string.Empty);
            set => this.store.SetValue("EventFoldersCheckedPaths", value);
        }

        public bool TryGetSidebarActiveTab(out string value)
        {
            // Returns false when no tab is stored.
            return this.store.TryGetValue("SidebarActiveTab", out value);
        }

        public void SetSidebarActiveTab(string value)
        {
            // Writes the tab text.
            this.store.SetValue("SidebarActiveTab", value);
        }

        public string NotificationReminderSoundFile
        {
            // Empty when absent; separate from the NotificationReminderSound flag.
            get => this.store.GetValue("NotificationReminderSoundFile", string.Empty);
            set => this.store.SetValue("NotificationReminderSoundFile", value);
        }

        public bool TryGetMailTranslationsCacheKey(out string value)
        {
            // The key and stamp pairs below each have a TryGet returning false when absent, so a
            // missing entry is told apart from a stored empty string.
            return this.store.TryGetValue("MailTranslationsCacheKey", out value);
        }

        public void SetMailTranslationsCacheKey(string value)
        {
            // Writes the cache key text.
            this.store.SetValue("MailTranslationsCacheKey", value);
        }

        public bool TryGetMailTranslationsCacheStamp(out string value)
        {
            // Returns false when absent.
            return this.store.TryGetValue("MailTranslationsCacheStamp", out value);
        }

        public void SetMailTranslationsCacheStamp(string value)
        {
            // Writes the stamp text.
            this.store.SetValue("MailTranslationsCacheStamp", value);
        }

        public bool TryGetAICacheKey(out string value)
        {
            // Returns false when absent.
            return this.store.TryGetValue("AICacheKey", out value);
        }

        public void SetAICacheKey(string value)
        {
            // Writes the cache key text.
            this.store.SetValue("AICacheKey", value);
        }

        public bool TryGetAICacheStamp(out string value)
        {
            // Returns false when absent.
            return this.store.TryGetValue("AICacheStamp", out value);
        }

        public void SetAICacheStamp(string value)
        {
            // Writes the stamp text.
            this.store.SetValue("AICacheStamp", value);
        }

        public bool TryGetImAvatarsCacheKey(out string value)
        {
            // Returns false when absent.
            return this.store.TryGetValue("ImAvatarsCacheKey", out value);
        }

        public void SetImAvatarsCacheKey(string value)
        {
            // Writes the cache key text.
            this.store.SetValue("ImAvatarsCacheKey", value);
        }

        public bool TryGetImAvatarsCacheStamp(out string value)
        {
            // Returns false when absent.
            return this.store.TryGetValue("ImAvatarsCacheStamp", out value);
        }

        public void SetImAvatarsCacheStamp(string value)
        {
            // Writes the stamp text.
            this.store.SetValue("ImAvatarsCacheStamp", value);
        }

        public string? MicrosoftStoreLicense
        {
            // Declared nullable, but a missing key reads as an empty string.
            get => this.store.GetValue("MicrosoftStoreLicense", string.Empty);
            set => this.store.SetValue("MicrosoftStoreLicense", value);
        }

        public string DefaultCloudStorageProvider
        {
            // Null when absent.
            get => this.store.GetValue("DefaultCloudStorageProvider", (string)null);
            set => this.store.SetValue("DefaultCloudStorageProvider", value);
        }

        public string DropboxUsername
        {
            // Null when absent, unlike the other cloud user-name keys below, which read as empty.
            get => this.store.GetValue("DropboxUsername", (string)null);
            set => this.store.SetValue("DropboxUsername", value);
        }

        public string OneDriveUsername
        {
            // Empty when absent.
            get => this.store.GetValue("OneDriveUsername", string.Empty);
            set => this.store.SetValue("OneDriveUsername", value);
        }

        public string OneDriveRefreshToken
        {
            // Empty when absent.
            get => this.store.GetValue("OneDriveRefreshToken", string.Empty);
            set => this.store.SetValue("OneDriveRefreshToken", value);
        }

        public string GoogleDriveUsername
        {
            // Empty when absent.
            get => this.store.GetValue("GoogleDriveUsername", string.Empty);
            set => this.store.SetValue("GoogleDriveUsername", value);
        }

        public string GoogleDriveRefreshToken
        {
            // Empty when absent.
            get => this.store.GetValue("GoogleDriveRefreshToken", string.Empty);
            set => this.store.SetValue("GoogleDriveRefreshToken", value);
        }

        public string OwnCloudUsername
        {
            // Empty when absent.
            get => this.store.GetValue("OwnCloudUsername", string.Empty);
            set => this.store.SetValue("OwnCloudUsername", value);
        }

        public string OwnCloudPassword
        {
            // Empty when absent; stored as given.
            get => this.store.GetValue("OwnCloudPassword", string.Empty);
            set => this.store.SetValue("OwnCloudPassword", value);
        }

        public string NextCloudUsername
        {
            // Empty when absent.
            get => this.store.GetValue("NextCloudUsername", string.Empty);
            set => this.store.SetValue("NextCloudUsername", value);
        }

        public string NextCloudPassword
        {
            // Empty when absent; stored as given.
            get => this.store.GetValue("NextCloudPassword", string.Empty);
            set => this.store.SetValue("NextCloudPassword", value);
        }

        public int AgendaDefaultTaskDueDate
        {
            // Raw int behind AgendaDefaultTaskDueDateOption, 3 when absent.
            get => this.store.GetValue("AgendaDefaultTaskDueDate", 3);
            set => this.store.SetValue("AgendaDefaultTaskDueDate", value);
        }

        public int GetSidebarToDoTaskWindow(int defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("SidebarToDoTaskWindow", defaultValue);
        }

        public void SetSidebarToDoTaskWindow(int value)
        {
            // Writes the window number.
            this.store.SetValue("SidebarToDoTaskWindow", value);
        }

        public bool ShowTaskTagBar
        {
            // On by default.
            get => this.store.GetValue("ShowTaskTagBar", true);
            set => this.store.SetValue("ShowTaskTagBar", value);
        }

        public int DefaultRuleType
        {
            // -1 when absent.
            get => this.store.GetValue("DefaultRuleType", -1);
            set => this.store.SetValue("DefaultRuleType", value);
        }

        public int EventInvitation
        {
            // Raw int behind EventInvitationSendingOption, 1 when absent.
            get => this.store.GetValue("EventInvitation", 1);
            set => this.store.SetValue("EventInvitation", value);
        }

        public int TaskInvitation
        {
            // Raw int behind TaskInvitationSendingOption, 1 when absent.
            get => this.store.GetValue("TaskInvitation", 1);
            set => this.store.SetValue("TaskInvitation", value);
        }

        public int PrivacyExternalContent
        {
            // Raw int behind PrivacyExternalContentOption, 1 when absent. The version-6 upgrade
            // stores "1" or "3" here when the older setting was "1" or "all".
            get => this.store.GetValue("PrivacyExternalContent", 1);
            set => this.store.SetValue("PrivacyExternalContent", value);
        }

        public int PrivacyExternalContentBlockExceptions
        {
            // Raw int behind PrivacyExternalContentBlockExceptionsOptions, 7 when absent; the
            // version-6 upgrade may store "2" here.
            get => this.store.GetValue("PrivacyExternalContentBlockExceptions", 7);
            set => this.store.SetValue("PrivacyExternalContentBlockExceptions", value);
        }

        public int PrivacyTracking
        {
            // Raw int behind PrivacyTrackingOption, 1 when absent.
            get => this.store.GetValue("PrivacyTracking", 1);
            set => this.store.SetValue("PrivacyTracking", value);
        }

        public bool ShowEmailTrackingBar
        {
            // On by default.
            get => this.store.GetValue("ShowEmailTrackingBar", true);
            set => this.store.SetValue("ShowEmailTrackingBar", value);
        }

        public bool ShowReadAndFlaggedIcons
        {
            // Off by default.
            get => this.store.GetValue("ShowReadAndFlaggedIcons", false);
            set => this.store.SetValue("ShowReadAndFlaggedIcons", value);
        }

        public bool UseSmallAvatarsInMessageList
        {
            // Off by default.
            get => this.store.GetValue("UseSmallAvatarsInMessageList", false);
            set => this.store.SetValue("UseSmallAvatarsInMessageList", value);
        }

        public bool ShowAvatarsInMessageList
        {
            // On by default.
            get => this.store.GetValue("ShowAvatarsInMessageList", true);
            set => this.store.SetValue("ShowAvatarsInMessageList", value);
        }

        public bool SelectFirstMessageInList
        {
            // On by default.
            get => this.store.GetValue("SelectFirstMessageInList", true);
            set => this.store.SetValue("SelectFirstMessageInList", value);
        }

        public bool PrivacyExternalContentDisplayWhitelistSenders
        {
            // On by default.
            get => this.store.GetValue("PrivacyExternalContentDisplayWhitelistSenders", true);
            set => this.store.SetValue("PrivacyExternalContentDisplayWhitelistSenders", value);
        }

        /// <summary>
        /// Gets or sets user default snooze period timespan in ticks.
        /// </summary>
        public long ReminderFormDefaultSnoozeInterval
        {
            // The fallback is TimeSpan.FromMinutes(5).Ticks: 5 × 60 s × 10,000,000 ticks per
            // second = 3,000,000,000, which needs the long type.
            get => this.store.GetValue("ReminderFormDefaultSnoozeInterval", TimeSpan.FromMinutes(5).Ticks);
            set => this.store.SetValue("ReminderFormDefaultSnoozeInterval", value);
        }

        public bool ReminderShowReminderWindow
        {
            // Off by default.
            get => this.store.GetValue("ReminderShowReminderWindow", false);
            set => this.store.SetValue("ReminderShowReminderWindow", value);
        }

        public bool ReminderReminderWindowOnTop
        {
            // Off by default.
            get => this.store.GetValue("ReminderReminderWindowOnTop", false);
            set => this.store.SetValue("ReminderReminderWindowOnTop", value);
        }

        public bool ReminderDismissPastReminders
        {
            // On by default.
            get => this.store.GetValue("ReminderDismissPastReminders", true);
            set => this.store.SetValue("ReminderDismissPastReminders", value);
        }

        public string SearchHistory
        {
            // Defaults to the text "0", not empty; the history keys below share that default.
            get => this.store.GetValue("SearchHistory", "0");
            set => this.store.SetValue("SearchHistory", value);
        }

        public bool AskBeforeDeletingQuickText
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingQuickText", true);
            set => this.store.SetValue("AskBeforeDeletingQuickText", value);
        }

        public bool AskBeforeDeletingSignature
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingSignature", true);
            set => this.store.SetValue("AskBeforeDeletingSignature", value);
        }

        public bool AskBeforeDeletingTemplate
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingTemplate", true);
            set => this.store.SetValue("AskBeforeDeletingTemplate", value);
        }

        public string InlinedTagsInCompact
        {
            // Raw text behind InlinedTagsInCompactOptions, "full" when absent.
            get => this.store.GetValue("InlinedTagsInCompact", "full");
            set => this.store.SetValue("InlinedTagsInCompact", value);
        }

        public string InlinedTagsInSingleline
        {
            // Raw text behind InlinedTagsInSinglelineOptions, "full" when absent.
            get => this.store.GetValue("InlinedTagsInSingleline", "full");
            set => this.store.SetValue("InlinedTagsInSingleline", value);
        }

        public long WatchForReplyNotifyWhenNotRepliedLastValue
        {
            // A long, 0 when absent.
            get => this.store.GetValue("WatchForReplyNotifyWhenNotRepliedLastValue", 0L);
            set => this.store.SetValue("WatchForReplyNotifyWhenNotRepliedLastValue", value);
        }

        public string MoveToFolderHistory
        {
            // Defaults to the text "0".
            get => this.store.GetValue("MoveToFolderHistory", "0");
            set => this.store.SetValue("MoveToFolderHistory", value);
        }

        public string CopyToFolderHistory
        {
            // Defaults to the text "0".
            get => this.store.GetValue("CopyToFolderHistory", "0");
            set => this.store.SetValue("CopyToFolderHistory", value);
        }

        public bool ShowDeleteButtonInMessageList
        {
            // On by default.
            get => this.store.GetValue("ShowDeleteButtonInMessageList", true);
            set => this.store.SetValue("ShowDeleteButtonInMessageList", value);
        }

        public bool EnableAtMentions
        {
            // On by default.
            get => this.store.GetValue("EnableAtMentions", true);
            set => this.store.SetValue("EnableAtMentions", value);
        }

        public bool ShowSuggestionsFromSentFolder
        {
            // On by default.
            get => this.store.GetValue("ShowSuggestionsFromSentFolder", true);
            set => this.store.SetValue("ShowSuggestionsFromSentFolder", value);
        }

        public int RemoveWatchForReplyFromUnrepliedFolder
        {
            // Raw int behind RemoveWatchForReplyFromUnrepliedFolderSelectedOption, 0 when absent.
            get => this.store.GetValue("RemoveWatchForReplyFromUnrepliedFolder", 0);
            set => this.store.SetValue("RemoveWatchForReplyFromUnrepliedFolder", value);
        }

        public string GetLeftSpineChatFolders(string defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("LeftSpineChatFolders", defaultValue);
        }

        public void SetLeftSpineChatFolders(string value)
        {
            // Writes the folder list text.
            this.store.SetValue("LeftSpineChatFolders", value);
        }

        public string EnvelopeSenderAddress
        {
            // Empty when absent.
            get => this.store.GetValue("EnvelopeSenderAddress", string.Empty);
            set => this.store.SetValue("EnvelopeSenderAddress", value);
        }

        public bool SwipeBetweenMessages
        {
            // On by default.
            get => this.store.GetValue("SwipeBetweenMessages", true);
            set => this.store.SetValue("SwipeBetweenMessages", value);
        }

        public bool LogAutomaticArchiving
        {
            // Off by default.
            get => this.store.GetValue("LogAutomaticArchiving", false);
            set => this.store.SetValue("LogAutomaticArchiving", value);
        }

        public long ReminderCustomSnoozeLastValue
        {
            // A long, 0 when absent.
            get => this.store.GetValue("ReminderCustomSnoozeLastValue", 0L);
            set => this.store.SetValue("ReminderCustomSnoozeLastValue", value);
        }

        public string SearchChannelRange
        {
            // Text token, "CurrentChannel" when absent.
            get => this.store.GetValue("SearchChannelRange", "CurrentChannel");
            set => this.store.SetValue("SearchChannelRange", value);
        }

        public bool MarkMessagesReadMovedToArchive
        {
            // Off by default.
            get => this.store.GetValue("MarkMessagesReadMovedToArchive", false);
            set => this.store.SetValue("MarkMessagesReadMovedToArchive", value);
        }

        public int UseFolderColorFor
        {
            // Raw int behind UseFolderColorForSelectedOption, 1 when absent.
            get => this.store.GetValue("UseFolderColorFor", 1);
            set => this.store.SetValue("UseFolderColorFor", value);
        }

        public bool AskBeforeDeletingQuickAction
        {
            // On by default.
            get => this.store.GetValue("AskBeforeDeletingQuickAction", true);
            set => this.store.SetValue("AskBeforeDeletingQuickAction", value);
        }

        public bool PushNotificationsEnabled
        {
            // On by default.
            get => this.store.GetValue("PushNotificationsEnabled", true);
            set => this.store.SetValue("PushNotificationsEnabled", value);
        }

        public string NotificationSound
        {
            // Text token, "default" when absent.
            get => this.store.GetValue("NotificationSound", "default");
            set => this.store.SetValue("NotificationSound", value);
        }

        public string ReminderSound
        {
            // Text token, "default" when absent.
            get => this.store.GetValue("ReminderSound", "default");
            set => this.store.SetValue("ReminderSound", value);
        }

        public string WeatherLocationData
        {
            // Empty when absent.
            get => this.store.GetValue("WeatherLocationData", string.Empty);
            set => this.store.SetValue("WeatherLocationData", value);
        }

        /// <summary>
        /// The weather service the forecast and the place search ask (its address; empty: none is reached).
        /// </summary>
        public string WeatherServiceUrl
        {
            // An empty default means no service is configured.
            get => this.store.GetValue("WeatherServiceUrl", string.Empty);
            set => this.store.SetValue("WeatherServiceUrl", value);
        }

        /// <summary>
        /// The product's server the holiday calendars are asked of (its address; empty: none is reached).
        /// </summary>
        public string RemoteServerUrl
        {
            // An empty default means no server is configured.
            get => this.store.GetValue("RemoteServerUrl", string.Empty);
            set => this.store.SetValue("RemoteServerUrl", value);
        }

        public bool MessageTemplateFirstUseShown
        {
            // Off by default.
            get => this.store.GetValue("MessageTemplateFirstUseShown", false);
            set => this.store.SetValue("MessageTemplateFirstUseShown", value);
        }

        public bool GetEncryptionSigningEnabled(bool defaultValue)
        {
            // Caller-supplied fallback.
            return this.store.GetValue("EncryptionSigningEnabled", defaultValue);
        }

        public void SetEncryptionSigningEnabled(bool value)
        {
            // Writes the flag under "EncryptionSigningEnabled".
            this.store.SetValue("EncryptionSigningEnabled", value);
        }

        public bool EnableArtificialIntelligence
        {
            // On by default.
            get => this.store.GetValue("EnableArtificialIntelligence", true);
            set => this.store.SetValue("EnableArtificialIntelligence", value);
        }

        public bool UseThirdPartyAIProvider
        {
            // Off by default, so the third-party keys below matter only once this is stored as
            // true.
            get => this.store.GetValue("UseThirdPartyAIProvider", false);
            set => this.store.SetValue("UseThirdPartyAIProvider", value);
        }

        public string ThirdPartyAIUrl
        {
            // Empty when absent.
            get => this.store.GetValue("ThirdPartyAIUrl", string.Empty);
            set => this.store.SetValue("ThirdPartyAIUrl", value);
        }
        public string ThirdPartyAIApiKey
        {
            // Empty when absent; stored as given.
            get => this.store.GetValue("ThirdPartyAIApiKey", string.Empty);
            set => this.store.SetValue("ThirdPartyAIApiKey", value);
        }

        public string ThirdPartyAIModels
        {
            // Defaults to the two characters "[]", text that parses as an empty JSON array,
            // instead of an empty string.
            get => this.store.GetValue("ThirdPartyAIModels", "[]");
            set => this.store.SetValue("ThirdPartyAIModels", value);
        }

        public string ThirdPartyAIPrimaryModel
        {
            // Empty when absent.
            get => this.store.GetValue("ThirdPartyAIPrimaryModel", string.Empty);
            set => this.store.SetValue("ThirdPartyAIPrimaryModel", value);
        }

        public string ThirdPartyAIAssistantModels
        {
            // Defaults to "[]", like ThirdPartyAIModels.
            get => this.store.GetValue("ThirdPartyAIAssistantModels", "[]");
            set => this.store.SetValue("ThirdPartyAIAssistantModels", value);
        }

        public bool ThirdPartyAIWebSearch
        {
            // Off by default.
            get => this.store.GetValue("ThirdPartyAIWebSearch", false);
            set => this.store.SetValue("ThirdPartyAIWebSearch", value);
        }

        public bool ShowAISummarizeButton
        {
            // On by default.
            get => this.store.GetValue("ShowAISummarizeButton", true);
            set => this.store.SetValue("ShowAISummarizeButton", value);
        }

        public bool EnableContextualReplies
        {
            // On by default.
            get => this.store.GetValue("EnableContextualReplies", true);
            set => this.store.SetValue("EnableContextualReplies", value);
        }

        public bool EnableAITaskDetection
        {
            // On by default.
            get => this.store.GetValue("EnableAITaskDetection", true);
            set => this.store.SetValue("EnableAITaskDetection", value);
        }

        public bool EnableAIEventDetection
        {
            // On by default.
            get => this.store.GetValue("EnableAIEventDetection", true);
            set => this.store.SetValue("EnableAIEventDetection", value);
        }

        public string StoredPromptsJson
        {
            // Empty when absent.
            get => this.store.GetValue("StoredPromptsJson", string.Empty);
            set => this.store.SetValue("StoredPromptsJson", value);
        }

        public bool EnableMCP
        {
            // Off by default.
            get => this.store.GetValue("EnableMCP", false);
            set => this.store.SetValue("EnableMCP", value);
        }

        public string MCPSecret
        {
            // Empty when absent; stored as given.
            get => this.store.GetValue("MCPSecret", string.Empty);
            set => this.store.SetValue("MCPSecret", value);
        }

        public bool AllowTootipsWithItemCounts
        {
            // The key keeps the spelling "Tootips"; on by default.
            get => this.store.GetValue("AllowTootipsWithItemCounts", true);
            set => this.store.SetValue("AllowTootipsWithItemCounts", value);
        }

        public bool AlwaysShowAllFolders
        {
            // Off by default.
            get => this.store.GetValue("AlwaysShowAllFolders", false);
            set => this.store.SetValue("AlwaysShowAllFolders", value);
        }

        public int TextAndBackgroundStyleForUnread
        {
            // Raw int behind TextAndBackgroundStyleForUnreadOptions, 0 when absent.
            get => this.store.GetValue("TextAndBackgroundStyleForUnread", 0);
            set => this.store.SetValue("TextAndBackgroundStyleForUnread", value);
        }

        public int ScrollbarsStyle
        {
            // Raw int behind ScrollbarsStyleOptions, 0 when absent.
            get => this.store.GetValue("ScrollbarsStyle", 0);
            set => this.store.SetValue("ScrollbarsStyle", value);
        }

        public bool ConversationsOrderLatestOnTop
        {
            // Off by default.
            get => this.store.GetValue("ConversationsOrderLatestOnTop", false);
            set => this.store.SetValue("ConversationsOrderLatestOnTop", value);
        }

        public int ShowUpcomingTasksWithin
        {
            // Falls back to 32 when absent.
            get => this.store.GetValue("ShowUpcomingTasksWithin", 32);
            set => this.store.SetValue("ShowUpcomingTasksWithin", value);
        }

        public string AccountGroups
        {
            // Empty when absent.
            get => this.store.GetValue("AccountGroups", string.Empty);
            set => this.store.SetValue("AccountGroups", value);
        }

        public bool AfterDeletingMessageSelectPrevious
        {
            // Off by default.
            get => this.store.GetValue("AfterDeletingMessageSelectPrevious", false);
            set => this.store.SetValue("AfterDeletingMessageSelectPrevious", value);
        }

        public bool PlaySoundOnSend
        {
            // Off by default; the file comes from PlaySoundOnSendFilename.
            get => this.store.GetValue("PlaySoundOnSend", false);
            set => this.store.SetValue("PlaySoundOnSend", value);
        }

        public string PlaySoundOnSendFilename
        {
            // Empty when absent.
            get => this.store.GetValue("PlaySoundOnSendFilename", string.Empty);
            set => this.store.SetValue("PlaySoundOnSendFilename", value);
        }

        public int CalendarsIMIPPreview
        {
            // Raw int behind CalendarsIMIPPreviewOption, 1 when absent.
            get => this.store.GetValue("CalendarsIMIPPreview", 1);
            set => this.store.SetValue("CalendarsIMIPPreview", value);
        }

        /// <summary>
        /// Gets or sets a factor to scale the entire user interface by font scale factor
        /// </summary>
        public float UserFontScaleFactor
        {
            // A float with 1.0f as the fallback, so an unset store applies no scaling.
            get => this.store.GetValue("UserFontScaleFactor", 1.0f);
            set => this.store.SetValue("UserFontScaleFactor", value);
        }

        public string MobileColorTheme
        {
            // Empty when absent.
            get => this.store.GetValue("MobileColorTheme", string.Empty);
            set => this.store.SetValue("MobileColorTheme", value);
        }

        public bool AccountUpgradeWarningShown
        {
            // Off by default.
            get => this.store.GetValue("AccountUpgradeWarningShown", false);
            set => this.store.SetValue("AccountUpgradeWarningShown", value);
        }

        public bool AirSyncGraphMigrationWarningShown
        {
            // Off by default.
            get => this.store.GetValue("AirSyncGraphMigrationWarningShown", false);
            set => this.store.SetValue("AirSyncGraphMigrationWarningShown", value);
        }

        public bool ExchangeGraphMigrationWarningShown
        {
            // Off by default.
            get => this.store.GetValue("ExchangeGraphMigrationWarningShown", false);
            set => this.store.SetValue("ExchangeGraphMigrationWarningShown", value);
        }

        public bool GraphPushBanner110Processed
        {
            // Off by default.
            get => this.store.GetValue("GraphPushBanner110Processed", false);
            set => this.store.SetValue("GraphPushBanner110Processed", value);
        }

        public bool ShowCompletedTasksInAll
        {
            // Off by default.
            get => this.store.GetValue("ShowCompletedTasksInAll", false);
            set => this.store.SetValue("ShowCompletedTasksInAll", value);
        }

        public bool ShowMessageDetailInPortrait
        {
            // Off by default.
            get => this.store.GetValue("ShowMessageDetailInPortrait", false);
            set => this.store.SetValue("ShowMessageDetailInPortrait", value);
        }

        public int WeekCalendarZoom
        {
            // Falls back to 100 when absent.
            get => this.store.GetValue("WeekCalendarZoom", 100);
            set => this.store.SetValue("WeekCalendarZoom", value);
        }

        public bool ShowAvatarsInMessageDetail
        {
            // On by default.
            get => this.store.GetValue("ShowAvatarsInMessageDetail", true);
            set => this.store.SetValue("ShowAvatarsInMessageDetail", value);
        }

        public bool ConversationsShowMessagesFromOtherFolders
        {
            // On by default.
            get => this.store.GetValue("ConversationsShowMessagesFromOtherFolders", true);
            set => this.store.SetValue("ConversationsShowMessagesFromOtherFolders", value);
        }

        public bool ConversationsAlwaysExpandSelectedConversation
        {
            // Off by default.
            get => this.store.GetValue("ConversationsAlwaysExpandSelectedConversation", false);
            set => this.store.SetValue("ConversationsAlwaysExpandSelectedConversation", value);
        }

        public bool ConversationsParticipantsFromOldestToNewest
        {
            // On by default.
            get => this.store.GetValue("ConversationsParticipantsFromOldestToNewest", true);
            set => this.store.SetValue("ConversationsParticipantsFromOldestToNewest", value);
        }

        public bool ConversationsParticipantsIncludeMe
        {
            // On by default.
            get => this.store.GetValue("ConversationsParticipantsIncludeMe", true);
            set => this.store.SetValue("ConversationsParticipantsIncludeMe", value);
        }

        public bool ShowFolderInMessageDetail
        {
            // On by default.
            get => this.store.GetValue("ShowFolderInMessageDetail", true);
            set => this.store.SetValue("ShowFolderInMessageDetail", value);
        }

        public bool PopPageAfterCurrentItemIsDeleted
        {
            // On by default.
            get => this.store.GetValue("PopPageAfterCurrentItemIsDeleted", true);
            set => this.store.SetValue("PopPageAfterCurrentItemIsDeleted", value);
        }

        public string CustomSearchFolderHistory
        {
            // Defaults to the text "0", like the other history keys.
            get => this.store.GetValue("CustomSearchFolderHistory", "0");
            set => this.store.SetValue("CustomSearchFolderHistory", value);
        }

        public int CloudStorageAttachmentPasteAction
        {
            // Raw int behind CloudStorageAttachmentPasteActionOption, 0 when absent.
            get => this.store.GetValue("CloudStorageAttachmentPasteAction", 0);
            set => this.store.SetValue("CloudStorageAttachmentPasteAction", value);
        }

        public int EmailForRepliesAndForwards
        {
            // Raw int behind EmailForRepliesAndForwardsOptions, 2 when absent; the version-11
            // upgrade sets it from an older boolean.
            get => this.store.GetValue("EmailForRepliesAndForwards", 2);
            set => this.store.SetValue("EmailForRepliesAndForwards", value);
        }

        public int SendLater
        {
            // Raw int behind SendLaterOptions, -1 when absent.
            get => this.store.GetValue("SendLater", -1);
            set => this.store.SetValue("SendLater", value);
        }

        public string CalendarPrimaryTimeZoneId
        {
            // Empty when absent.
            get => this.store.GetValue("CalendarPrimaryTimeZoneId", string.Empty);
            set => this.store.SetValue("CalendarPrimaryTimeZoneId", value);
        }

        public string CalendarPrimaryTimeZoneLabel
        {
            // Empty when absent.
            get => this.store.GetValue("CalendarPrimaryTimeZoneLabel", string.Empty);
            set => this.store.SetValue("CalendarPrimaryTimeZoneLabel", value);
        }

        public string CalendarOtherTimeZonesJson
        {
            // Empty when absent.
            get => this.store.GetValue("CalendarOtherTimeZonesJson", string.Empty);
            set => this.store.SetValue("CalendarOtherTimeZonesJson", value);
        }

        public bool NetworkProxyUseAuthentication
        {
            // On by default.
            get => this.store.GetValue("NetworkProxyUseAuthentication", true);
            set => this.store.SetValue("NetworkProxyUseAuthentication", value);
        }

        public string NetworkProxyUsername
        {
            // Empty when absent.
            get => this.store.GetValue("NetworkProxyUsername", string.Empty);
            set => this.store.SetValue("NetworkProxyUsername", value);
        }

        public string NetworkProxyPassword
        {
            // Empty when absent; stored as given.
            get => this.store.GetValue("NetworkProxyPassword", string.Empty);
            set => this.store.SetValue("NetworkProxyPassword", value);
        }

        public int DefaultRuleCreateType
        {
            // -1 when absent; separate from DefaultRuleType.
            get => this.store.GetValue("DefaultRuleCreateType", -1);
            set => this.store.SetValue("DefaultRuleCreateType", value);
        }

        public int EMSyncVersion
        {
            // Stored under the dotted key "EMSync.Version"; 0 when absent.
            get => this.store.GetValue("EMSync.Version", 0);
            set => this.store.SetValue("EMSync.Version", value);
        }

        /// <summary>
        /// Tries to get a dynamic setting by the key.
        /// </summary>
        public bool TryGetDynamicKeyStringValue(string name, [NotNullWhen(true)] out string? value, bool bypassCache = false)
        {
            // Forwards bypassCache to the store; the NotNullWhen attribute tells callers value is
            // non-null whenever this returns true.
            return this.store.TryGetValue(name, bypassCache, out value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// </summary>
        public string GetDynamicKeyStringValue(string name, string defaultValue)
        {
            // The caller names the key and supplies the fallback, so any string setting can be
            // reached without a dedicated property.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyStringValue(string name, string value)
        {
            // Writes any key by name, so a typo here creates a new key instead of updating an
            // existing one.
            this.store.SetValue(name, value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// </summary>
        public bool GetDynamicKeyBoolValue(string name, bool defaultValue)
        {
            // Same store read as the fixed bool properties, with a caller-named key.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyBoolValue(string name, bool value)
        {
            // Writes the bool under the given key.
            this.store.SetValue(name, value);
        }

        /// <summary>
        /// Tries to get a dynamic setting by the key.
        /// </summary>
        public bool TryGetDynamicKeyIntValue(string name, out int value)
        {
            // Returns false when the key is missing.
            return this.store.TryGetValue(name, out value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// </summary>
        public int GetDynamicKeyIntValue(string name, int defaultValue)
        {
            // Caller-named key and fallback.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyIntValue(string name, int value)
        {
            // Writes the int under the given key.
            this.store.SetValue(name, value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// </summary>
        public long GetDynamicKeyLongValue(string name, long defaultValue)
        {
            // Caller-named key and long fallback.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyLongValue(string name, long value)
        {
            // Writes the long under the given key.
            this.store.SetValue(name, value);
        }

        /// <summary>
        /// Tries to get a dynamic setting by the key.
        /// </summary>
        public bool TryGetDynamicKeyFloatValue(string name, out float value)
        {
            // Returns false when the key is missing.
            return this.store.TryGetValue(name, out value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// </summary>
        public float GetDynamicKeyFloatValue(string name, float defaultValue)
        {
            // Caller-named key and float fallback.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyFloatValue(string name, float value)
        {
            // Writes the float under the given key.
            this.store.SetValue(name, value);
        }

        /// <summary>
        /// Tries to get a dynamic setting by the key.
        /// Values returned by this function should be stored in
        /// the variables of declared types int, string, bool, long, float
        /// before they are used in the application.
        /// </summary>
        public bool TryGetDynamicKeyValueUnsafe(string name, [NotNullWhen(true)] out object value)
        {
            // Hands back the boxed object as stored, with no type conversion; callers test or cast
            // it themselves.
            return this.store.TryGetValue(name, out value);
        }

        /// <summary>
        /// Gets the value of a dynamic setting for key.
        /// Values returned by this function should be stored in
        /// the variables of declared types int, string, bool, long, float
        /// before they are used in the application.
        /// </summary>
        public object GetDynamicKeyValueUnsafe(string name, object defaultValue)
        {
            // Returns the stored object, or the given fallback, with no conversion.
            return this.store.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Sets the value of a dynamic setting for key.
        /// </summary>
        public void SetDynamicKeyValueUnsafe(string name, object value)
        {
            // Writes whatever object is passed, with no conversion.
            this.store.SetValue(name, value);
        }
    }
}
