namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Describes currently configured IMAP server namespaces
    /// </summary>
    public interface INamespaceDescriptor
    {
        /// <summary>
        ///     Namespace of the personal mailbox <br/>
        ///     NOTE: Prefix is the mailbox root namespace
        /// </summary>
        Namespace PersonalNamespace { get; }

        /// <summary>
        ///     Namespaces that are for other users <br/>
        ///     NOTE: Prefix is the other users root namespace
        /// </summary>
        Namespace[] OtherUserNamespaces { get; }

        /// <summary>
        ///     Namespaces that are for shared mailboxes <br />
        ///     NOTE: Prefix is the shared mail boxes namespace
        /// </summary>
        Namespace[] SharedNamespaces { get; }
    }
}
