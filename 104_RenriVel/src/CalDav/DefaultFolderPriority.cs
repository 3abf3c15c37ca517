namespace RenriVel.CalDav
{
    /// <summary>
    ///     Describes default priority of the default selector
    /// </summary>
    public enum DefaultFolderPriority
    {
        /// <summary>
        /// Ascending values rank how the default folder was chosen. UserSet is placed at 100,
        /// leaving room for more automatic levels below it.
        /// </summary>
        NotSet = 0,
        MatchByType,
        MatchByUserAndName,
        MatchByName,
        ServerDefault,
        UserSet = 100,
    }
}
