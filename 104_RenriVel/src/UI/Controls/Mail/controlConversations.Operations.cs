using System;
using System.ComponentModel;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

#nullable enable

namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// The conversation list's bound message detail, its events and the operations the main view's
    /// message container passes on beside those of the other files.
    /// </summary>
    public partial class controlConversations
    {
        public event EventHandler<EventArgs>? SelectedMessageChanged;

        /// <summary>Raised before the selection moves, so handlers can still act on the old message.</summary>
        public event EventHandler<EventArgs>? SelectedMessageChanging;

        /// <summary>The detail pane tied to this list; null when none is attached.</summary>
        private ControlMailDetail? messageDetail;

        [DefaultValue(false)]
        public bool AllowFlagUndo { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlMailDetail? BoundMessageDetail
        {
            get => messageDetail;
            set
            {
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged -= messageDetail_CurrentMailChanged;
                messageDetail = value;
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged += messageDetail_CurrentMailChanged;
            }
        }

        /// <summary>True while no view is being built, so the folder counts can be shown.</summary>
        public bool FolderCountUpdated => creatingViewCount == 0;

        /// <summary>
        /// Pins the newest mail of each selected conversation that has no pinned mail, and the
        /// selected mails not pinned yet.
        /// </summary>
        public void Pin() => CommonOperations.Pin(GetActionableItems(false, false, true).GroupBy(m => m.DataObject.ConversationId)
            .Where(g => !g.Any(m => m.Flags.HasFlag(MailFlags.Pinned))).Select(g => g.OrderByDescending(m => m.ReceivedDate).First())
            .Concat(GetActionableSubItems(false).Where(m => !m.Flags.HasFlag(MailFlags.Pinned))).Distinct().ToList(), true, RunAnimation);

        /// <summary>Unpins the pinned mails of the selected conversations and the selected pinned mails.</summary>
        public void Unpin() => CommonOperations.Pin(GetActionableItems(false, false, true).Concat(GetActionableSubItems(false))
            .Where(m => m.Flags.HasFlag(MailFlags.Pinned)).Distinct().ToList(), true, RunAnimation);

        /// <summary>Translates the messages shown in the bound message detail.</summary>
        public void Translate() => messageDetail?.TranslateDisplayed();

        /// <summary>
        /// Tells that messages were handed over for sending: the notice lasts from the hand-over
        /// (local time) until they go out (their send-after time, UTC), and its undo link takes them
        /// back to the drafts.
        /// </summary>
        public void NotifyMessagesSent(UIUtils.MessagesSentEventArgs args)
        {
            RunAnimation(new ControlAnimatedPopUp.AnimationSetup
            {
                Text = RenriVel.Resources.UI.Forms.SendingMessage,
                DefaultUndo = true,
                Duration = (int)Math.Max(0, (args.Messages.Max(m => m.SendAfter) - args.SendingTime.ToUniversalTime()).TotalMilliseconds),
                UndoAction = () => BaseCommonOperations.UndoSend(Program.AccountManager, args.Messages)
            });
        }
    }
}
