/*
 * Builds storage query conditions that pick out the mail items belonging to a history owner, for
 * derived email history providers. BuildBaseQuery turns the owner's addresses, or their domains,
 * into address-field matches combined with the Incoming item flag. It then ANDs in an exclusion of
 * folders flagged as excluded from history. GetMyEmailAddresses gathers the user's own
 * mail-account addresses, which callers pass to BuildBaseQuery as myEmailAddresses.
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
using MailAddressQuery = RenriVel.Storage.Mail.Query.MailAddressQuery;
using MailAddressType = RenriVel.Storage.Mail.MailAddressType;

namespace RenriVel.UI.History.Provider.Modules
{
	/// <summary>
	/// Provides functionality of <see cref="IHistoryProvider{TItem}"/> for email modules.
	/// </summary>
	public abstract class BaseEmailHistoryProvider<TItem> : BaseHistoryProvider<TItem>
	{
		#region Fields

		/// <summary>
		/// Source of the mail accounts read by GetMyEmailAddresses.
		/// </summary>
		protected readonly AccountManager accountManager;

		#endregion

		#region ..ctor

		/// <summary>
		/// Initializes new instance of <see cref="BaseEmailHistoryProvider{TItem}"/>.
		/// </summary>
		/// <param name="accountManager">Instance of account manager.</param>
		protected BaseEmailHistoryProvider(AccountManager accountManager)
		{
			this.accountManager = accountManager;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns null when the owner is not ForAll but has no addresses, or when neither incoming
		/// nor outgoing is set, so callers must handle null. Throws HistoryProviderException when
		/// more than 300 addresses or domain patterns remain.
		/// </summary>
		protected QueryCondition BuildBaseQuery(HistoryOwner owner, bool incoming, bool outgoing, bool other, bool domain,
			List<string> myEmailAddresses)
		{
			QueryCondition baseQuery = null;
			if (!owner.ForAll)
			{
				if (owner.EmailAddresses.Count == 0)
				{
					//This should not happen, but we don't want to cause any exception.
					return null;
				}
				if (!incoming && !outgoing)
				{
					//ForAll usage is strongly recommended.
					return null;
				}

				IList<string> saveEmailAddresses;
				if (domain)
				{
					var tempRes = new Dictionary<string, object>();
					foreach (var orig in owner.EmailAddresses.Select(a => a.Address))
					{
						// An index of 0 or -1 means the address starts with '@' or has none, so it
						// is skipped.
						int lastIndex = orig.LastIndexOf('@');
						if(lastIndex <= 0)
							continue;
						var domainStr = orig.Substring(lastIndex);
						if(string.IsNullOrEmpty(domainStr))
							continue;
						tempRes["*" + domainStr] = null;
					}
					saveEmailAddresses = new List<string>(tempRes.Keys);
				}
				else
				{
					saveEmailAddresses = owner.EmailAddresses.Select(a => a.Address).ToList();
                }
				// The limit is checked after domains are merged, so many addresses that share a
				// few domains can pass in domain mode.
				if (saveEmailAddresses.Count > 300)
				{
					throw new HistoryProviderException(@"owner.EmailAddresses.Count", UI_base.TooManyEmailAddresses);
				}

				var baseQueries = new List<QueryCondition>();
				if (incoming)
				{
					foreach (var mailAddr in saveEmailAddresses)
					{
						// Matches items without the Incoming flag whose To field holds an owner
						// address.
						baseQueries.Add(BooleanQuery.MatchAll(new NotQuery(new ItemFlagsQuery(ItemFlags.Incoming)),
							new MailAddressQuery(MailAddressType.To, null, mailAddr, domain)));
					}
				}
				if (outgoing)
				{
					// Incoming-flagged items match when Cc, From or Bcc holds any owner address.
					List<QueryCondition> flagItems =
						new List<QueryCondition>(myEmailAddresses.Count);
					foreach (var mailAddr in saveEmailAddresses)
					{
						flagItems.Add(new MailAddressQuery(MailAddressType.Cc, null, mailAddr, domain));
						flagItems.Add(new MailAddressQuery(MailAddressType.From, null, mailAddr, domain));
						flagItems.Add(new MailAddressQuery(MailAddressType.Bcc, null, mailAddr, domain));
                    }
					// When other is false, those items must also be addressed To one of the user's
					// own addresses.
					if (!other)
					{
						List<QueryCondition> myMailAddresses = new List<QueryCondition>(myEmailAddresses.Count);
						foreach (var addr in myEmailAddresses)
						{
							myMailAddresses.Add(new MailAddressQuery(MailAddressType.To, null, addr));
						}
						baseQueries.Add(
							BooleanQuery.MatchAll(new ItemFlagsQuery(ItemFlags.Incoming),
								BooleanQuery.MatchAny(myMailAddresses.ToArray()), BooleanQuery.MatchAny(flagItems.ToArray())));
                    }
					else
					{
						baseQueries.Add(
							BooleanQuery.MatchAll(new ItemFlagsQuery(ItemFlags.Incoming),
								BooleanQuery.MatchAny(flagItems.ToArray())));
                    }
                }

				baseQuery = BooleanQuery.MatchAny(baseQueries.ToArray());
			}
			else
			{
				// ForAll selects every item, limited only by the folder exclusion below.
				baseQuery = new TrueQuery();
			}
			// Folders excluded from history (outbox, spam, junk) are left out in every case, including ForAll.
			baseQuery = BooleanQuery.MatchAll(baseQuery,
				new NotQuery(new FolderFlagsQuery(FolderFlags.ExcludeFromHistory)));
			return baseQuery;
		}

		protected List<string> GetMyEmailAddresses()
		{
			List<string> myEmailAddresses = new List<string>();
			// Only MailAccount instances add addresses, and duplicates across accounts are kept.
			foreach (var account in accountManager.Accounts.OfType<MailAccount>())
			{
				myEmailAddresses.AddRange(account.MailAddresses.Select(address => address.Address));
			}
			return myEmailAddresses;
		}

		#endregion
	}
}
