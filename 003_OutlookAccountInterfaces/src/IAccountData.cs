/*
 * Declares the settings of one mail account, each with both get and set, so implementers such as
 * AccountData behave as mutable records. The two password properties that AccountData has are not
 * declared here, so code that works only through this interface never sees them.
 */
using System.Collections.Generic;

namespace OutlookAccountInterfaces {

  public interface IAccountData {
    uint? AccountFlags { get; set; }
    uint AccountID { get; set; }
    string AccountName { get; set; }
    string AccountStamp { get; set; }
    AccountType AccountType { get; set; }
    string AccountTypeDescription { get; set; }
    /// <summary>
    /// Typed as IList, so an implementer may hand out a list that callers can change in place.
    /// </summary>
    IList<AccountCategory> Categories { get; set; }
    string EmailID { get; set; }
    string ExchangeEmailID { get; set; }
    string ExchangeEmailID2 { get; set; }
    string ExchangeServer { get; set; }
    string IncomingLoginName { get; set; }
    ushort? IncomingPort { get; set; }
    bool? IncomingRememberPassword { get; set; }
    bool? IncomingSPA { get; set; }
    bool? IncomingSSL { get; set; }
    string IncomingServer { get; set; }
    bool? IncomingUseAuthentication { get; set; }
    /// <summary>
    /// Independent of AccountType; an implementer is free to hold any combination of the two.
    /// </summary>
    bool IsExchange { get; set; }
    string OutgoingLoginName { get; set; }
    ushort? OutgoingPort { get; set; }
    bool? OutgoingSPA { get; set; }
    bool? OutgoingSSL { get; set; }
    string OutgoingServer { get; set; }
    OutgoingServerAuthenticationType OutgoingServerAuthenticationType { get; set; }
    bool? OutgoingUseAuthentication { get; set; }
    string ProfileName { get; set; }
    string SendStamp { get; set; }
    uint? TimeOut { get; set; }
    string UserDisplayName { get; set; }

  }
}
