using RenriVel.Accounts;
using RenriVel.Contact;
using System.Collections.Generic;
using System.Linq;
using RenriVel.IM;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Holds properties for a open IM Chat tab.
    /// </summary>
    public class ChatTabProperties
    {
        #region Properties
        /// <summary>
        /// <see cref="IIMAccount"/> that originally received the message.
        /// </summary>
        public IIMAccount IMAccount { get; private set; }

        /// <summary>
        /// Contact from which received messages.
        /// </summary>
        public IContact Contact { get; private set; }

        /// <summary>
        /// Contact IM representation of the Contact from which messages were received.
        /// </summary>
        public ContactIM ContactIM => Contact.InstantMessengers.First();

        /// <summary>
        /// Gets or sets the value indicating whether the chat tab has archive 
        /// messages in local database. If the value is false, new archive messages
        /// may be fetched from server.
        /// </summary>
        public bool HasLocalArchiveMessages { get; set; }

        /// <summary>
        /// Gets the value indicating whether older messages should be syncd from
        /// server in. This should be false if chat tab is using local messages 
        /// from local archive.
        /// </summary>
        public bool SyncArchive { get; private set; }

        /// <summary>
        /// Gets the new messages that should be shown in the chat panel when tab
        /// is opened.
        /// </summary>
        public List<IIMMessage> NewMessages { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of <see cref="ChatTabProperties"/> class.
        /// </summary>
        /// <param name="account">Account instance.</param>
        /// <param name="contact">Contact from which messages were received.</param>
        /// <param name="hasLocalArchiveMessages">The value indicating whether chat tab has archive 
        /// messages in local database.</param>
        /// <param name="syncArchive">The value indicating whether older messages should be syncd from
        /// server in.</param>
        /// <param name="newMessages">The new messages that should be shown in chat panel when tab
        /// is opened.</param>
        public ChatTabProperties(
            IIMAccount account,
            IContact contact,
            bool hasLocalArchiveMessages,
            bool syncArchive = false,
            List<IIMMessage> newMessages = null)
        {
            // Stored as given with no null check. A null contact fails only later, when ContactIM
            // is read, and the same happens if the contact has no instant messenger entries, since
            // First throws on an empty sequence.
            this.IMAccount = account;
            this.Contact = contact;
            // HasLocalArchiveMessages stays writable after construction so the tab can record that
            // local archive messages now exist. SyncArchive is fixed here and should be false when
            // the tab uses the local archive.
            this.HasLocalArchiveMessages = hasLocalArchiveMessages;
            this.SyncArchive = syncArchive;
            // The list is kept by reference, not copied, so later changes by the caller show up
            // here. When omitted it stays null rather than empty, so readers must check for null
            // before enumerating.
            this.NewMessages = newMessages;
        }
        #endregion
    }
}
