/*
 * Holds one instant-messaging identity of a contact: its display name, protocol type, identifiers,
 * bound account, online status, descriptive text, avatar and group, all exposed as settable
 * properties. The full constructor validates the strings and fills the fields, and the copy
 * constructor routes through it. The Avatar property clones images on read and write, but the
 * constructor stores the image it receives as is. TryParseURI turns "protocol:id" text into a new
 * contact, using GetIMTypeFromText to map the protocol, and GenerateURI builds that form back from
 * a type and identifier.
 */
namespace RenriVel.Contact
{
    using System;
    using System.Drawing;
    using RenriVel.Accounts;
    using RenriVel.IM;

    /// <summary>
    /// Represents an IM object belonging to a people.
    /// </summary>
    public sealed class ContactIM : IContactIM
    {
        /// <summary>
        /// Leaves every string field null, the account and avatar null and AvatarRetrieved false,
        /// so the non-null guarantees of the full constructor do not hold for instances made here.
        /// </summary>
        public ContactIM()
        {
        }

        public ContactIM(string displayName, IMType iMType, string uin, string uri, string specificUin,
            IIMAccount boundAccount, OnlineStatus status, string purpose, string description, Image avatar, string group)
        {
            // Each string argument is checked in turn, so the exception names the first null one.
            // The account and the avatar are the only reference arguments allowed to be null.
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

            this.displayName = displayName;
            this.iMType = iMType;
            this.uin = uin;
            this.uri = uri;
            this.specificUin = specificUin;
            this.boundAccount = boundAccount;
            this.status = status;
            this.purpose = purpose;
            this.description = description;
            this.avatar = avatar;

            // AvatarRetrieved is true only when an image was passed in; callers may change it
            // later through the property.
            if (this.avatar != null)
            {
                this.avatarRetrieved = true;
            }
            else
            {
                this.avatarRetrieved = false;
            }

            this.group = group;
        }

        /// <summary>
        /// Reads every value through the source's properties, so a null item fails on the first
        /// member access. AvatarHash is not carried over, and AvatarRetrieved is recomputed from
        /// the copied avatar rather than taken from the item.
        /// </summary>
        public ContactIM(IContactIM item)
            : this(item.DisplayName, item.IMType, item.Uin, item.Uri, item.SpecificUin, item.BoundAccount, item.Status,
                   item.Purpose, item.Description, item.Avatar, item.Group)
        {
        }

        private string displayName;
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        private IMType iMType;
        public IMType IMType
        {
            get { return this.iMType; }
            set { this.iMType = value; }
        }

        private string uin;
        public string Uin
        {
            get { return this.uin; }
            set { this.uin = value; }
        }

        private string uri;
        public string Uri
        {
            get { return this.uri; }
            set { this.uri = value; }
        }

        private string specificUin;
        public string SpecificUin
        {
            get { return this.specificUin; }
            set { this.specificUin = value; }
        }

        private IIMAccount boundAccount;
        public IIMAccount BoundAccount
        {
            get { return this.boundAccount; }
            set { this.boundAccount = value; }
        }

        private OnlineStatus status;
        public OnlineStatus Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        private string purpose;
        public string Purpose
        {
            get { return this.purpose; }
            set { this.purpose = value; }
        }

        private string description;
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        private Image avatar;
        public Image Avatar
        {
            get
            {
                // The field is read once into a local so that a concurrent setter cannot swap the
                // image between the null check and the clone.
                Image retAvatar = this.avatar;

                if (retAvatar == null)
                {
                    return null;
                }
                else
                {
                    Image retImage;

                    // Locking on the image instance keeps readers that lock on the same image from
                    // cloning it at the same time.
                    lock (retAvatar)
                    {
                        retImage = (Image)retAvatar.Clone();
                    }

                    return retImage;
                }
            }
            set
            {
                // Storing a clone means later changes to the caller's image do not reach this
                // contact; null clears the avatar.
                this.avatar = (value == null) ? null : (Image)value.Clone();
            }
        }

        private string avatarHash;
        public string AvatarHash
        {
            get { return this.avatarHash; }
            set { this.avatarHash = value; }
        }

        private bool avatarRetrieved;
        public bool AvatarRetrieved
        {
            get { return this.avatarRetrieved; }
            set { this.avatarRetrieved = value; }
        }

        private string group;
        public string Group
        {
            get { return this.group; }
            set { this.group = value; }
        }

        /// <summary>
        /// Splits at the first colon only. For "skype:bob", colonIndex is 5, so the protocol is
        /// "skype" and "bob" becomes both DisplayName and Uin, while Uri keeps the full
        /// "skype:bob". For "irc:host:6667" the Uin is "host:6667". Text with no colon returns
        /// false with a null result, and null text throws before any check.
        /// </summary>
        public static bool TryParseURI(string text, out ContactIM contactIM)
        {
            int colonIndex = text.IndexOf(':');

            if (colonIndex == -1)
            {
                contactIM = null;
                return false;
            }
            else
            {
                string protocol = text.Substring(0, colonIndex);
                string temp = text.Substring(colonIndex + 1);
                IMType type = GetIMTypeFromText(protocol);

                // An unrecognised protocol still yields true, with IMType.Unknown.
                contactIM = new ContactIM(temp, type, temp, text, String.Empty, null, OnlineStatus.Unknown, string.Empty, string.Empty, null, string.Empty);
                return true;
            }
        }

        private static IMType GetIMTypeFromText(string text)
        {
            // Matching ignores case and accepts aliases, so both "xmpp" and "Jabber" give Jabber,
            // and "yahoo" and "ymsgr" both give Yahoo.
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
                case "GOOGLETALK":
                case "GOOGLE":
                    return IMType.GoogleTalk;
                default:
                    return IMType.Unknown;
            }
        }

        /// <summary>
        /// Prefixes the identifier with the scheme for its type. For example, Jabber with "a@b"
        /// gives "xmpp:a@b", which TryParseURI maps back to Jabber. A type without a case adds no
        /// prefix and returns the identifier alone.
        /// </summary>
        public static string GenerateURI(IMType type, string uin)
        {
            string generatedURI;

            switch (type)
            {
                case IMType.AIM:
                    generatedURI = "aim:";
                    break;
                case IMType.IRC:
                    generatedURI = "irc:";
                    break;
                case IMType.Jabber:
                    generatedURI = "xmpp:";
                    break;
                case IMType.MSN:
                    generatedURI = "msn:";
                    break;
                case IMType.Yahoo:
                    generatedURI = "ymsgr:";
                    break;
                case IMType.GaduGadu:
                    generatedURI = "gadu:";
                    break;
                case IMType.GoogleTalk:
                    generatedURI = "google:";
                    break;
                case IMType.ICQ:
                    generatedURI = "icq:";
                    break;
                case IMType.Skype:
                    generatedURI = "skype:";
                    break;
                default:
                    generatedURI = String.Empty;
                    break;
            }

            return String.Format("{0}{1}", generatedURI, uin);
        }
    }
}
