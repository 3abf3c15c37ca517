/*
 * Shows a chat conversation with fixed sample content. Visualize builds chat properties from the
 * sample IM account and the first sample contact, then passes them to the control together with an
 * in-memory history provider. The text box is disabled, so no message can be typed. The nested
 * provider answers every request for older messages with the same two-message page and reports no
 * further history in either direction.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.ThemeEditor.UI.DataProviders;
using RenriVel.UI.Chat;
using RenriVel.UI.Controls.Chat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes chat
    /// </summary>
    public class ChatVisualizer : GenericControlVisualizer<ControlChat>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            base.Visualize(parent);

            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(450, 350));

            IIMAccount account = ChatProvider.GetIMAccount();
            // First throws if the sample contact folder is empty, so the preview needs at least
            // one contact.
            Storage.Application.Contact.ContactItem contact = ContactsProvider.GetContactFolder().ContactItems.First();

            // Selection and replying are enabled here, and the provider's
            // GetSupportedMessageActions also returns Select and Reply for every message.
            ChatProperties props = new ChatProperties(account, contact)
            {
                EnableMessageSelection = true,
                CanReplyToMessage = true
            };

            VisualiserHistoryProvider provider = new VisualiserHistoryProvider();

            // Disable textarea (and therefore sending new messages)
            control.TextBox.Enabled = false;

            control.SetChannel(props, provider);
        }

        /// <inheritdoc/>
        protected override ControlChat CreateControl()
        {
            return new ControlChat();
        }

        /// <summary>
        /// Serves a fixed history instead of reading stored messages. It holds no state, so Reset
        /// and Dispose have nothing to do.
        /// </summary>
        private class VisualiserHistoryProvider : IMessageHistoryProvider, IDisposable
        {
            public VisualiserHistoryProvider()
            {
            }

            /// <summary>
            /// With both Has flags false and both dates left at the DateTime default, the provider
            /// presents its single page as the whole history.
            /// </summary>
            public virtual bool HasOlderMessages => false;

            public virtual DateTime OldestMessageDate => default(DateTime);

            public virtual bool HasLaterMessages => false;

            public virtual DateTime LatestMessageDate => default(DateTime);

            public void Reset()
            {
            }

            /// <summary>
            /// Builds new message objects on every call, so the timestamps come from the current
            /// UTC time at that moment. Skip(1).First throws unless the sample folder holds at
            /// least two contacts.
            /// </summary>
            public Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken)
            {
                IIMAccount account = ChatProvider.GetIMAccount();
                Storage.Application.Contact.ContactItem contacts = ContactsProvider.GetContactFolder().ContactItems.First();
                Storage.Application.Contact.ContactItem firstContact = ContactsProvider.GetContactFolder().ContactItems.Skip(1).First();
                Storage.Application.Contact.ContactItem secondContact = ContactsProvider.GetContactFolder().ContactItems.Skip(1).First();

                // The first message is incoming and stamped 15 minutes before the second, so it is
                // the older of the two. Its body carries an HTML anchor with class "mention" that
                // points to a contact URI built from a contact's primary IM UIN.
                var imMsg1 = new IMMessageComposer(secondContact.DataObject.Oid, contacts, secondContact, IMType.Jabber, contacts.PrimaryIM.Uin, IMFlags.Incoming, DateTime.UtcNow.AddMinutes(-15), string.Empty, string.Empty, $"Hello <a class=\"mention\" href=\"contact://{firstContact.PrimaryIM.Uin}\" contact=\"{firstContact.PrimaryIM.Uin}\">Robin Hale</a>, how are you?", MessageType.Standard);
                // The reply is outgoing, stamped at the current time, and uses the "mention_me"
                // class, so both mention styles appear in the page.
                var imMsg2 = new IMMessageComposer(secondContact.DataObject.Oid, firstContact, secondContact, IMType.Jabber, firstContact.PrimaryIM.Uin, IMFlags.Outgoing, DateTime.UtcNow, string.Empty, string.Empty, $"I'm fine, thanks for asking <a class=\"mention_me\" href=\"contact://{contacts.PrimaryIM.Uin}\" contact=\"{contacts.PrimaryIM.Uin}\">John Doe</a>.", MessageType.Standard);

                return Task.FromResult(new ChatPage(new List<IIMMessage>()
                {
                    imMsg1,
                    imMsg2
                }));
            }

            public Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken)
            {
                // An empty list produces a page with no messages, so there is no later history.
                return Task.FromResult(new ChatPage(new List<Storage.Application.IM.IMMessage>()));
            }

            protected virtual Task<ChatPage> GetOlderMessagesInt(CancellationToken cancellationToken)
            {
                return Task.FromResult(ChatPage.Empty);
            }

            protected virtual Task<ChatPage> GetLatterMessagesInt(CancellationToken cancellationToken)
            {
                return Task.FromResult(ChatPage.Empty);
            }

            public virtual ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
            {
                // Every message gets the same four actions, whatever its content.
                return ChatMessageActionType.Copy | ChatMessageActionType.Reply | ChatMessageActionType.ShowInContext | ChatMessageActionType.Select;
            }

            public virtual ChatChannelActionType GetSupportedChannelActions(IM.ChannelInfo channelInfo, IContact selectedMember)
            {
                // No channel actions are offered, whatever channel or member is passed.
                return ChatChannelActionType.None;
            }

            protected virtual void Dispose(bool disposing)
            {
            }

            /// <summary>
            /// Follows the standard dispose pattern; the virtual overload has no resources to
            /// release.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
