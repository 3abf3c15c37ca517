/*
 * Holds one instant-messaging address of a contact together with chat state such as last message,
 * unread count, subscription, visibility, flags and permissions. Construction validates the
 * required strings. Every With method returns either the same instance or a copy built through the
 * constructor without contactOid, so ContactOid, the only settable property, is 0 on copies.
 * TryParseUri turns "protocol:value" text into an instance, using GetIMTypeFromText to map the
 * protocol, and GenerateURI builds such text from a type and UIN. Equals and GetHashCode cover
 * identity fields and leave out ContactOid and the message, read and channel fields.
 */
using System;

namespace RenriVel.Contact
{
    public sealed class ContactIM
    {
        #region Constructor

        /// <summary>
        /// Leaves every string null and every other property at its default, skipping the null
        /// checks the other constructors make; ContactOid stays 0.
        /// </summary>
        public ContactIM()
        {

        }

        /// <summary>
        /// An address of the given messenger: the UIN serves as the specific UIN too, the other texts are empty.
        /// </summary>
        public ContactIM(string displayName, IMType iMType, string uin)
            : this(displayName, iMType, uin, string.Empty, uin, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// An address with its URI and purpose; description, group and last message are empty.
        /// </summary>
        public ContactIM(string displayName, IMType iMType, string uin, string uri, string specificUin, string purpose)
            : this(displayName, iMType, uin, uri, specificUin, purpose, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// displayName, uin, uri, specificUin, purpose, description and group must be non-null or
        /// ArgumentNullException is thrown; lastMessage, lastRead, creator and timeZone may be
        /// null. ContactOid is not a parameter here and stays 0.
        /// </summary>
        public ContactIM(string displayName, IMType iMType, string uin, string uri, string specificUin, string purpose, string description, string group, string lastMessage = null, string lastRead = null, int unreadCount = 0, IMContactType contactType = IMContactType.Contact, ChatNotificationsType subscription = ChatNotificationsType.None, TimeZoneInfo timeZone = null, string creator = null, ChatVisibility visibility = ChatVisibility.Unknown, ContactChatFlags flags = ContactChatFlags.None, ChatChannelActionType permissions = ChatChannelActionType.None)
        {
            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            if (uin == null)
            {
                throw new ArgumentNullException("uin");
            }

            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            if (specificUin == null)
            {
                throw new ArgumentNullException("specificUin");
            }

            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            DisplayName = displayName;
            IMType = iMType;
            Uin = uin;
            Uri = uri;
            SpecificUin = specificUin;
            Purpose = purpose;
            Description = description;
            Group = group;
            LastMessage = lastMessage;
            LastRead = lastRead;
            UnreadCount = unreadCount;
            ContactType = contactType;
            Subscription = subscription;
            TimeZone = timeZone;
            Creator = creator;
            Visibility = visibility;
            Flags = flags;
            Permissions = permissions;
        }

        /// <summary>
        /// Makes the same checks and assignments as the constructor above, plus ContactOid; here
        /// lastMessage has no default and must be passed, though it may be null.
        /// </summary>
        public ContactIM(ulong contactOid, string displayName, IMType iMType, string uin, string uri, string specificUin, string purpose, string description, string group, string lastMessage, string lastRead = null, int unreadCount = 0, IMContactType contactType = IMContactType.Contact, ChatNotificationsType subscription = ChatNotificationsType.None, TimeZoneInfo timeZone = null, string creator = null, ChatVisibility visibility = ChatVisibility.Unknown, ContactChatFlags flags = ContactChatFlags.None, ChatChannelActionType permissions = ChatChannelActionType.None)
        {
            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            if (uin == null)
            {
                throw new ArgumentNullException("uin");
            }

            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            if (specificUin == null)
            {
                throw new ArgumentNullException("specificUin");
            }

            if (purpose == null)
            {
                throw new ArgumentNullException("purpose");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            ContactOid = contactOid;
            DisplayName = displayName;
            IMType = iMType;
            Uin = uin;
            Uri = uri;
            SpecificUin = specificUin;
            Purpose = purpose;
            Description = description;
            Group = group;
            LastMessage = lastMessage;
            LastRead = lastRead;
            UnreadCount = unreadCount;
            ContactType = contactType;
            Subscription = subscription;
            TimeZone = timeZone;
            Creator = creator;
            Visibility = visibility;
            Flags = flags;
            Permissions = permissions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the only property with a setter, so it can be assigned after construction; With
        /// copies do not carry it over.
        /// </summary>
        public ulong ContactOid { get; set; }

        public string DisplayName { get; }

        public IMType IMType { get; }

        public IMContactType ContactType { get; }

        public string Uin { get; }

        public string Uri { get; }

        public string SpecificUin { get; }

        public string Purpose { get; }

        public string Description { get; }

        public string Group { get; }

        public string LastMessage { get; }

        public string LastRead { get; }

        public int UnreadCount { get; }

        public ChatNotificationsType Subscription { get; }
        
        public TimeZoneInfo TimeZone { get; }

        public string Creator { get; }

        public ChatVisibility Visibility { get; }

        public ContactChatFlags Flags { get; }

        public ChatChannelActionType Permissions { get; }

        #endregion

        #region TryParseUri

        /// <summary>
        /// Splits at the first colon: "icq:12345" gives protocol "icq" and value "12345", which
        /// becomes the display name, UIN and specific UIN, while the whole text is kept as Uri.
        /// Text without a colon returns false with a null result, and an unrecognised protocol
        /// still succeeds with IMType.Unknown. A null purpose throws from the constructor instead
        /// of returning false, and a null text throws on IndexOf.
        /// </summary>
        public static bool TryParseUri(string text, string purpose, out ContactIM contactIM)
        {
            int n;

            n = text.IndexOf(':');
            if (n == -1)
            {
                contactIM = null;
                return false;
            }

            string protocol = text.Substring(0, n);
            // Everything after the first colon, including any later colons, goes into value;
            // "icq:" yields an empty value.
            string value = text.Substring(n + 1);

            IMType type = GetIMTypeFromText(protocol);

            // Description and group are empty strings, and lastMessage is passed as null.
            contactIM = new ContactIM(value, type, value, text, value, purpose, string.Empty, string.Empty, null);
            return true;
        }

        /// <summary>
        /// Upper-cases before matching, so "Xmpp" and "XMPP" both map to Jabber; several aliases
        /// share one type, and any other text gives Unknown.
        /// </summary>
        private static IMType GetIMTypeFromText(string text)
        {
            switch (text.ToUpper())
            {
                case "XMPP":
                case "JABBER":
                    return IMType.Jabber;

                case "ICQ":
                    return IMType.ICQ;

                case "IRC":
                    return IMType.IRC;

                case "MSN":
                    return IMType.MSN;

                case "SKYPE":
                    return IMType.Skype;

                case "AIM":
                    return IMType.AIM;

                case "YMSGR":
                case "YAHOO":
                    return IMType.Yahoo;

                case "GADU":
                case "GADUGADU":
                    return IMType.GaduGadu;

                case "GOOGLE":
                case "GOOGLETALK":
                    return IMType.GoogleTalk;
                    
                default:
                    return IMType.Unknown;
            }
        }

        /// <summary>
        /// Maps each known type to one lower-case prefix, and GetIMTypeFromText maps each of those
        /// prefixes back to the same type: GenerateURI(IMType.ICQ, "12345") gives "icq:12345",
        /// which TryParseUri reads as ICQ again. Unknown and unlisted types give the bare uin with
        /// no prefix, which TryParseUri rejects unless the uin itself holds a colon.
        /// </summary>
        public static string GenerateURI(IMType type, string uin)
        {
            string protocol;

            switch (type)
            {
                case IMType.AIM:
                    protocol = "aim:";
                    break;

                case IMType.IRC:
                    protocol = "irc:";
                    break;

                case IMType.Jabber:
                    protocol = "xmpp:";
                    break;

                case IMType.MSN:
                    protocol = "msn:";
                    break;

                case IMType.Yahoo:
                    protocol = "ymsgr:";
                    break;

                case IMType.GaduGadu:
                    protocol = "gadu:";
                    break;

                case IMType.GoogleTalk:
                    protocol = "google:";
                    break;

                case IMType.ICQ:
                    protocol = "icq:";
                    break;

                case IMType.Skype:
                    protocol = "skype:";
                    break;

                default:
                    protocol = string.Empty;
                    break;
            }

            // A null uin yields just the prefix, because interpolation writes null as an empty
            // string.
            return $"{protocol}{uin}";
        }

        #endregion

        #region WithXXX

        /// <summary>
        /// An unchanged value returns this instance; otherwise the result is a copy with only the
        /// purpose replaced, and a null purpose throws ArgumentNullException from the constructor.
        /// The copy's ContactOid is 0.
        /// </summary>
        public ContactIM WithPurpose(string purpose)
        {
            if (purpose == Purpose)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Follows the same pattern as WithPurpose; null throws because description is required.
        /// </summary>
        public ContactIM WithDescription(string description)
        {
            if (description == Description)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Group is required, so null throws; an empty string is accepted.
        /// </summary>
        public ContactIM WithGroup(string group)
        {
            if (group == Group)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// A null last message is accepted, and it counts as unchanged when the current value is
        /// also null.
        /// </summary>
        public ContactIM WithLastMessage(string lastMessage)
        {
            if (lastMessage == LastMessage)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, lastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Specific UIN is required, so null throws; Uin and Uri keep their values, so the three
        /// can differ after this call.
        /// </summary>
        public ContactIM WithSpecificUin(string specificUin)
        {
            if (specificUin == SpecificUin)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, specificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Null throws; Uin and SpecificUin keep their values, so after TryParseUri the display
        /// name may no longer match them.
        /// </summary>
        public ContactIM WithDisplayName(string displayName)
        {
            if (displayName == DisplayName)
            {
                return this;
            }
            else
            {
                return new ContactIM(displayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Null is accepted; string equality decides whether a copy is made.
        /// </summary>
        public ContactIM WithLastRead(string lastRead)
        {
            if (lastRead == LastRead)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, lastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        public ContactIM WithSubscription(ChatNotificationsType subscription)
        {
            if (subscription == Subscription)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// The count is not range-checked, so any int, negative values included, is stored.
        /// </summary>
        public ContactIM WithUnreadCount(int unreadCount)
        {
            if (unreadCount == UnreadCount)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, unreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        public ContactIM WithTimeZone(TimeZoneInfo timeZone)
        {
            if (timeZone == TimeZone)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, timeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// A null creator is accepted.
        /// </summary>
        public ContactIM WithCreator(string creator)
        {
            if (creator == Creator)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, creator, Visibility, Flags, Permissions);
            }
        }

        public ContactIM WithVisibility(ChatVisibility visibility)
        {
            if (visibility == Visibility)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, visibility, Flags, Permissions);
            }
        }

        /// <summary>
        /// Flags compare as a whole value, so a change in any single bit produces a copy.
        /// </summary>
        public ContactIM WithFlags(ContactChatFlags flags)
        {
            if (flags == Flags)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, flags, Permissions);
            }
        }

        public ContactIM WithContactType(IMContactType contactType)
        {
            if (contactType == ContactType)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, contactType, Subscription, TimeZone, Creator, Visibility, Flags, Permissions);
            }
        }

        public ContactIM WithPermissions(ChatChannelActionType permissions)
        {
            if (permissions == Permissions)
            {
                return this;
            }
            else
            {
                return new ContactIM(DisplayName, IMType, Uin, Uri, SpecificUin, Purpose, Description, Group, LastMessage, LastRead, UnreadCount, ContactType, Subscription, TimeZone, Creator, Visibility, Flags, permissions);    
            }
        }

        #endregion

        #region ToString

        /// <summary>
        /// Leaves out purpose, description, specific UIN, subscription, time zone, creator,
        /// visibility, flags and permissions; null strings appear as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"DisplayName={DisplayName}, Group={Group}, IMType={IMType}, ContactType={ContactType}, Uin={Uin}, Uri={Uri}, LastMessage={LastMessage}, LastRead={LastRead}, UnreadCount={UnreadCount}";
        }

        #endregion

        #region Equals

        /// <summary>
        /// Compares twelve identity fields and leaves out ContactOid, LastMessage, LastRead,
        /// UnreadCount, Visibility, Flags and Permissions, so two snapshots of one chat that differ
        /// only in unread count or last message are equal. A null or non-ContactIM argument gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ContactIM other = obj as ContactIM;
            if (other == null)
            {
                return false;
            }

            if (!Equals(DisplayName, other.DisplayName))
            {
                return false;
            }

            // The enum values are boxed for object.Equals, which still compares them by value.
            if (!Equals(IMType, other.IMType))
            {
                return false;
            }

            if (!Equals(ContactType, other.ContactType))
            {
                return false;
            }

            if (!Equals(Uin, other.Uin))
            {
                return false;
            }

            if (!Equals(Uri, other.Uri))
            {
                return false;
            }

            if (!Equals(SpecificUin, other.SpecificUin))
            {
                return false;
            }

            if (!Equals(Purpose, other.Purpose))
            {
                return false;
            }

            if (!Equals(Description, other.Description))
            {
                return false;
            }

            if (!Equals(Group, other.Group))
            {
                return false;
            }

            // TimeZone goes through object.Equals, so two null time zones are equal.
            if (!Equals(TimeZone, other.TimeZone))
            {
                return false;
            }

            if (!Equals(Creator, other.Creator))
            {
                return false;
            }

            if (!Equals(Subscription, other.Subscription))
            {
                return false;
            }
            
            return true;
        }

        #endregion

        #region GetHashCode

        /// <summary>
        /// HashCode.Combine takes at most eight values, so four are combined first and that result
        /// fills one slot. Every hashed field is also compared in Equals, so equal instances hash
        /// alike; Subscription is compared but not hashed. HashCode is seeded per process, so
        /// values differ between runs.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(DisplayName, HashCode.Combine(IMType, ContactType, TimeZone, Creator), Uin, Uri, SpecificUin, Purpose, Description, Group);
        }

        #endregion
    }
}
