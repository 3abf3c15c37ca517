/*
 * Streams mail history as one collection view per mail account. A base query is built from the
 * request's owner, direction and scope flags plus the user's own addresses, and a non-empty filter
 * is ANDed onto it, either parsed as search syntax or matched against subject or body. Each mail
 * account's all-items folder is filtered by that query and turned into a view sorted by received
 * date, adapted to communication items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Views;
namespace RenriVel.UI.History.Provider.Modules;

public class EmailHistoryProvider : BaseEmailHistoryProvider<ICommunicationItem>
{
	public EmailHistoryProvider(AccountManager accountManager)
		: base(accountManager)
	{
	}

	public override IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsync(HistoryRequest<ICommunicationItem> request)
		=> LoadAsyncInternal(request);

	private async IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsyncInternal(
		HistoryRequest<ICommunicationItem> request,
		[EnumeratorCancellation] CancellationToken token = default)
	{
		var myEmailAddresses = GetMyEmailAddresses();

		var baseQuery = BuildBaseQuery(
			request.Owner,
			request.ListIncoming,
			request.ListOutgoing,
			request.ListOthersConversations,
			request.ListWholeDomain,
			myEmailAddresses);

		// A null base query ends enumeration, so the caller receives no views.
		if (baseQuery is null)
		{
			yield break;
		}

		if (!string.IsNullOrEmpty(request.Filter))
		{
			if (request.UseCanonicalSearch)
			{
				// Parsing may yield no condition; the null-conditional passes null on instead of
				// throwing.
				var searchQuery = QueryTextConverter.StringToQuery(request.Filter, ItemType.Mail)?.Condition;
				baseQuery = BooleanQuery.MatchAll(baseQuery, searchQuery);

			}
			else
			{
				baseQuery = BooleanQuery.MatchAll(
					baseQuery,
					BooleanQuery.MatchAny(
						new SubjectQuery(request.Filter, false),
						new BodyQuery(request.Filter, false)));
			}
		}

		foreach (var account in accountManager.AccountsWithFolders
			.Where(a => a.AccountType.HasFlag(AccountType.Mail)))
		{
			// Checked before each account; the token comes from WithCancellation on the returned
			// sequence.
			token.ThrowIfCancellationRequested();

			var folder = account.FolderCache.AllItemFolder.CreateFilteredFolder(baseQuery, false);

			ICollectionView<ICommunicationItem>? view = null;

			// View creation runs on the thread pool, and the continuation does not resume on the
			// caller's context.
			view = await Task.Run(() => new CollectionViewAdapter<MailItem, ICommunicationItem>(folder.CreateMailView(
					request.Dispatcher,
					token,
					ViewModifiers.Default,
					MailSort.ReceivedDate))
				).ConfigureAwait(false);

			yield return view!;
		}
	}
}
