/*
 * Holds the settings for one chat view of an IM account and an optional contact. The constructor
 * resolves the chat and contact folders from the account. The init-only flags are fixed when the
 * object is created, while ShowMyMentions, ShowStarred and HighlightText can change afterwards.
 */
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.Chat
{
    public class ChatProperties
    {
        public ChatProperties(IIMAccount account, IContact? contact)
        {
            IMAccount = account;
            Contact = contact;
            
            // Each folder is the first entry of the account's home set for that type, so an
            // account without one makes construction fail.
            ChatFolder = account.GetHomeSet(FolderType.Chat).First();
            ContactFolder = account.GetHomeSet(FolderType.Contact).First();
        }

        public IIMAccount IMAccount { get; }

        public IContact? Contact { get; }

        public ContactIM? ContactIM => Contact?.PrimaryIM;

        public IIMMessage? ThreadMessage { get; init; }

        /// <summary>
        /// Is null when ThreadMessage is null.
        /// </summary>
        public string? Thread => ThreadMessage?.UniqueId;

        public Folder ChatFolder { get; }
        public Folder ContactFolder { get; }

        public bool CanReplyToMessage { get; init; }

        public bool ShowChannelLink { get; init; } = false;

        public string? PreselectedMessageId { get; init; }

        public bool ShowThreadReplies { get; init; } = false;

        public bool ShowMyMentions { get; set; } = false;

        public bool ShowStarred { get; set; } = false;

        public string? HighlightText { get; set; }
        
        public bool UpdateLastRead { get; init; } = true;
        
        public bool EnableMessageSelection { get; init; } = true;
        
        public bool FocusComposer { get; init; } = true;
    }
}
