namespace RenriVel.UI.Categories
{
    /// <summary>
    /// Categories change type
    /// </summary>
    public enum CategoryChangeType
    {
        /// <summary>
        /// Direction of a category change.
        /// </summary>
        Added,
        Removed
    }
}
