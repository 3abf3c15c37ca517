/*
 * Lists the categories an account can belong to: mail, address book, store.
 */
namespace OutlookAccountInterfaces {
  public enum AccountCategory {
    Mail,
    AddressBook,
    Store
  }
}
