#region Usings


#endregion


namespace RenriVel.UI {
    /// <summary>
    /// Represents a folder that keeps a column configuration.
    /// </summary>
    public interface IUIColumnFolder {

        /// <summary>
        /// Gets or sets the identifier of the column configuration.
        /// </summary>
        long ColumnConfigId {
            // This identifier links the folder to a stored column configuration. Changing it
            // switches the layout shown for the folder.
            get;
            set;
        }
    }
}
