/*
 * Email history module: it builds the shared base query, narrows it by the request's filter, then
 * for each mail account filters that account's all-items folder. The view is created on a worker
 * thread and yielded, giving one view per account sorted by received date.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Views;

namespace RenriVel.UI.History.Provider.Modules;

public class EmailHistoryProvider : BaseEmailHistoryProvider<ICommunicationItem>
{
	/// <summary>
	/// The token reaches LoadAsyncInternal through EnumeratorCancellation when the caller applies
	/// WithCancellation, as HistoryProvider does.
	/// </summary>
	public override IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsync(HistoryRequest<ICommunicationItem> request)
	{
		return LoadAsyncInternal(request);
	}

	private async IAsyncEnumerable<ICollectionView<ICommunicationItem>> LoadAsyncInternal(HistoryRequest<ICommunicationItem> request, [EnumeratorCancellation] CancellationToken token = default)
	{
		List<string> myEmailAddresses = GetMyEmailAddresses();
		QueryCondition query = BuildBaseQuery(request.Owner, request.ListIncoming, request.ListOutgoing, request.ListOthersConversations, request.ListWholeDomain, myEmailAddresses);
		if (query == null)
		{
			// A null query yields no views, so the consumer simply posts its completion.
			yield break;
		}
		if (!string.IsNullOrEmpty(request.Filter))
		{
			// Canonical search parses the filter as query text for mail items; otherwise the
			// filter is a non-exact subject match.
			if (request.UseCanonicalSearch)
			{
				query = BooleanQuery.MatchAll(query, QueryTextConverter.StringToQuery(request.Filter, ItemType.Mail));
			}
			else
			{
				query = BooleanQuery.MatchAll(query, new SubjectQuery(request.Filter, exact: false));
			}
		}
		foreach (IAccountWithFolder account in RenriVel.Program.AccountManager.AccountsWithFolders.Where((IAccountWithFolder a) => (a.AccountType & AccountType.Mail) != 0))
		{
			// Checked between accounts so a cancelled request stops before building the next view.
			token.ThrowIfCancellationRequested();
			Folder folder = account.FolderCache.AllItemFolder.CreateFilteredFolder(query, false);
			// View creation runs off the calling thread, and the view is handed to the consumer,
			// which raises it or disposes it.
			ICollectionView<ICommunicationItem> view = await Task.Run(() => CollectionViewAdapter<MailItem, ICommunicationItem>.Create(folder.CreateMailView(request.Dispatcher, token, ViewModifiers.Default, MailSort.ReceivedDate))).ConfigureAwait(continueOnCapturedContext: false);
			yield return view;
		}
	}
}
