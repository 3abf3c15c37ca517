/*
 * Presents the snippets held in a snippet repository as an editable collection of Snippet
 * wrappers, with typed lookups, change notification and live backup. The constructor builds a
 * DbSnippetRepository over the given DataStore and registers it with a backup tool. It also
 * subscribes to the repository's add, remove and modify events and re-raises each one as
 * CollectionChanged with new Snippet wrappers. Every read queries the repository again and wraps
 * each result, so callers get fresh Snippet instances that compare equal by UniqueId. Dispose
 * unhooks the events and disposes the repository.
 */
using RenriVel.Collections;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Storage.Snippet.Query;
using RenriVel.Sync;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Storage.Application.Snippet;
using Task = System.Threading.Tasks.Task;

public abstract class BaseSnippetList :
	ICollection<Snippet>,
	ILiveBackupCapable,
	INotifyCollectionChanged<Snippet>,
	IUniquelyIdentified<Snippet>,
	IEmSyncCollection<Snippet>,
	IDisposable
{
	/// <summary>
	/// Created and owned by this list; Dispose releases it.
	/// </summary>
	private readonly IRepository<ISnippetRepositoryItem> repository;
	private readonly RepositoryBackupTool backupTool;

	public event EventHandler<NotifyCollectionChangedEventArgs<Snippet>>? CollectionChanged;

	/// <summary>
	/// Asks the repository on every call with a null query, then narrows its count to int.
	/// </summary>
	public int Count => (int)repository.GetCount(null);

	public bool IsReadOnly => false;

	public BaseSnippetList(DataStore dataStore)
	{
		repository = new DbSnippetRepository(dataStore, string.Empty);

		backupTool = new RepositoryBackupTool(
			new List<IBackupCapableRepository> { repository }
		);

		// After these subscriptions, repository changes reach CollectionChanged.
		repository.AddedItems += Repository_AddedItems;
		repository.RemovedItems += Repository_RemovedItems;
		repository.ModifiedItems += Repository_ModifiedItems;
	}

	private void Repository_ModifiedItems(object? sender, ItemPropertyChangedEventArgs<ISnippetRepositoryItem> e)
	{
		// With no subscribers, no wrappers are built.
		if (CollectionChanged != null)
		{
			// Wrappers carry this list's repository, so property edits made on them inside an
			// update bracket are written back through ModifyItem.
			var items = e.Items.Select(i => new Snippet(repository, i)).ToList();
			CollectionChanged(this, NotifySnippetListChangedEventArgs.Modified(items, e.PropertyNames.ToList()));
		}
	}

	private void Repository_AddedItems(object? sender, ItemEventArgs<ISnippetRepositoryItem> e)
	{
		if (CollectionChanged != null)
		{
			var items = e.Items.Select(i => new Snippet(repository, i)).ToList();
			CollectionChanged(this, NotifySnippetListChangedEventArgs.Add(items));
		}
	}

	private void Repository_RemovedItems(object? sender, ItemEventArgs<ISnippetRepositoryItem> e)
	{
		if (CollectionChanged != null)
		{
			var items = e.Items.Select(i => new Snippet(repository, i)).ToList();
			CollectionChanged(this, NotifySnippetListChangedEventArgs.Remove(items));
		}
	}

	public void Dispose()
	{
		repository.AddedItems -= Repository_AddedItems;
		repository.RemovedItems -= Repository_RemovedItems;
		repository.ModifiedItems -= Repository_ModifiedItems;

		repository.Dispose();
	}

	public IEnumerable<Snippet> Signatures
	{
		get
		{
			// Lazy: the query runs when enumeration starts, and runs again on each enumeration.
			foreach (var item in repository.Find(new TypeQuery(SnippetType.Signature)))
			{
				yield return new Snippet(repository, item);
			}
		}
	}

	public IEnumerable<Snippet> QuickTexts
	{
		get
		{
			foreach (var item in repository.Find(new TypeQuery(SnippetType.QuickText)))
			{
				yield return new Snippet(repository, item);
			}
		}
	}

	public IReadOnlyList<Snippet> SortedSignatures
	{
		get
		{
			// Materialised and sorted on every get. For example, priorities 5 and 1 give the 5
			// first, and equal priorities fall back to name order.
			var items = Signatures.ToList();
			items.Sort(SnippetComparer.Instance);
			return items;
		}
	}

	public IReadOnlyList<Snippet> SortedQuickTexts
	{
		get
		{
			var items = QuickTexts.ToList();
			items.Sort(SnippetComparer.Instance);
			return items;
		}
	}

	#region enumeration

	public IEnumerator<Snippet> GetEnumerator()
	{
		foreach (ISnippetRepositoryItem item in repository.Find())
		{
			yield return new Snippet(repository, item);
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	#endregion

	#region for use by Account

	/// <summary>
	/// The item returned by the repository replaces the snippet's own data object, and the
	/// repository is attached, so later setter changes on this snippet are persisted.
	/// </summary>
	public void Add(Snippet sign)
	{
		sign.DataObject = AddAndReturn(sign);
		sign.Repository = repository;
	}

	public ISnippetRepositoryItem AddAndReturn(Snippet sign)
	{
		// Wraps the single item in an array and takes the first result; First throws if the
		// repository returns nothing.
		return repository.Add(null, new ISnippetRepositoryItem[] { sign.DataObject }).First();
	}

	public bool Remove(Snippet sign)
	{
		return Remove(sign, false);
	}

	public bool Remove(Snippet snippet, bool isDeletedFromSyncServer)
	{
		// Refuses only when the snippet is both non-editable and has no account; a non-editable
		// snippet with an account is still removed.
		if (!snippet.AllowEdit && snippet.Account == null)
		{
			return false;
		}

		// Sign is not modified on Client if it is deleted from Sync server.
		snippet.IsModifiedOnClient = !isDeletedFromSyncServer;
		// The flag is set first, so its update bracket can write the change through to the
		// repository before the item is removed.
		repository.Remove(null, new ISnippetRepositoryItem[] { snippet.DataObject });

		return true;
	}

	public Snippet? GetByUniqueId(Guid uniqueId)
	{
		// The empty Guid returns null without querying.
		if (uniqueId == Guid.Empty)
		{
			return null;
		}

		var item = repository.Find(new UniqueIdQuery(uniqueId)).FirstOrDefault();
		if (item != null)
		{
			return new Snippet(repository, item);
		}

		return null;
	}

	public IEnumerable<Snippet> GetByAccount(string account)
	{
		// Being an iterator, this null check runs on the first MoveNext, not at call time.
		if (account == null)
		{
			yield break;
		}

		foreach (var item in repository.Find(new AccountQuery(account)))
		{
			yield return new Snippet(repository, item);
		}
	}

	public Snippet? GetByNameAndType(string name, SnippetType snippetType)
	{
		// Name and type must both match, and only the first match is returned.
		var item = repository.Find(
			BooleanQuery.MatchAll(new NameQuery(name), new TypeQuery(snippetType))
		).FirstOrDefault();
		if (item != null)
		{
			return new Snippet(repository, item);
		}

		return null;
	}

	#endregion

	#region for use by ICollection

	public void Clear()
	{
		// ToList finishes reading the repository before one Remove call deletes every item.
		repository.Remove(null, this.Select(s => s.DataObject).ToList());
	}

	public bool Contains(Snippet item)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// The array needs room for Count items from arrayIndex, otherwise the indexer throws.
	/// </summary>
	public void CopyTo(Snippet[] array, int arrayIndex)
	{
		foreach (var sign in this)
		{
			array[arrayIndex++] = sign;
		}
	}

	#endregion

	#region ILiveBackupCapable

	public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated? progressTracker)
	{
		backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
	}

	public long TotalSize => backupTool.TotalSize;

	#endregion

	#region Server Signature

	public async Task RefreshServerSignaturesAsync(IEnumerable<IServerSignaturesAccount> accounts,
		CancellationToken cancellationToken
	)
	{
		// All accounts refresh concurrently. The returned task completes after every refresh ends
		// and faults if any of them fails.
		await Task.WhenAll(
			accounts.Select(a => a.RefreshServerSignaturesAsync(cancellationToken))
		);
	}

	public abstract Task<bool> SaveServerSignatureContentAsync(object window,
		Snippet signature, string name, string content);

	public class NotifySnippetListChangedEventArgs : NotifyCollectionChangedEventArgs<Snippet>
	{
		private NotifySnippetListChangedEventArgs(NotifyCollectionChangedAction action,
			IReadOnlyList<Snippet> changedItems) : base(action, changedItems.ToList())
		{
		}

		private NotifySnippetListChangedEventArgs(NotifyCollectionChangedAction action,
			IReadOnlyList<Snippet> newItems, IReadOnlyList<Snippet> oldItems) : base(action, newItems.ToList(), oldItems.ToList())
		{
		}

		public static NotifySnippetListChangedEventArgs Add(IReadOnlyList<Snippet> newItems)
		{
			return new NotifySnippetListChangedEventArgs(NotifyCollectionChangedAction.Add, newItems);
		}

		public static NotifySnippetListChangedEventArgs Remove(IReadOnlyList<Snippet> oldItems)
		{
			return new NotifySnippetListChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItems);
		}

		/// <summary>
		/// The same list is passed as both new and old items, because the items change in place.
		/// </summary>
		public static NotifySnippetListChangedEventArgs Modified(IReadOnlyList<Snippet> items,
			IReadOnlyList<string> propertyNames)
		{
			return new NotifySnippetListChangedEventArgs(
				NotifyCollectionChangedAction.Modified, items, items
			)
			{ PropertyNames = propertyNames };
		}

		public IReadOnlyList<string> PropertyNames { get; private set; } = Array.Empty<string>();
	}

	/// <summary>
	/// Appends emSignature to the snippet body and optionally wraps the result in a div. For
	/// example, body "A", emSignature "B" and div id "sig" give "&lt;div
	/// id='sig'&gt;AB&lt;/div&gt;". With both inputs null the result is "" and is not wrapped.
	/// </summary>
	public static string? GetSignatureCode(Snippet? signature, string? emSignature, string signatureDivId)
	{
		string? signatureCode;
		if (emSignature != null)
		{
			signatureCode = signature == null ? emSignature : signature.Body + emSignature;
		}
		else
		{
			signatureCode = signature == null ? "" : signature.Body;
		}

		if (!string.IsNullOrEmpty(signatureCode) && !string.IsNullOrEmpty(signatureDivId))
		{
			signatureCode = string.Format("<div id='{0}'>{1}</div>", signatureDivId, signatureCode);
		}

		return signatureCode;
	}

	#endregion
}
