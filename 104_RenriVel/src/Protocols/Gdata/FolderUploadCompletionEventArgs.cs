/*
 * Carries the result of sending a folder to the server: on success it holds the server's unique
 * and version ids, otherwise it keeps another completion's status with both ids null.
 */
using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata {
	public class FolderUploadCompletionEventArgs : CompletionEventArgs {
		private object uniqueId;
		private object versionId;

		public FolderUploadCompletionEventArgs(CompletionEventArgs completionEventArgs) : base(completionEventArgs) {}

		public FolderUploadCompletionEventArgs(object uniqueId, object versionId) : base(CompletionStatus.RanToCompletion) {
			this.uniqueId = uniqueId;
			this.versionId = versionId;
		}

		public object UniqueId {
			get { return uniqueId; }
		}

		public object VersionId {
			get { return versionId; }
		}
	}
}
