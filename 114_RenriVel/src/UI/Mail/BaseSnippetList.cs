using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Storage.Snippet.Query;

namespace RenriVel.UI.Mail;

/// <summary>
///     Provides a base class for working with a list of snippets.
/// </summary>
public abstract class BaseSnippetList : ICollection<Snippet>, IDisposable, ILiveBackupCapable
{
    private readonly IRepository<ISnippetRepositoryItem> repository;

    private readonly RepositoryBackupTool backupTool;

    /// <summary>
    ///     Gets the number of items in this collection.
    /// </summary>
    public int Count => (int) repository.GetCount(null);

    /// <summary>
    ///     Gets a value indicating whether this collection is read-only.
    /// </summary>
    public bool IsReadOnly => false;

    /// <summary>
    ///     Initializes a new instance of the <see cref="BaseSnippetList" /> class.
    /// </summary>
    /// <param name="dataStore">The data store to use.</param>
    public BaseSnippetList(DataStore dataStore)
    {
        repository = new DbSnippetRepository(dataStore, string.Empty);

        backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository>
            {
                (IBackupCapableRepository) repository
            }
        );
    }

    /// <summary>
    ///     Releases the resources that are consumed by this view.
    /// </summary>
    public void Dispose()
    {
        ((IDisposable) repository).Dispose();
    }

    /// <summary>
    ///     Gets all signatures.
    /// </summary>
    public IEnumerable<Snippet> Signatures
    {
        get
        {
            foreach (var item in repository.Find(
                         new QueryDefinition(new TypeQuery(SnippetType.Signature))))
            {
                yield return new Snippet(repository, item);
            }
        }
    }

    /// <summary>
    ///     Gets all quick texts.
    /// </summary>
    public IEnumerable<Snippet> QuickTexts
    {
        get
        {
            foreach (var item in repository.Find(
                         new QueryDefinition(new TypeQuery(SnippetType.QuickText))))
            {
                yield return new Snippet(repository, item);
            }
        }
    }

    /// <summary>
    ///     Gets the sorted signatures.
    /// </summary>
    public IEnumerable<Snippet> SortedSignatures
    {
        get
        {
            var list = Signatures.ToList();

            list.Sort(new SnippetComparer());

            return list;
        }
    }

    /// <summary>
    ///     Gets the sorted quick texts.
    /// </summary>
    public IEnumerable<Snippet> SortedQuickTexts
    {
        get
        {
            var list = QuickTexts.ToList();

            list.Sort(new SnippetComparer());

            return list;
        }
    }

    private class SnippetComparer : IComparer<Snippet>
    {
        public int Compare(Snippet x, Snippet y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
        }
    }

    /// <summary>
    ///     Gets the total size of the data in this object.
    /// </summary>
    /// <remarks>
    ///     SHOULD NOT BE USED OUTSIDE OF THE LIVE BACKUP!
    /// </remarks>
    public long TotalSize => backupTool.TotalSize;

    /// <summary>
    ///     Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="IEnumerator{T}" /> that can be used to iterate through the collection.</returns>
    public IEnumerator<Snippet> GetEnumerator()
    {
        foreach (var item in repository.Find(new QueryDefinition(null)))
        {
            yield return new Snippet(repository, item);
        }
    }

    /// <summary>
    ///     Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="IEnumerator" /> object that can be used to iterate through the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    ///     Adds an item to this collection.
    /// </summary>
    /// <param name="sign">The item to add.</param>
    public void Add(Snippet sign)
    {
        AddAndReturn(sign);
    }

    /// <summary>
    ///     Adds an item to this collection.
    /// </summary>
    /// <param name="sign">The item to add.</param>
    public ISnippetRepositoryItem AddAndReturn(Snippet sign)
    {
        return repository.Add(null, new[] { sign.DataObject }).First();
    }

    /// <summary>
    ///     Removes the specified item from this collection.
    /// </summary>
    /// <param name="sign">The item to remove.</param>
    /// <returns>
    ///     <c>true</c> if item was successfully removed from the collection; otherwise, <c>false</c>. This method also returns
    ///     false if <paramref name="sign" /> is not found in the collection.
    /// </returns>
    public bool Remove(Snippet sign)
    {
        if (!sign.AllowEdit)
        {
            return false;
        }

        repository.Remove(null, new[] { sign.DataObject });

        return true;
    }

    /// <summary>
    ///     Finds and returns a snippet with the specified unique identifier.
    /// </summary>
    /// <param name="uniqueId">The unique identifier of the snippet.</param>
    /// <returns>
    ///     If a snippet with the specified unique identifier was found - the snippet, otherwise - <c>null</c>.
    /// </returns>
    public Snippet? GetByUniqueId(Guid uniqueId)
    {
        if (uniqueId == Guid.Empty)
        {
            return null;
        }

        var item = repository.Find(new QueryDefinition(new UniqueIdQuery(uniqueId))).
            FirstOrDefault();

        return item == null ? null : new Snippet(repository, item);
    }

    /// <summary>
    ///     Gets all signatures for the specified account.
    /// </summary>
    /// <param name="account">The account for which snippets are to be obtained.</param>
    /// <returns>All signatures for the specified account if any exist.</returns>
    public IEnumerable<Snippet> GetByAccount(string? account)
    {
        if (account == null)
        {
            yield break;
        }

        foreach (var item in repository.Find(new QueryDefinition(new AccountQuery(account))))
        {
            yield return new Snippet(repository, item);
        }
    }

    /// <summary>
    ///     Finds and returns a snippet with the specified name.
    /// </summary>
    /// <param name="name">The name of the snippet to find.</param>
    /// <returns>
    ///     If a snippet with the specified name was found - the snippet, otherwise - <c>null</c>.
    /// </returns>
    public Snippet? GetByName(string? name)
    {
        var item = repository.Find(new QueryDefinition(new NameQuery(name))).FirstOrDefault();

        return item == null ? null : new Snippet(repository, item);
    }

    /// <summary>
    ///     Clears all data in this collection.
    /// </summary>
    public void Clear()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    ///     Determines whether this collection contains a specific item.
    /// </summary>
    /// <param name="item">The item to locate in the collection.</param>
    /// <returns>
    ///     <c>True</c> if <paramref name="item" /> is found in the collection; otherwise, <c>False</c>.
    /// </returns>
    public bool Contains(Snippet item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    ///     Copies all elements in this collection to an array.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from this
    /// collection.</param>
    /// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
    public void CopyTo(Snippet[] array, int arrayIndex)
    {
        foreach (var item in this)
        {
            array[arrayIndex++] = item;
        }
    }

    /// <summary>
    ///     Executes a live backup.
    /// </summary>
    /// <param name="targetDataStore">The target data store that will receive the data from this data store.</param>
    /// <param name="token">A cancellation token.</param>
    /// <param name="progressTracker">An <see cref="TransferredSizeUpdated" /> action to call when transferred size is updated.</param>
    public void DoLiveBackup(
        DataStore targetDataStore,
        CancellationToken token,
        TransferredSizeUpdated progressTracker)
    {
        backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
    }
    
    /// <summary>
    /// Saves the specified signature content for server signatures.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="content">The content.</param>
    public abstract Task<bool> SaveServerSignatureContentAsync(Snippet signature, string content);
    
    /// <summary>
    /// Refreshes the server signatures.
    /// </summary>
    /// <param name="accounts">Accounts from which to refresh.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    public async Task RefreshServerSignaturesAsync(IEnumerable<IServerSignaturesAccount> accounts, CancellationToken cancellationToken)
    {
        await Task.WhenAll(accounts.Where(a => a.SupportsServerSignatures).
            Select(a => a.RefreshServerSignaturesAsync(cancellationToken)));
    }
}
