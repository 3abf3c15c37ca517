/*
 * Names the kinds of account an AccountData can describe.
 */
namespace OutlookAccountInterfaces {
  public enum AccountType {
    POP3,
    IMAP4,
    MAPI,
    Hotmail,
    LDAP
  }
}
