using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using OutlookAccountInterfaces;

namespace WeldeTra.OutlookAccountManager
{
    /// <summary>
    /// Marked serializable, so every field is written out, and AccountType and AccountCategory must
    /// be serializable too. Binary serialization keys on field names, so renaming or removing a
    /// private field breaks reading data saved before the change.
    /// </summary>
    [Serializable]
    public class AccountData
    {
        /// <summary>
        /// Defaults to the first-declared member of AccountType until it is assigned.
        /// </summary>
        private AccountType _accountType;
        private IList<AccountCategory> _categories;
        /// <summary>
        /// Not nullable, so an account whose identifier was never assigned reads as 0. It cannot be
        /// told apart from an account whose identifier really is 0.
        /// </summary>
        private uint _accountId;
        /// <summary>
        /// Kept apart from _accountType, and nothing here keeps the two consistent. An account can
        /// have IsExchange true under any AccountType value, so code that relies on both must set
        /// both.
        /// </summary>
        private bool _isExchange;
        private string _accountStamp;
        private string _userDisplayName;
        private string _accountName;
        private string _emailId;
        private string _sendStamp;
        private string _accountTypeDescription;
        private string _profileName;
        private string _incomingServer;
        private string _outgoingServer;
        private string _incomingLoginName;
        private string _outgoingLoginName;
        /// <summary>
        /// The nullable fields from here down use null for "not read or not set", which is
        /// different from false or zero. Callers must check HasValue rather than assume a default.
        /// For example, a null IncomingSSL means the setting is unknown, not that SSL is off.
        /// </summary>
        private uint? _outgoingServerAuthenticationType;
        /// <summary>
        /// Ports are ushort?, so any stored port lies within 0 to 65535. Nothing here checks that a
        /// port is non-zero.
        /// </summary>
        private ushort? _incomingPort;
        private ushort? _outgoingPort;
        private bool? _incomingSSL;
        private bool? _outgoingSSL;
        private bool? _incomingSPA;
        private bool? _outgoingSPA;
        private bool? _incomingUseAuthentication;
        private bool? _outgoingUseAuthentication;
        private bool? _incomingRememberPassword;
        private uint? _timeOut;
        private uint? _accountFlags;
        private string _exchangeEmailId;
        private string _exchangeEmailId2;
        private string _exchangeServer;

        /// <summary>
        /// Gets or sets the type of account (POP, IMAP, HTTP, exchange, etc).
        /// </summary>
        /// <value>The type of the account.</value>
        public AccountType AccountType
        {
            get { return _accountType; }
            set { _accountType = value; }
        }

        /// <summary>
        /// Gets or sets the categories associated with the account.
        /// </summary>
        /// <value>The categories.</value>
        public IList<AccountCategory> Categories
        {
            // Returns the stored list itself, so changes a caller makes to it change this
            // account's categories directly.
            get { return _categories; }
            // Accepts null with no check, which replaces the empty list the constructor creates.
            // Code that enumerates Categories after a caller assigns null will throw.
            set { _categories = value; }
        }

        /// <summary>
        /// Gets or sets the account unique identifier.
        /// </summary>
        /// <value>The account id.</value>
        public uint AccountID
        {
            get { return _accountId; }
            set { _accountId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the account is an Exchange account.
        /// </summary>
        /// <value><c>true</c> if is Exchange account; otherwise, <c>false</c>.</value>
        public bool IsExchange
        {
            get { return _isExchange; }
            set { _isExchange = value; }
        }

        /// <summary>
        /// Gets or sets the account stamp, uniquely identifying an account.
        /// </summary>
        /// <value>The account stamp.</value>
        public string AccountStamp
        {
            get { return _accountStamp; }
            set { _accountStamp = value; }
        }

        /// <summary>
        /// Gets or sets the user or account display name.
        /// </summary>
        /// <value>The user display name.</value>
        public string UserDisplayName
        {
            get { return _userDisplayName; }
            set { _userDisplayName = value; }
        }

        /// <summary>
        /// Gets or sets the account display name.
        /// </summary>
        /// <value>The account display name.</value>
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; }
        }

        /// <summary>
        /// Gets or sets the account primary email ID.
        /// </summary>
        /// <value>The email ID.</value>
        public string EmailID
        {
            get { return _emailId; }
            set { _emailId = value; }
        }

        /// <summary>
        /// Gets or sets the account send stamp.
        /// </summary>
        /// <value>The send stamp.</value>
        public string SendStamp
        {
            get { return _sendStamp; }
            set { _sendStamp = value; }
        }

        /// <summary>
        /// Gets or sets the type description, e.g. "IMAP", "POP", "HTTP", "Exchange", etc.
        /// </summary>
        /// <value>The type description.</value>
        public string AccountTypeDescription
        {
            // Free text kept beside AccountType, and nothing here derives one from the other. The
            // two can disagree if only one is updated.
            get { return _accountTypeDescription; }
            set { _accountTypeDescription = value; }
        }

        /// <summary>
        /// Gets or sets the name of the profile the account belongs to.
        /// </summary>
        /// <value>The name of the profile.</value>
        public string ProfileName
        {
            get { return _profileName; }
            set { _profileName = value; }
        }

        /// <summary>
        /// Gets or sets the incoming server.
        /// </summary>
        /// <value>The incoming server.</value>
        public string IncomingServer
        {
            get { return _incomingServer; }
            set { _incomingServer = value; }
        }

        /// <summary>
        /// Gets or sets the outgoing server.
        /// </summary>
        /// <value>The outgoing server.</value>
        public string OutgoingServer
        {
            get { return _outgoingServer; }
            set { _outgoingServer = value; }
        }

        /// <summary>
        /// Gets or sets the incoming login name.
        /// </summary>
        /// <value>The incoming login name.</value>
        public string IncomingLoginName
        {
            get { return _incomingLoginName; }
            set { _incomingLoginName = value; }
        }

        /// <summary>
        /// Gets or sets the outgoing login name.
        /// </summary>
        /// <value>The outgoing login name.</value>
        public string OutgoingLoginName
        {
            get { return _outgoingLoginName; }
            set { _outgoingLoginName = value; }
        }

        /// <summary>
        /// Gets or sets the type of the outgoing server authentication.
        /// </summary>
        /// <value>The type of the outgoing server authentication.</value>
        public uint? OutgoingServerAuthenticationType
        {
            get { return _outgoingServerAuthenticationType; }
            // Stored as a raw number with no validation. It is kept as a number, not mapped to
            // AccountType or any other enum here, so any uint value is accepted.
            set { _outgoingServerAuthenticationType = value; }
        }

        /// <summary>
        /// Gets or sets the incoming port.
        /// </summary>
        /// <value>The incoming port.</value>
        public ushort? IncomingPort
        {
            get { return _incomingPort; }
            set { _incomingPort = value; }
        }

        /// <summary>
        /// Gets or sets the outgoing port.
        /// </summary>
        /// <value>The outgoing port.</value>
        public ushort? OutgoingPort
        {
            get { return _outgoingPort; }
            set { _outgoingPort = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the incoming connection requires SSL.
        /// </summary>
        /// <value><c>true</c> if incoming SSL; otherwise, <c>false</c>.</value>
        public bool? IncomingSSL
        {
            get { return _incomingSSL; }
            set { _incomingSSL = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the outgoing connection requires SSL.
        /// </summary>
        /// <value><c>true</c> if outgoing SSL; otherwise, <c>false</c>.</value>
        public bool? OutgoingSSL
        {
            get { return _outgoingSSL; }
            set { _outgoingSSL = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the incoming connection requires SPA.
        /// </summary>
        /// <value><c>true</c> if incoming SPA; otherwise, <c>false</c>.</value>
        public bool? IncomingSPA
        {
            get { return _incomingSPA; }
            set { _incomingSPA = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the outgoing connection requires SPA.
        /// </summary>
        /// <value><c>true</c> if outgoing SPA; otherwise, <c>false</c>.</value>
        public bool? OutgoingSPA
        {
            get { return _outgoingSPA; }
            set { _outgoingSPA = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the incoming connection requires authentication.
        /// </summary>
        /// <value><c>true</c> to use incoming authentication; otherwise, <c>false</c>.</value>
        public bool? IncomingUseAuthentication
        {
            get { return _incomingUseAuthentication; }
            set { _incomingUseAuthentication = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the outgoing connection requires authentication.
        /// </summary>
        /// <value><c>true</c> to use outgoing authentication; otherwise, <c>false</c>.</value>
        public bool? OutgoingUseAuthentication
        {
            get { return _outgoingUseAuthentication; }
            set { _outgoingUseAuthentication = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use remember incoming the password.
        /// </summary>
        /// <value><c>true</c> to remember incoming the password; otherwise, <c>false</c>.</value>
        public bool? IncomingRememberPassword
        {
            get { return _incomingRememberPassword; }
            set { _incomingRememberPassword = value; }
        }

        /// <summary>
        /// Gets or sets the connection time-out.
        /// </summary>
        /// <value>The connection time-out.</value>
        public uint? TimeOut
        {
            // No unit or range is enforced here. The number is stored as given.
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        /// <summary>
        /// Gets or sets the account flags.
        /// </summary>
        /// <value>The account flags.</value>
        public uint? AccountFlags
        {
            // A raw bit field. No bit is interpreted or checked in this class.
            get { return _accountFlags; }
            set { _accountFlags = value; }
        }

        /// <summary>
        /// Gets or sets the Exchange email ID.
        /// </summary>
        /// <value>The Exchange email ID.</value>
        public string ExchangeEmailID
        {
            get { return _exchangeEmailId; }
            set { _exchangeEmailId = value; }
        }

        /// <summary>
        /// Gets or sets the additional (proxy) Exchange email ID.
        /// </summary>
        /// <value>The additional Exchange email ID.</value>
        public string ExchangeEmailID2
        {
            // Independent of ExchangeEmailID, and either one may be null while the other is set.
            get { return _exchangeEmailId2; }
            set { _exchangeEmailId2 = value; }
        }

        /// <summary>
        /// Gets or sets the Exchange server.
        /// </summary>
        /// <value>The Exchange server.</value>
        public string ExchangeServer
        {
            get { return _exchangeServer; }
            set { _exchangeServer = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountData"/> class.
        /// </summary>
        public AccountData()
        {
            // Starts every account with an empty, non-null category list, so a freshly built
            // instance can be enumerated or added to without a null check. Deserialization skips
            // this constructor and restores the field as it was saved, which may be null.
            Categories = new List<AccountCategory>();
        }
    }

}
