/*
 * Carries the result of fetching one folder: built from another completion it keeps that status
 * with Folder left null; built from a Folder it reports success.
 */
using RenriVel.Storage.Application;

using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata {
	public class FolderGetCompletionEventArgs : CompletionEventArgs {
		private Folder folder;

		public FolderGetCompletionEventArgs(CompletionEventArgs completionEventArgs) : base(completionEventArgs) {}

		public FolderGetCompletionEventArgs(Folder folder) : base(CompletionStatus.RanToCompletion) {
			this.folder = folder;
		}

		public Folder Folder {
			get { return folder; }
		}
	}
}
