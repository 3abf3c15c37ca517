using System.Threading;

namespace RenriVel.Storage.Synchronization;

/// <summary>
/// This interface should be implemented by each <see cref="System.IO.Stream"/>
/// and <see cref="System.IO.TextReader"/>/<see cref="System.IO.TextWriter"/>
/// implementation making it a stream whose content is supposed to be loaded
/// asynchronously in the background. It gives the stream's caller the
/// possibility to wait for the stream until it is up-to-date.
/// </summary>
public interface IDownloadStream
{
    /// <summary>
    /// Blocks until the background download finishes or the token is cancelled.
    /// </summary>
    void WaitForDownload(CancellationToken cancellationToken);
}
