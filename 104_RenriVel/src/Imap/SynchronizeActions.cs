namespace RenriVel.Imap
{
	using System;
	using IO = System.IO;

	using RenriVel.Storage;
	using RenriVel.Commands;
	using RenriVel.Composing;

	/// <summary>
	/// Defines possible actions that can be taken by IMAP synchronizer.
	/// </summary>
	[Flags]
	internal enum SynchronizeActions
	{
		/// <summary>
		/// Sychronizer should create folder on server for specified storage folder.
		/// </summary>
		CreateFolder = 0x0001,
		/// <summary>
		/// Synchronizer should upload all items belonging specified storage folder.
		/// </summary>
		UploadItems = 0x0002,
		/// <summary>
		/// Synchronizer should synchronize flags for all items belonging specified storage folder.
		/// </summary>
		SynchronizeFlags = 0x0004,
		/// <summary>
		/// Synchronizer should copy all items belonging specified storage folder.
		/// </summary>
		CopyItems = 0x0008,
		/// <summary>
		/// Synchronizer should determine whether new items arrived to specified folder on server.
		/// </summary>
		NewItems = 0x10000,
		/// <summary>
		/// Synchronizer should determine whether new folders arrived to specified folder on server.
		/// </summary>
		ListSubfolders = 0x20000,
	}
}
