/*
 * Public folder access: list the children of a parent, and subscribe or unsubscribe one folder,
 * all cancellable, with a flag reporting support.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts;

public interface IPublicFolderAccount
{
    bool SupportsPublicFolders { get; }
    Task<PublicFolder[]> GetPublicFoldersAsync(PublicFolder parentFolder, CancellationToken cancellationToken);
    Task SubscribeAsync(PublicFolder publicFolder, CancellationToken cancellationToken);
    Task UnsubscribeAsync(PublicFolder publicFolder, CancellationToken cancellationToken);
}
