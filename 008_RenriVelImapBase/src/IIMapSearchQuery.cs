namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Represents arbitrary part of an IMAP search query
    /// </summary>
    public interface IImapSearchQuery
    {
        /// <summary>
        ///     Converts search query object to query objects to use in IMAP search command
        /// </summary>
        /// <returns>Queries</returns>
        System.Collections.Generic.IReadOnlyList<object> ToQueries();
    }
}
