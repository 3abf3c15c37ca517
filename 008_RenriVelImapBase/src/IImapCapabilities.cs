using System.Collections.Generic;

namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     IMAP server capability descriptor
    /// </summary>
    public interface IImapCapabilities
    {
        /// <summary>
        ///     Capabilities
        /// </summary>
        ImapCapabilities Capabilities { get; }

        /// <summary>
        ///     Authentication schemes
        /// </summary>
        IReadOnlyList<string> AuthenticationSchemes { get; }

        /// <summary>
        ///     Unknown capabilities
        /// </summary>
        IReadOnlyList<string> UnknownCapabilities { get; }

        /// <summary>
        ///     Mailbox rights
        /// </summary>
        string Rights { get; }

        /// <summary>
        ///     Determines whether IMAP server has certain .capability
        /// </summary>
        /// <param name="capability">Describes the capability to find from capability list</param>
        /// <returns>Whether IMAP server has .capability</returns>
        bool HasCapability(in ImapCapabilities capability);

        /// <summary>
        ///     Determines whether IMAP server supports CONDSTORE
        /// </summary>
        bool HasCondStore { get; }

        /// <summary>
        ///     Determines whether IMAP server supports IWCONDSTORE
        /// </summary>
        bool HasIWCondStore { get; }

        /// <summary>
        ///     Determines whether IMAP server supports SPECIAL USE
        /// </summary>
        bool HasSpecialUse { get; }

        /// <summary>
        ///     Determines whether IMAP server supports XDOVECOT - PerMailboxAppendLimit
        /// </summary>
        bool HasPerFolderAppendLimit { get; }

        /// <summary>
        ///     Append limit (in bytes) when sending mail messages
        /// </summary>
        long AppendLimit { get; }

        /// <summary>
        ///     Maximum amount of messages in inbox
        /// </summary>
        int MessageLimit { get; }

        /// <summary>
        ///     Determines whether IMAP server can establish encrypted connection with STARTTLS
        /// </summary>
        bool CanStartTls { get; }

        /// <summary>
        ///     Determines whether IMAP server supports IDs
        /// </summary>
        bool CanId { get; }

        /// <summary>
        ///     Determines whether IMAP server supports NAMESPACE command
        /// </summary>
        bool CanNamespace { get; }

        /// <summary>
        ///     Determines whether IMAP server supports IDLE command
        /// </summary>
        bool CanIdle { get; }

        /// <summary>
        ///     Determines whether IMAP server supports XLIST
        /// </summary>
        bool CanXList { get; }

        /// <summary>
        ///     Determines whether IMAP server supports LIST-STATUS
        /// </summary>
        bool CanListStatus { get; }

        /// <summary>
        ///     Determines whether IMAP server supports ESEARCH
        /// </summary>
        bool CanESearch { get; }

        /// <summary>
        ///     Determines whether IMAP server supports MOVE command
        /// </summary>
        bool CanMove { get; }

        /// <summary>
        ///     Determines whether IMAP server is IceWarp
        /// </summary>
        bool IsIceWarp { get; }

        /// <summary>
        ///     Determines whether IMAP server is SurgeMail
        /// </summary>
        bool IsSurgeMail { get; }

        /// <summary>
        ///     Determines whether IMAP server is Oracle
        /// </summary>
        bool IsOracle { get; }

        /// <summary>
        ///     Creates a new IMAP server capability descriptor with support for forced capabilities and disabled capabilities
        /// </summary>
        /// <param name="forcedCapabilities">Capabilities to provide using this implementation</param>
        /// <param name="appendLimit">Append limit override</param>
        /// <param name="disabledCapabilities">Capabilities to mark unsupported using this implementation</param>
        /// <returns>New IMAP server capabilities descriptor instance with provided overrides</returns>
        IImapCapabilities WithOverride(IReadOnlyList<string> forcedCapabilities,
            IReadOnlyList<string> disabledCapabilities, long? appendLimit = null);

        /// <summary>
        ///     Creates a deep copy of this IMAP server capabilities descriptor
        /// </summary>
        /// <returns>Deep copy</returns>
        IImapCapabilities Clone();
    }
}
