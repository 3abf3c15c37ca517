using System;
using RenriVel.Storage.Globalization;
using RenriVel.Commands;
using RenriVel.Storage.Query;
using RenriVel.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Views;
using RenriVel.Collections;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Security.Cryptography;

namespace RenriVel.Storage.Synchronization
{
	/// <summary>
	/// Interface detailing the signatures of a class that expose methods which
	/// perform item synchronization for mail specific tasks.
	/// </summary>
	/// <remarks>
	/// No exceptions should be thrown, instead post as much information as possible via the events instances.
	/// </remarks>
	public interface IFolderSynchronizer
	{
		/// <summary>
		/// Synchronizes the subfolders in a folder.
		/// </summary>
		/// <param name="priority">Slot priority.</param>
		/// <param name="folder">Folder to synchronize.</param>
		/// <param name="completed">An action to invoke after the synchronizing is completed.</param>
		void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed);

		/// <summary>
		/// Creates a folder at the remote side.
		/// </summary>
		/// <param name="folder">The folder to create.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		Folder Create(Folder folder);

		/// <summary>
		/// Removes the specified folder.
		/// </summary>
		/// <param name="folder">The folder to remove.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		RemoveResult Remove(Folder folder);

		/// <summary>
		/// Copies the specified folder.
		/// </summary>
		/// <param name="folder">The folder to copy.</param>
		/// <param name="targetFolder">The location to copy the folder to.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		void Copy(Folder folder, Folder targetFolder);

		/// <summary>
		/// Moves the specified folder.
		/// </summary>
		/// <param name="folder">The folder to move.</param>
		/// <param name="targetFolder">The location to move the folder to.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		MoveResult Move(Folder folder, Folder targetFolder);

		/// <summary>
		/// Renames the specified folder.
		/// </summary>
		/// <param name="folder">The folder to rename.</param>
		/// <param name="newName">The new folder name.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		bool Rename(Folder folder, string newName);
		
		/// <summary>
		/// Synchronizes the folders properties.
		/// </summary>
		/// <param name="folder">The folder whose properties should be synchronized.</param>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		void UpdateProperties(Folder folder);
	}
}
