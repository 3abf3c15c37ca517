/*
 * Records a folder move: Commit stores the target folder's Oid in the folder's OldFolderId, or 0
 * when the folder's parent already is the target, and persists it as syncFolder.
 */
using System;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Common {
    internal class FolderMoveContext : IDisposable {
        private Folder folder;
        private Folder targetFolder;

        public FolderMoveContext(Folder folder, Folder targetFolder) {
            this.folder = folder;
            this.targetFolder = targetFolder;
        }

        public void Commit() {
            // The lock covers only the assignment; the repository write follows outside it.
            lock (folder.dataObject)
                folder.dataObject.OldFolderId = (folder.dataObject.ParentFolderId == targetFolder.dataObject.Oid) ? 0 : targetFolder.dataObject.Oid;
            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "syncFolder");

            folder = null;
        }

        public void Dispose() {
        }
    }
}
