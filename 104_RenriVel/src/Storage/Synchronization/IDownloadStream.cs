using RenriVel.Commands;
using RenriVel.IO;

namespace RenriVel.Storage.Synchronization
{
	/// <summary>
	/// Provides a stream that can wait until the data has been downloaded
	/// before it is flagged for reading. This stream is primarily used
	/// to minimize the amount of server requests during a synchronization.
	/// </summary>
    public interface IDownloadStream
    {
        #region Public methods

        /// <summary>
        /// Waits for the stream to finish downloading.
        /// </summary>
        void WaitForDownload();

        #endregion
    }
}
