/*
 * Builds the storage query that email history providers share. For a specific owner it turns the
 * owner's addresses, or their domains as wildcards, into To conditions for incoming mail and
 * First, Cc and Bcc conditions for outgoing mail. Unless other conversations are wanted, outgoing
 * matches must also have one of the user's own addresses as a To recipient. With ForAll set it
 * starts from a match-all query, and every result excludes items in system folders. The user's own
 * addresses are gathered from all mail accounts.
 */
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;

namespace RenriVel.UI.History.Provider.Modules;

public abstract class BaseEmailHistoryProvider<TItem> : BaseHistoryProvider<TItem>
{
	protected QueryCondition BuildBaseQuery(HistoryOwner owner, bool incoming, bool outgoing, bool other, bool domain, List<string> myEmailAddresses)
	{
		QueryCondition baseQueryItem;
		if (!owner.ForAll)
		{
			// A null return means there is nothing to list; callers stop without querying.
			if (owner.EmailAddresses.Count == 0)
			{
				return null;
			}
			if (!incoming && !outgoing)
			{
				return null;
			}
			IList<string> addresses;
			if (domain)
			{
				Dictionary<string, object> domains = new Dictionary<string, object>();
				foreach (string item in owner.EmailAddresses.Select((MailAddress a) => a.Address))
				{
					int pos = item.LastIndexOf('@');
					if (pos > 0)
					{
						string domain2 = item.Substring(pos);
						if (!string.IsNullOrEmpty(domain2))
						{
							domains["*" + domain2] = null;
						}
					}
				}
				addresses = new List<string>(domains.Keys);
			}
			else
			{
				addresses = owner.EmailAddresses.Select((MailAddress a) => a.Address).ToList();
			}
			// The limit is checked after domains are collapsed, so many addresses sharing a few
			// domains still pass in domain mode.
			if (addresses.Count > 300)
			{
				throw new HistoryProviderException("owner.EmailAddresses.Count", UI_base.TooManyEmailAddresses);
			}
			List<QueryCondition> queries = new List<QueryCondition>();
			if (incoming)
			{
				foreach (string address2 in addresses)
				{
					queries.Add(new MailAddressQuery(MailAddressType.To, null, address2, domain));
				}
			}
			if (outgoing)
			{
				List<QueryCondition> myAddressesQueries = new List<QueryCondition>(myEmailAddresses.Count);
				foreach (string address4 in addresses)
				{
					myAddressesQueries.Add(new MailAddressQuery(MailAddressType.First, null, address4, domain));
					myAddressesQueries.Add(new MailAddressQuery(MailAddressType.Cc, null, address4, domain));
					myAddressesQueries.Add(new MailAddressQuery(MailAddressType.Bcc, null, address4, domain));
				}
				// Requires both a To match on one of the user's addresses and a match on the
				// owner's address in any sender or copy role.
				if (!other)
				{
					List<QueryCondition> mailAddressQueries = new List<QueryCondition>(myEmailAddresses.Count);
					foreach (string address3 in myEmailAddresses)
					{
						mailAddressQueries.Add(new MailAddressQuery(MailAddressType.To, null, address3));
					}
					queries.Add(BooleanQuery.MatchAll(BooleanQuery.MatchAny(mailAddressQueries.ToArray()), BooleanQuery.MatchAny(myAddressesQueries.ToArray())));
				}
				else
				{
					queries.Add(BooleanQuery.MatchAny(myAddressesQueries.ToArray()));
				}
			}
			baseQueryItem = BooleanQuery.MatchAny(queries.ToArray());
		}
		else
		{
			baseQueryItem = new TrueQuery();
		}
		// Applied in both branches, so ForAll queries also skip system folders.
		baseQueryItem = BooleanQuery.MatchAll(baseQueryItem, new NotQuery(new FolderFlagsQuery(FolderFlags.System)));
		return baseQueryItem;
	}

	protected List<string> GetMyEmailAddresses()
	{
		List<string> myEmailAddresses = new List<string>();
		foreach (MailAccount account in RenriVel.Program.AccountManager.Accounts.OfType<MailAccount>())
		{
			myEmailAddresses.AddRange(account.MailAddresses.Select((MailAddress address) => address.Address));
		}
		return myEmailAddresses;
	}
}
