/*
 * Holds one mail account's settings as a mutable record that implements IAccountData. Each
 * property reads and writes its own private field with no checks, so values pass through
 * unchanged. An instance is filled either by the 30-argument constructor or property by property
 * after the empty constructor. Nothing here connects to a server or checks that ports, names,
 * flags or stamps are consistent with each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OutlookAccountInterfaces {
  /// <summary>
  /// [Serializable] opts every field into runtime serialization, the private ones and both password
  /// fields included, since none is marked NonSerialized; renaming or retyping a field changes the
  /// serialized shape.
  /// </summary>
  [Serializable]
  public class AccountData : IAccountData {

    /// <summary>
    /// The nullable flags, ports, booleans and timeout keep null apart from an explicit 0 or false,
    /// so an unset value can be told from one that was set.
    /// </summary>
    private uint? _accountFlags;
    private uint _accountID;
    private string _accountName;
    private string _accountStamp;
    private AccountType _accountType;
    private string _accountTypeDescription;
    /// <summary>
    /// Keeps whatever list reference it is given, not a copy, so later changes the caller makes to
    /// that list show through Categories; null is kept as null.
    /// </summary>
    private IList<AccountCategory> _categories;
    private string _emailID;
    private string _exchangeEmailID;
    private string _exchangeEmailID2;
    private string _exchangeServer;
    private string _incomingLoginName;
    private ushort? _incomingPort;
    /// <summary>
    /// Neither password is a constructor parameter, so both stay null after construction until
    /// their properties are set.
    /// </summary>
    private string _incomingPassword;
    private bool? _incomingRememberPassword;
    private string _incomingServer;
    private bool? _incomingSPA;
    private bool? _incomingSSL;
    private bool? _incomingUseAuthentication;
    private bool _isExchange;
    private string _outgoingLoginName;
    private ushort? _outgoingPort;
    private string _outgoingServer;
    /// <summary>
    /// Defaults to UseIncoming, the enum's first member, when the empty constructor is used.
    /// </summary>
    private OutgoingServerAuthenticationType _outgoingServerAuthenticationType;
    private bool? _outgoingSPA;
    private bool? _outgoingSSL;
    private bool? _outgoingUseAuthentication;
    private string _outgoingPassword;
    private string _profileName;
    private string _sendStamp;
    private uint? _timeOut;
    private string _userDisplayName;


    /// <summary>
    /// Leaves every field at its default: strings, the list and nullable fields are null, AccountID
    /// is 0, AccountType is POP3, IsExchange is false and OutgoingServerAuthenticationType is
    /// UseIncoming.
    /// </summary>
    public AccountData() {
    }

    /// <summary>
    /// Copies each argument into the field of the same name, with no validation. The parameters are
    /// positional and many share a type (string or bool?), so two swapped arguments still compile
    /// and land in the wrong fields.
    /// </summary>
    public AccountData(uint? AccountFlags, uint AccountID, string AccountName, string AccountStamp, AccountType AccountType, string AccountTypeDescription, IList<AccountCategory> Categories, string EmailID, string ExchangeEmailID, string ExchangeEmailID2, string ExchangeServer, string IncomingLoginName, ushort? IncomingPort, bool? IncomingRememberPassword, string IncomingServer, bool? IncomingSPA, bool? IncomingSSL, bool? IncomingUseAuthentication, bool IsExchange, string OutgoingLoginName, ushort? OutgoingPort, string OutgoingServer, OutgoingServerAuthenticationType OutgoingServerAuthenticationType, bool? OutgoingSPA, bool? OutgoingSSL, bool? OutgoingUseAuthentication, string ProfileName, string SendStamp, uint? TimeOut, string UserDisplayName) {
      _accountFlags = AccountFlags;
      _accountID = AccountID;
      _accountName = AccountName;
      _accountStamp = AccountStamp;
      _accountType = AccountType;
      _accountTypeDescription = AccountTypeDescription;
      _categories = Categories;
      _emailID = EmailID;
      _exchangeEmailID = ExchangeEmailID;
      _exchangeEmailID2 = ExchangeEmailID2;
      _exchangeServer = ExchangeServer;
      _incomingLoginName = IncomingLoginName;
      _incomingPort = IncomingPort;
      _incomingRememberPassword = IncomingRememberPassword;
      _incomingServer = IncomingServer;
      _incomingSPA = IncomingSPA;
      _incomingSSL = IncomingSSL;
      _incomingUseAuthentication = IncomingUseAuthentication;
      _isExchange = IsExchange;
      _outgoingLoginName = OutgoingLoginName;
      _outgoingPort = OutgoingPort;
      _outgoingServer = OutgoingServer;
      _outgoingServerAuthenticationType = OutgoingServerAuthenticationType;
      _outgoingSPA = OutgoingSPA;
      _outgoingSSL = OutgoingSSL;
      _outgoingUseAuthentication = OutgoingUseAuthentication;
      _profileName = ProfileName;
      _sendStamp = SendStamp;
      _timeOut = TimeOut;
      _userDisplayName = UserDisplayName;
    }

    #region IAccountData Members

    /// <summary>
    /// Each property below is a direct pass-through to its field: the getter returns the stored
    /// value and the setter overwrites it, accepting null and any value in the type's range.
    /// </summary>
    public uint? AccountFlags {
      get {
        return _accountFlags;
      }
      set {
        _accountFlags = value;
      }
    }

    public uint AccountID {
      get {
        return _accountID;
      }
      set {
        _accountID = value;
      }
    }

    public string AccountName {
      get {
        return _accountName;
      }
      set {
        _accountName = value;
      }
    }

    public string AccountStamp {
      get {
        return _accountStamp;
      }
      set {
        _accountStamp = value;
      }
    }

    public AccountType AccountType {
      get {
        return _accountType;
      }
      set {
        _accountType = value;
      }
    }

    public string AccountTypeDescription {
      get {
        return _accountTypeDescription;
      }
      set {
        _accountTypeDescription = value;
      }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that adds or removes items changes this
    /// account's categories in place.
    /// </summary>
    public IList<AccountCategory> Categories {
      get {
        return _categories;
      }
      set {
        _categories = value;
      }
    }

    public string EmailID {
      get {
        return _emailID;
      }
      set {
        _emailID = value;
      }
    }

    public string ExchangeEmailID {
      get {
        return _exchangeEmailID;

      }
      set {
        _exchangeEmailID = value;
      }
    }

    public string ExchangeEmailID2 {
      get {
        return _exchangeEmailID2;
      }
      set {
        _exchangeEmailID2 = value;
      }
    }

    public string ExchangeServer {
      get {
        return _exchangeServer;

      }
      set {
        _exchangeServer = value;
      }
    }

    public string IncomingLoginName {
      get {
        return _incomingLoginName;
      }
      set {
        _incomingLoginName = value;
      }
    }

    /// <summary>
    /// ushort? limits the port to 0–65535 or null; no other range check is made.
    /// </summary>
    public ushort? IncomingPort {
      get {
        return _incomingPort;
      }
      set {
        _incomingPort = value;
      }
    }

    /// <summary>
    /// Not declared on IAccountData, so code holding only the interface can neither read nor set
    /// this password and needs an AccountData reference instead.
    /// </summary>
    public string IncomingPassword {
      get {
        return _incomingPassword;
      }
      set {
        _incomingPassword = value;
      }
    }

    public bool? IncomingRememberPassword {
      get {
        return _incomingRememberPassword;

      }
      set {
        _incomingRememberPassword = value;
      }
    }

    public bool? IncomingSPA {
      get {
        return _incomingSPA;

      }
      set {
        _incomingSPA = value;
      }
    }

    public bool? IncomingSSL {
      get {
        return _incomingSSL;

      }
      set {
        _incomingSSL = value;
      }
    }

    public string IncomingServer {
      get {
        return _incomingServer;
      }
      set {
        _incomingServer = value;
      }
    }

    public bool? IncomingUseAuthentication {
      get {
        return _incomingUseAuthentication;

      }
      set {
        _incomingUseAuthentication = value;
      }
    }

    /// <summary>
    /// A plain bool that is independent of AccountType; setting one never changes the other, so for
    /// example AccountType MAPI with IsExchange false is stored as given.
    /// </summary>
    public bool IsExchange {
      get {
        return _isExchange;
      }
      set {
        _isExchange = value;
      }
    }

    public string OutgoingLoginName {
      get {
        return _outgoingLoginName;
      }
      set {
        _outgoingLoginName = value;
      }
    }

    public ushort? OutgoingPort {
      get {
        return _outgoingPort;
      }
      set {
        _outgoingPort = value;
      }
    }

    public bool? OutgoingSPA {
      get {
        return _outgoingSPA;
      }
      set {
        _outgoingSPA = value;
      }
    }

    public bool? OutgoingSSL {
      get {
        return _outgoingSSL;
      }
      set {
        _outgoingSSL = value;
      }
    }

    public string OutgoingServer {
      get {
        return _outgoingServer;

      }
      set {
        _outgoingServer = value;
      }
    }

    /// <summary>
    /// Only stores the choice; nothing here copies the incoming login or password into the outgoing
    /// fields when the value is UseIncoming.
    /// </summary>
    public OutgoingServerAuthenticationType OutgoingServerAuthenticationType {
      get {
        return _outgoingServerAuthenticationType;
      }
      set {
        _outgoingServerAuthenticationType = value;
      }
    }

    public bool? OutgoingUseAuthentication {
      get {
        return _outgoingUseAuthentication;
      }
      set {
        _outgoingUseAuthentication = value;
      }
    }
    /// <summary>
    /// Like IncomingPassword, this is reachable only through AccountData and not through
    /// IAccountData.
    /// </summary>
    public string OutgoingPassword {
      get {
        return _outgoingPassword;
      }
      set {
        _outgoingPassword = value;
      }
    }

    public string ProfileName {
      get {
        return _profileName;
      }
      set {
        _profileName = value;
      }
    }

    public string SendStamp {
      get {
        return _sendStamp;
      }
      set {
        _sendStamp = value;
      }
    }

    /// <summary>
    /// Stored as given, with null kept distinct from 0.
    /// </summary>
    public uint? TimeOut {
      get {
        return _timeOut;
      }
      set {
        _timeOut = value;
      }
    }

    public string UserDisplayName {
      get {
        return _userDisplayName;
      }
      set {
        _userDisplayName = value;
      }
    }

    #endregion
  }
}
