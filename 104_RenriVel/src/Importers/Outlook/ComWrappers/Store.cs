/*
 * Wraps an Outlook store, exposing its file path and its default folders.
 */
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Outlook.ComWrappers {
    internal class Store : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Store> {
        public Store(Microsoft.Office.Interop.Outlook.Store store)
            : base(store) {
        }
        /// <summary>
        /// Builds a new MAPIFolder wrapper around the COM folder on every call, so two calls yield
        /// two separate wrappers.
        /// </summary>
        public MAPIFolder GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders folderType) {
            return new MAPIFolder(this.ComObject.GetDefaultFolder(folderType));
        }
        public string FilePath {
            get {
                return this.ComObject.FilePath;
            }
        }
    }
}
