/*
 * Carries a service name and a mail address as two settable strings.
 */
namespace RenriVel.Accounts
{
    public class AccountLookupInfo
    {
        public string ServiceName { get; set; }
        public string MailAddress { get; set; }
    }
}
