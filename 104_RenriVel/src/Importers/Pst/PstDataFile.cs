namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// Holds one message store as listed in the profile, keyed by its store entry ID and the path
    /// of its data file.
    /// </summary>
    class PstDataFile
    {
        /// <summary>
        /// Identifies the message store. It has byte values. i.e. EntryID property of the message store.
        /// </summary>
        public byte[] EntryID { get ; set; }

        /// <summary>
        /// Display Name. (PR_DISPLAY_NAME)
        /// </summary>
        public string Name { get ; set; }

        /// <summary>
        /// Specifies the path of the PST file.
        /// </summary>
        public string PstPath { get ; set; }

        /// <summary>
        /// IsDefault Value. (PR_RESOURCE_FLAGS)
        /// </summary>
        public long ResourceFlags { get ; set; }

        /// <summary>
        /// Is default account.
        /// </summary>
        public bool IsDefault
        {
            // Only bit 0x2 of the resource flags marks the default store; every other bit is
            // ignored here.
            get { return ((ResourceFlags & 0x2) != 0); }
        }
    }
}
