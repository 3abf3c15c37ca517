using RenriVel.Mail;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a message body part stored in the storage repository.
	/// </summary>
	internal interface IStoredMimePart : IMimePart
	{
		/// <summary>
		/// Gets whether the header of the part has been downloaded.
		/// </summary>
		bool IsHeaderDownloaded { get;}

		/// <summary>
		/// Gets whether the content of the part has been downloaded.
		/// </summary>
		bool IsContentDownloaded { get;}

		/// <summary>
		/// Gets or sets the synchronization key for this part if it has been downloaded from a server.
		/// </summary>
		object SynchronizationKey { get;set;}
	}
}
