/*
 * Builds readable text about accounts. It produces a comma-separated list of localized names for
 * each kind flag set in an AccountType, and a bracketed dump of a configuration that recurses into
 * binding configurations' children.
 */
using System.Collections.Generic;
using System.Text;

namespace RenriVel.Accounts
{
    internal static class MobileAccountUtils
    {
        public static string AccountTypeToString(AccountType accountType)
        {
            // Names are added in the fixed order Mail, Calendar, Contact, Chat, Note, so
            // Mail|Contact yields the mail name followed by the contacts name, joined with ", ".
            List<string> arr = new List<string>();

            if (accountType.HasFlag(AccountType.Mail))
            {
                arr.Add(RenriVel.Resources.Accounts_base.MailAccountName);
            }

            if (accountType.HasFlag(AccountType.Calendar))
            {
                arr.Add(RenriVel.Resources.Accounts_base.CalendarAccountName);
            }

            if (accountType.HasFlag(AccountType.Contact))
            {
                arr.Add(RenriVel.Resources.Accounts_base.ContactsAccountName);
            }

            if (accountType.HasFlag(AccountType.Chat))
            {
                arr.Add(RenriVel.Resources.Accounts_base.ChatAccountName);
            }

            if (accountType.HasFlag(AccountType.Note))
            {
                arr.Add(RenriVel.Resources.Accounts_base.NoteAccountName);
            }

            return arr.JoinFast(", ");
        }

        public static void DumpConfigurationsTree(this IAccountConfiguration config, StringBuilder output)
        {
            if (config != null)
            {
                output.AppendFormat(
                    $"[UID={config.ConfigurationUID}, Username={config.Credentials.Username}, Protocol={config.ProtocolName}, GetType={config.GetType().FullName}, AccountType={config.AccountType}]");
            }

            // A null config writes nothing and is not a binding, so it is skipped. A binding with
            // two plain children writes "[...] {[...][...]} ", and deeper bindings nest their own
            // braces.
            if (config is IBindingAccountConfiguration binding)
            {
                var list = binding.AccountConfigurations;

                // A null or empty child list adds no braces at all.
                if (list != null && list.Count > 0)
                {
                    output.Append(" {");

                    foreach (var item in list)
                    {
                        DumpConfigurationsTree(item, output);
                    }

                    output.Append("} ");
                }
            }
        }
    }
}
