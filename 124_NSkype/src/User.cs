using System;
using System.Globalization;
using System.Collections.Generic;

using NSkype.Connector;

namespace NSkype
{
    /// <summary>
    /// It is instance of skype user, to which you can send chat messages or make voice calls.
    /// It is able to get skype users, its current online status, about and titles.
    /// </summary>
    public sealed class User : SkypeObjectWithId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="connector">including skype connector instance.</param>
        /// <param name="id">skype user identificator</param>
        public User(Connector.Connector connector, string id)
            : base(connector, id)
        {
        }

        /// <summary>
        /// Gets the user's about text.
        /// </summary>
        /// <value><see cref="string"/></value>
        public string About
        {
            get { return GetProperty("USER", "ABOUT"); }
        }

        /// <summary>
        /// Gets the user's birthday, or <see cref="DateTime.MinValue"/> when it is not set.
        /// </summary>
        /// <value><see cref="DateTime"/></value>
        public DateTime Birthday
        {
            get 
            {
                string birthDay = GetProperty("USER", "BIRTHDAY");
                // "0" marks an unset birthday. Any other value must be exactly eight digits, e.g.
                // "19850314" for 14 March 1985, or ParseExact throws FormatException. The
                // invariant culture keeps the result independent of the thread culture.
                if (birthDay == "0")
                    return DateTime.MinValue;
                else
                    return DateTime.ParseExact(birthDay, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the user's city.
        /// </summary>
        /// <value><see cref="string"/></value>
        public string City
        {
            get { return GetProperty("USER", "CITY"); }
        }

        /// <summary>
        /// Gets the user's country.
        /// </summary>
        /// <value><see cref="string"/></value>
        public string Country
        {
            get { return GetProperty("USER", "COUNTRY"); }
        }

        /// <summary>
        /// Gets the user's display name.
        /// </summary>
        /// <value><see cref="string"/></value>
        public string DisplayName
        {
            get { return GetProperty("USER", "DISPLAYNAME"); }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        /// <value><see cref="string"/></value>
        public string FullName
        {
            get { return GetProperty("USER", "FULLNAME"); }
        }

        /// <summary>
        /// Gets whether the user is authorized.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsAuthorized
        {
            // Only the exact reply "TRUE" counts as true; any other text, including lowercase,
            // yields false.
            get { return GetProperty("USER", "ISAUTHORIZED") == "TRUE"; }
        }

        /// <summary>
        /// Gets whether the user is blocked.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsBlocked
        {
            // Same rule: only "TRUE" yields true.
            get { return GetProperty("USER", "ISBLOCKED") == "TRUE"; }
        }

        /// <summary>
        /// Gets whether call forwarding is active for the user.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsCallForwardActive
        {
            // Same rule: only "TRUE" yields true.
            get { return GetProperty("USER", "IS_CF_ACTIVE") == "TRUE"; }
        }

        /// <summary>
        /// Gets whether the user is a SkypeOut contact.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsSkypeOutContact
        {
            get { return GetProperty("USER", "SkypeOut") == "TRUE"; }
        }

        /// <summary>
        /// Gets whether the user is video capable.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsVideoCapable
        {
            // Same rule: only "TRUE" yields true.
            get { return GetProperty("USER", "IS_VIDEO_CAPABLE") == "TRUE"; }
        }

        /// <summary>
        /// Gets whether the user is voice mail capable.
        /// </summary>
        /// <value><see cref="Boolean"/></value>
        public bool IsVoiceMailCapable
        {
            // Same rule: only "TRUE" yields true.
            get { return GetProperty("USER", "IS_VOICEMAIL_CAPABLE") == "TRUE"; }
        }

        /// <summary>
        /// Gets the user's online status.
        /// </summary>
        /// <value><see cref="OnlineStatus"/></value>
        public OnlineStatus OnlineStatus
        {
            // Uses the same ParseStatus as the OnlineStatusChanged event in Skype, so the property
            // and the event map statuses alike.
            get { return ParseStatus(GetProperty("USER", "ONLINESTATUS")); }
        }

        /// <summary>
        /// Gets user's complete chat message history.
        /// </summary>
        public IEnumerable<ChatMessage> Messages
        {
            get
            {
                // The search is narrowed by this user's Id; each returned id is wrapped in a new
                // ChatMessage.
                return Search<ChatMessage>(
                    "SEARCH CHATMESSAGES " + Id,
                    "CHATMESSAGES ",
                    (c, id) => new ChatMessage(c, id));
            }
        }

        /// <summary>
        /// Gets user's complete calls history.
        /// </summary>
        public IEnumerable<Call> Calls
        {
            get
            {
                // The search is narrowed by this user's Id; each returned id is wrapped in a new
                // Call.
                return Search<Call>(
                    "SEARCH CALLS " + Id,
                    "CALLS ",
                    (c, id) => new Call(c, id));
            }
        }

        public override string ToString()
        {
            // A User prints as its id, e.g. when shown in lists.
            return Id;
        }
    }
}
