namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Describes an Access Control List attribute
    /// </summary>
    /// <remarks>
    ///     1:1 reference to RFC 4314
    /// </remarks>
    public enum ImapAcl
    {
        /// <summary>
        ///     Lookup rights mailbox rights (l)
        /// </summary>
        Lookup = 'l',

        /// <summary>
        ///     Read rights mailbox rights (r)
        /// </summary>
        Read = 'r',

        /// <summary>
        ///     Keep seen/unseen behavior rights (s)
        /// </summary>
        Keep = 's',

        /// <summary>
        ///     Write 'other' rights (w)
        /// </summary>
        Write = 'w',

        /// <summary>
        ///     Insert rights (i)
        /// </summary>
        Insert = 'i',

        /// <summary>
        ///     Post rights (p)
        /// </summary>
        Post = 'p',

        /// <summary>
        ///     Create rights (k)
        /// </summary>
        Create = 'k',

        /// <summary>
        ///     Delete messages rights (t)
        /// </summary>
        DeleteMessages = 't',

        /// <summary>
        ///     Perform expunge rights (e)
        /// </summary>
        Expunge = 'e',

        /// <summary>
        ///     Delete mailbox rights (x)
        /// </summary>
        DeleteMailBox = 'x',

        /// <summary>
        ///     Administer rights (a)
        /// </summary>
        Administer = 'a',

        /// <summary>
        ///     Create and delete mailboxes OBSOLETE rights (c)
        /// </summary>
        Create_OLD = 'c',

        /// <summary>
        ///     Create and delete mailboxes OBSOLETE rights (d)
        /// </summary>
        Delete_OLD = 'd'
    }
}
