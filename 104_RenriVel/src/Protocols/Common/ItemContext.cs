/*
 * Base for contexts that expose a folder's ContentVersionId. The setter writes to the folder
 * record and persists contentVersionId only when object.Equals reports a change, so equal values
 * cause no store write.
 */
using System;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common {
    internal class ItemContext : IItemContext {
        private readonly Folder folder;

        /// <summary>
        /// Protected, so only derived contexts create one.
        /// </summary>
        protected ItemContext(Folder folder) {
            this.folder = folder;
        }

        protected Folder Folder {
            get { return folder; }
        }

        public object ContentVersionId {
            get { return folder.dataObject.ContentVersionId; }
            set {
                var contentVersionId = folder.dataObject.ContentVersionId;
                if (!object.Equals(contentVersionId, value)) {
                    folder.dataObject.ContentVersionId = value;
                    RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "contentVersionId");
                }
            }
        }
    }
}
