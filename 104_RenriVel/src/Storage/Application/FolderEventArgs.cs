/*
 * Event payload holding the folder that a folder event refers to.
 */
using System;

namespace RenriVel.Storage.Application {

	public class FolderEventArgs : EventArgs {
		Folder folder;
		public Folder Folder { get { return folder; } }
		public FolderEventArgs(Folder folder) {
			this.folder = folder;
		}
	}

}//End of namespace
