/*
 * Event argument that carries one unsupported entity item to its event handlers.
 */
namespace RenriVel.Sync;

public sealed class EmSyncUnsupportedEntityItemEventArgs : EventArgs {
        public EmSyncUnsupportedEntityItemEventArgs(EmSyncUnsupportedEntityItem item) {
            Item = item;
        }

        /// <summary>
        /// Stored as given in the constructor and read-only afterwards.
        /// </summary>
        public EmSyncUnsupportedEntityItem Item { get; }
}
