/*
 * Carries the result of listing folders: built from another completion it keeps that status with
 * Folders left null; built from an array it reports success.
 */
using RenriVel.Storage.Application;

using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata {
	public class FolderListCompletionEventArgs : CompletionEventArgs {
		private Folder[] folders;

		public FolderListCompletionEventArgs(CompletionEventArgs completionEventArgs) : base(completionEventArgs) {}

		public FolderListCompletionEventArgs(Folder[] folders) : base(CompletionStatus.RanToCompletion) {
			this.folders = folders;
		}

		public Folder[] Folders {
			get { return folders; }
		}
	}
}
