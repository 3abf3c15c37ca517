/*
 * Seeds the theme editor with chat sample data. SetUpChat registers a Slack account configuration,
 * marked as created, with the shared Program.AccountManager, then gives each contact item in the
 * ContactsProvider folder a Slack instant-messenger entry. GetIMAccount reads back the first local
 * IM account.
 */
using System.Linq;
using RenriVel.Accounts;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    public static class ChatProvider
    {
        public static void SetUpChat()
        {
            var sensitive = Sensitive.From("dummypassword");

            var account = new RenriVel.Protocols.Slack.SlackAccountConfiguration(
                "dummy account", new CredentialsConfiguration())
            {
                AccountCreated = true
            };
            Program.AccountManager.Add(account, nameof(ChatProvider));

            foreach (var item in ContactsProvider.GetContactFolder().ContactItems)
            {
                item.InstantMessengers.Add(
                    new RenriVel.Contact.ContactIM(
                        "im contact",
                        Contact.IMType.Slack,
                        "contact@dummy.org",
                        "dummy.org",
                        "contact@dummy.org",
                        "im"));
            }
        }

        public static IIMAccount GetIMAccount()
        {
            // First throws InvalidOperationException when LocalIMAccounts is empty, so an IM
            // account must be registered before this is called.
            return Program.AccountManager.LocalIMAccounts.First();
        }

    }
}
