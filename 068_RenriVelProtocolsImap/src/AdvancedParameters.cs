/*
 * Turns a list of "--name [value]" arguments into IMAP connection and sync settings, then exposes
 * them as read-only properties. The constructor fills the four lazily created lists directly and
 * maps every other option to a property by reflection. Bool options are switches, and other types
 * consume the following argument as their value. Only the constructor in this class assigns the
 * properties. Override applies forced and disabled capabilities and the append limit to an
 * IImapCapabilities only when OverrideCapabilities is on, and LogSetup reports each setting that
 * differs from its default, prefixed with "AP: ".
 */
using System.Text.RegularExpressions;
using RenriVel.Logging;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Holds one parsed set of advanced options; build it once from the argument list and read the
/// properties afterwards.
/// </summary>
public class AdvancedParameters
{
    /// <summary>
    /// Created on the first --force-capability that has a value and null until then;
    /// ForcedCapabilities hides the null behind an empty list.
    /// </summary>
    private List<string>? forcedCapabilities;
    /// <summary>
    /// Created on the first --disable-capability that has a value; DisabledCapabilities returns an
    /// empty list while this is null.
    /// </summary>
    private List<string>? disabledCapabilities;
    /// <summary>
    /// Patterns from each --list-ignore, in argument order, compiled case-insensitive; a pattern
    /// that is not valid regex syntax throws ArgumentException out of the constructor, since it is
    /// not inside the try.
    /// </summary>
    private List<Regex>? listIgnore;
    /// <summary>
    /// Folder names from each --auto-sync-folder, in argument order, kept exactly as given.
    /// </summary>
    private List<string>? autoSyncFolders;

    /// <summary>
    /// Reads the arguments: "--some-setting" sets the property SomeSetting; a switch takes no
    /// value, any other setting takes the next argument as its value. "--force-capability",
    /// "--disable-capability", "--list-ignore" (a regular expression) and "--auto-sync-folder"
    /// add one value to their list each time; a forced or disabled capability or a forced append
    /// limit turns OverrideCapabilities on. Unknown arguments are skipped.
    /// </summary>
    public AdvancedParameters(IReadOnlyList<string> parameters)
    {
        // The index is advanced by one extra step whenever an option consumes the following
        // argument as its value, so that value is not read again as an option.
        for (int i = 0; i < parameters.Count; i++)
        {
            string p = parameters[i];
            // Arguments that are not options, such as a leftover value after a switch, are skipped
            // here.
            if (string.IsNullOrWhiteSpace(p) || !p.StartsWith("--", StringComparison.Ordinal))
                continue;

            // Lower-casing makes option names case-insensitive, so "--Force-Preauth" and
            // "--force-preauth" both reach ForcePreauth.
            string name = p.Substring(2).ToLowerInvariant();
            // The value is simply the next argument, whatever it is; "--client-id --force-preauth"
            // sets ClientId to "--force-preauth" and never sets the switch. On the last argument
            // the value is null.
            string? value = i < parameters.Count - 1 ? parameters[i + 1] : null;

            switch (name)
            {
                // The when guards mean a list option given as the last argument falls through to
                // the reflection lookup. There it finds no writable property ("ForceCapability",
                // "DisableCapability", "AutoSyncFolder" do not exist, and ListIgnore is get-only),
                // so it is dropped.
                case "force-capability" when value != null:
                    (forcedCapabilities ??= []).Add(value);
                    // A forced capability alone is enough to make Override apply changes.
                    OverrideCapabilities = true;
                    // Consumes the capability name.
                    i++;
                    continue;
                // A disabled capability also makes Override apply changes.
                case "disable-capability" when value != null:
                    (disabledCapabilities ??= []).Add(value);
                    OverrideCapabilities = true;
                    i++;
                    continue;
                // Compiled now, so a bad pattern fails while the arguments are being read.
                case "list-ignore" when value != null:
                    (listIgnore ??= []).Add(new Regex(value, RegexOptions.IgnoreCase));
                    i++;
                    continue;
                case "auto-sync-folder" when value != null:
                    (autoSyncFolders ??= []).Add(value);
                    i++;
                    continue;
            }

            // Converts kebab-case to PascalCase: "keep-alive-timeout" splits into "keep", "alive",
            // "timeout" and joins as "KeepAliveTimeout". The lookup is case-sensitive and covers
            // public properties only.
            var property = typeof(AdvancedParameters).GetProperty(
                string.Concat(name.Split('-').Select(w => w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1))));
            // Get-only properties such as ForcedCapabilities, InitialTimeoutAsSpan and ListIgnore
            // are rejected here, so they cannot be set from arguments.
            if (property == null || !property.CanWrite)
                continue;

            // Unwraps long? to long so that nullable sizes parse like plain numbers.
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == typeof(bool))
            {
                // A switch never consumes the next argument; in "--force-preauth true" the "true"
                // is then skipped as a non-option.
                property.SetValue(this, true);
            }
            else if (value != null)
            {
                try
                {
                    // Enum names match case-insensitively, e.g. "--server-type" feeds ServerType.
                    // Numbers parse with the invariant culture, so "--keep-alive-timeout 60" gives
                    // 60, while "1.5" for an int throws FormatException.
                    property.SetValue(this, type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
                    // Reached only after SetValue succeeds, so an unparsable append limit leaves
                    // capabilities untouched.
                    if (property.Name == nameof(ForcedAppendLimit))
                        OverrideCapabilities = true;
                }
                catch (Exception e) when (e is FormatException or ArgumentException or OverflowException)
                {
                    // A value that does not parse leaves the setting at its default.
                }

                // The value is consumed even when it failed to parse, so it is never treated as an
                // option.
                i++;
            }
        }
    }

    public bool EnableConsoleLogger { get; private set; }

    public bool NoBufferLogger { get; private set; }

    public bool BinaryLogger { get; private set; }

    public bool BinaryAppendLogger { get; private set; }

    public bool CloseEventsLogger { get; private set; }

    /// <summary>
    /// Parsed from an enum name; LogSetup treats ImapServerType.Unknown as "not forced".
    /// </summary>
    public ImapServerType ServerType { get; private set; }

    /// <summary>
    /// Set by a forced or disabled capability, by a parsed ForcedAppendLimit, or directly by the
    /// "--override-capabilities" switch through reflection.
    /// </summary>
    public bool OverrideCapabilities { get; private set; }

    public IReadOnlyList<string> ForcedCapabilities
        => forcedCapabilities ?? [];

    public IReadOnlyList<string> DisabledCapabilities
        => disabledCapabilities ?? [];

    public string? ClientId { get; private set; }

    public string? ClientIdType { get; private set; }

    public string? ForcedAuth { get; private set; }

    public bool AllowEmptyList { get; private set; }

    public bool IgnoreListNotOk { get; private set; }

    public bool AllowDovecotSieveFolder { get; private set; }

    public bool NoListStatus { get; private set; }

    /// <summary>
    /// Logged as seconds; a value of int.MaxValue is reported as disabled, and 0 or below is not
    /// reported.
    /// </summary>
    public int ConnectionTimeout { get; private set; }

    public int InitialTimeout { get; private set; }

    /// <summary>
    /// Turns the seconds into a TimeSpan, e.g. 30 gives 00:00:30. Zero or negative gives
    /// TimeSpan.Zero.
    /// </summary>
    public TimeSpan InitialTimeoutAsSpan
        => (InitialTimeout > 0)
        ? TimeSpan.FromSeconds(InitialTimeout)
        : default;

    public int KeepAliveTimeout { get; private set; }

    public bool RemoveDeletedFlags { get; private set; }

    public bool OutgoingMessageNotExpectedOnServer { get; private set; }

    public bool LogListNotificationsProcessing { get; private set; }

    public bool DisableServerSearch { get; private set; }

    public bool ForceChunkedDownload { get; private set; }

    public bool DisablePreciseChunking { get; private set; }

    public bool DisableDynamicDownloadChunkSizing { get; private set; }

    public bool ForcePreciseChunking { get; private set; }

    public bool DisableChunkedDownloadForSignedMessages { get; private set; }

    public bool DisableSingleChunkLiteralHandler { get; private set; }

    /// <summary>
    /// LogSetup reports this and the base and max chunk sizes in bytes, and only when above zero.
    /// </summary>
    public int MinDownloadChunkSize { get; private set; }

    public int BaseDownloadChunkSize { get; private set; }

    public int MaxDownloadChunkSize { get; private set; }

    public int SingleChunkDownloadCancellationMinDurationMs { get; private set; }

    public int SingleChunkDownloadCancellationMaxDurationMs { get; private set; }

    public bool SearchForMessageIdWithDate { get; private set; }

    public bool AvoidSearchByMessageId { get; private set; }

    public bool DisableSilentStore { get; private set; }

    public bool DisableDiffStore { get; private set; }

    public bool AppendStandardFlagsOnly { get; private set; }

    /// <summary>
    /// Null unless the option parsed. Passed to WithOverride as is and turns on
    /// OverrideCapabilities.
    /// </summary>
    public long? ForcedAppendLimit { get; private set; }

    public long? MaxPreviewPartSize { get; private set; }

    public long? HybridSyncImplicitRawSyncMaxMessageSize { get; private set; }

    public long? HybridSyncEncryptedMessageRawSyncMaxMessageSize { get; private set; }

    public bool DisableFastSync { get; private set; }

    public bool DisableFastSyncBeforeNormalSyncInAccountSynchronization { get; private set; }

    public bool InvalidSearchResultIsSuperset { get; private set; }

    public bool DisableMyRights { get; private set; }

    public bool DeleteSubfoldersFirst { get; private set; }

    public bool SynchronizeMessagesRaw { get; private set; }

    public bool DisableImplicitRawSync { get; private set; }

    public bool ForceHybridModeSync { get; private set; }

    public bool ForceLegacyHybridModeSync { get; private set; }

    public bool DisableLegacyHybridModeSync { get; private set; }

    public bool ForceSearchBySize { get; private set; }

    public bool DisableSearchBySize { get; private set; }

    public bool ForceFullMessageHeaders { get; private set; }

    public bool DisableFullMessageHeaders { get; private set; }

    /// <summary>
    /// Reported by LogSetup as a chunk count, not a byte size, when above zero.
    /// </summary>
    public int HybridModeRawChunkSize { get; private set; }

    public int HybridModeSizeLimit { get; private set; }

    public bool ForcePreauth { get; private set; }

    public bool DisablePreviewDownloads { get; private set; }

    public bool PreferPreviewFromPlaintext { get; private set; }

    public bool InboxWithNamespace { get; private set; }

    public bool ForceFolderOperationInboxNamespaceWorkaround { get; private set; }

    public bool DisableFolderOperationInboxNamespaceWorkaround { get; private set; }

    public bool UseExamineInSync { get; private set; }

    public bool UseSelectInSync { get; private set; }

    public bool UseUidNextFetchInSync { get; private set; }

    public bool MessagesInDraftsFolderAreDrafts { get; private set; }

    public bool MessagesInDraftsFolderMightNotBeDrafts { get; private set; }

    public bool SynchronizeOpenFoldersOnly { get; private set; }

    public bool ResynchronizeChangedFolders { get; private set; }

    public bool IgnoreUnchangedFolders { get; private set; }

    public bool DoNotCreateIceWarpRemoteArchive { get; private set; }

    public bool DoNotSyncFolderColors { get; private set; }

    public bool DisableNewInboxMailsPrefetch { get; private set; }

    public bool DisableCustomFlags { get; private set; }

    public bool ForceCustomFlags { get; private set; }

    public bool DisableUnlimitedCustomFlags { get; private set; }

    public bool ForceUnlimitedCustomFlags { get; private set; }

    public bool DisableGmailCategorySearchPipelining { get; private set; }

    public bool DisableGmailCategorySearch { get; private set; }

    public bool DoNotSkipIdToUidUpdate { get; private set; }

    /// <summary>
    /// Read straight from the backing field, so the patterns come back in argument order.
    /// </summary>
    public IReadOnlyList<Regex> ListIgnore => listIgnore!;

    public IReadOnlyList<string> AutoSyncFolders => autoSyncFolders!;

    /// <summary>
    /// Returns the same instance unchanged unless OverrideCapabilities is on. Otherwise it hands
    /// the forced list, the disabled list (either may be empty) and the possibly null append limit
    /// to WithOverride.
    /// </summary>
    public IImapCapabilities Override(IImapCapabilities capabilities)
    {
        if (!OverrideCapabilities)
        {
            return capabilities;
        }

        return capabilities.WithOverride(ForcedCapabilities, DisabledCapabilities, ForcedAppendLimit);
    }

    /// <summary>
    /// Writes one line per setting that differs from its default. Paired Disable/Force options use
    /// else-if, so only the Disable message appears when both are set.
    /// </summary>
    internal void LogSetup(ILogger logger)
    {
        // Zero means the timeout option was not given.
        if (ConnectionTimeout > 0)
        {
            if (ConnectionTimeout < int.MaxValue)
            {
                Log($"Connection timeout set to {ConnectionTimeout}s");
            }
            else
            {
                Log($"Connection timeout disabled");
            }
        }

        if (InitialTimeout > 0)
        {
            Log($"Timeout for initial connection handshake set to {InitialTimeout}s");
        }

        if (KeepAliveTimeout > 0)
        {
            Log($"Keepalive timeout set to {KeepAliveTimeout}s");
        }

        // Unknown is the enum default, so it means no server type was forced.
        if (ServerType != ImapServerType.Unknown)
        {
            Log("Forced server type " + ServerType);
        }

        // Capability lists are joined with ", " in argument order.
        if (DisabledCapabilities.Count > 0)
        {
            Log("Disabled capabilities: " + string.Join(", ", DisabledCapabilities));
        }

        if (ForcedCapabilities.Count > 0)
        {
            Log("Forced capabilities: " + string.Join(", ", ForcedCapabilities));
        }

        if (RemoveDeletedFlags)
        {
            Log(@"\Deleted flags will be removed");
        }

        if (OutgoingMessageNotExpectedOnServer)
        {
            Log(@"Outgoing message will not be expected on server");
        }

        if (AllowEmptyList)
        {
            Log(@"Allow empty LIST response");
        }

        if (IgnoreListNotOk)
        {
            Log(@"Ignore LIST success response");
        }

        if (AllowDovecotSieveFolder)
        {
            Log(@"Allow Dovecot Sieve folder");
        }

        if (NoListStatus)
        {
            Log(@"No STATUS command after LIST");
        }

        if (DisableMyRights)
        {
            Log(@"Disabled MYRIGHTS command in LIST operations");
        }

        if (LogListNotificationsProcessing)
        {
            Log(@"Log LIST notifications processing");
        }

        if (DisableServerSearch)
        {
            Log(@"SERVER SEARCH DISABLED");
        }

        if (SearchForMessageIdWithDate)
        {
            Log(@"Search for MessageId with date");
        }

        if (AvoidSearchByMessageId)
        {
            Log(@"Avoid SEARCH by MessageId");
        }

        // Only the disable message is logged when both search-by-size options are set.
        if (DisableSearchBySize)
        {
            Log("Disabled SEARCH by size");
        }
        else if (ForceSearchBySize)
        {
            Log("Force SEARCH by size");
        }

        if (DisableFullMessageHeaders)
        {
            Log("Disabled sync of full message headers");
        }
        else if (ForceFullMessageHeaders)
        {
            Log("Force sync of full message headers");
        }

        if (ForceChunkedDownload)
        {
            Log("Forced chunked download");
        }

        if (DisableChunkedDownloadForSignedMessages)
        {
            Log("Disabled chunked download for signed messages");
        }

        if (DisablePreciseChunking)
        {
            Log("Disabled precise chunking");
        }

        if (ForcePreciseChunking)
        {
            Log("Forced precise chunking");
        }

        if (DisableDynamicDownloadChunkSizing)
        {
            Log($"Disabled dynamic download chunk sizing");
        }

        if (DisableSingleChunkLiteralHandler)
        {
            Log("Disabled literal handler for single chunk downloads");
        }

        // Chunk sizes use zero as "not set", so only positive values are reported.
        if (MinDownloadChunkSize > 0)
        {
            Log($"Forced min size for download chunk as {MinDownloadChunkSize}B");
        }

        if (BaseDownloadChunkSize > 0)
        {
            Log($"Forced base size for download chunk as {BaseDownloadChunkSize}B");
        }

        if (MaxDownloadChunkSize > 0)
        {
            Log($"Forced max size for download chunk as {MaxDownloadChunkSize}B");
        }

        if (SingleChunkDownloadCancellationMinDurationMs >= 0)
        {
            Log($"Forced single chunk download cancellation duration of {SingleChunkDownloadCancellationMinDurationMs}ms");
        }

        if (SingleChunkDownloadCancellationMaxDurationMs >= 0)
        {
            Log($"Forced single chunk download post cancellation duration of {SingleChunkDownloadCancellationMaxDurationMs}ms");
        }

        if (DisableSilentStore)
        {
            Log(@"Disabled STORE FLAGS.SILENT operations");
        }

        if (DisableDiffStore)
        {
            Log(@"Disabled differential STORE operations");
        }

        if (AppendStandardFlagsOnly)
        {
            Log(@"Disabled APPEND with non-standard flags ($Forwarded, $MDNSent, $MDNReceived, $Pinned)");
        }

        if (DisableFastSync)
        {
            Log("Disabled fast synchronization of new messages");
        }

        if (DisableFastSyncBeforeNormalSyncInAccountSynchronization)
        {
            Log("Disabled fast synchronization of new messages before normal synchronization of flags in account sychronization on servers without CONDSTORE");
        }

        if (DeleteSubfoldersFirst)
        {
            Log("Subfolders will be deleted first");
        }

        if (SynchronizeMessagesRaw)
        {
            Log("Messages will be synchronized RAW");
        }

        if (DisableImplicitRawSync)
        {
            Log("Messages will NOT be imlicitly synchronized RAW if OfflineMode = BodyAndAttachments");
        }
        else if (ForceHybridModeSync)
        {
            Log("Forced hybrid-mode sync");
        }

        if (DisableLegacyHybridModeSync)
        {
            Log("Disabled LEGACY hybrid-mode sync");
        }
        else if (ForceLegacyHybridModeSync)
        {
            Log("Forced LEGACY hybrid-mode sync");
        }

        if (HybridModeRawChunkSize > 0)
        {
            Log($"Forced hybrid-mode chunk count for raw fetch as {HybridModeRawChunkSize}");
        }

        if (HybridModeSizeLimit > 0)
        {
            Log($"Forced hybrid-mode size limit for raw fetch as {HybridModeSizeLimit}B");
        }

        // Nullable sizes are reported whenever they were parsed, including zero.
        if (HybridSyncImplicitRawSyncMaxMessageSize != null)
        {
            Log($"Maximum size of tiny message for implicit RAW sync in hybrid mode is set to {HybridSyncImplicitRawSyncMaxMessageSize}B");
        }

        if (HybridSyncEncryptedMessageRawSyncMaxMessageSize != null)
        {
            Log($"Maximum size of encrypted/signed message for implicit RAW sync in hybrid mode is set to {HybridSyncEncryptedMessageRawSyncMaxMessageSize}B");
        }

        if (ForcePreauth)
        {
            Log("Connections are forcibly open in pre-authenticated state");
        }

        if (DisablePreviewDownloads)
        {
            Log("Disabled download of previews from plain/html parts");
        }

        if (PreferPreviewFromPlaintext)
        {
            Log("Prefer download of previews from plaintext parts");
        }

        if (InboxWithNamespace)
        {
            Log("Select INBOX with namespace prefix");
        }

        if (DisableFolderOperationInboxNamespaceWorkaround)
        {
            Log("Disabled folder operation INBOX namespace workaround for folder hierarchy operations");
        }
        else if (ForceFolderOperationInboxNamespaceWorkaround)
        {
            Log("Forced folder operation INBOX namespace workaround for folder hierarchy operations");
        }

        // Only the first of the three new-message check modes that is set is reported, in the
        // order EXAMINE, SELECT, FETCH.
        if (UseExamineInSync)
        {
            Log("EXAMINE command will be called when checking for new messages during synchronization");
        }
        else if (UseSelectInSync)
        {
            Log("SELECT command will be called when checking for new messages during synchronization");
        }
        else if (UseUidNextFetchInSync)
        {
            Log("FETCH UIDNEXT:* command will be called when checking for new messages during synchronization");
        }

        if (MessagesInDraftsFolderAreDrafts)
        {
            Log("All messages in Drafts folder will be considered as drafts");
        }
        else if (MessagesInDraftsFolderMightNotBeDrafts)
        {
            Log("Some messages in Drafts folder might not be drafts");
        }

        if (SynchronizeOpenFoldersOnly)
        {
            Log("Only open folders (visually activated) will be kept synchronized and their connections retained");
        }

        if (ResynchronizeChangedFolders)
        {
            Log("Changed folders will be synchronized automatically");
        }

        if (IgnoreUnchangedFolders)
        {
            Log("Unchanged folders will still be synchronized");
        }

        if (DoNotCreateIceWarpRemoteArchive)
        {
            Log("IceWarp Remote Archive will not be created");
        }

        if (DoNotSyncFolderColors)
        {
            Log("User defined colors for folders will not be synchronized with server");
        }

        // Unlimited custom flags are reported separately from plain custom flags; each pair
        // reports its Disable option first.
        if (DisableUnlimitedCustomFlags)
        {
            Log("Disabled support for unlimited custom flags, Snooze and Wait For reply will not be synchronized.");
        }
        else if (ForceUnlimitedCustomFlags)
        {
            Log("Forced support for unlimited custom flags, Snooze and Wait For Reply can be synchronized.");
        }

        if (DisableCustomFlags)
        {
            Log("Disabled support for custom flags. Tags will not be synchronized.");
        }
        else if (ForceCustomFlags)
        {
            Log("Forced support for custom flags. Tags can be synchronized.");
        }

        // When category search is disabled, the pipelining option is not reported at all.
        if (DisableGmailCategorySearch)
        {
            Log("Search for Gmail categories is disabled.");
        }
        else if (DisableGmailCategorySearchPipelining)
        {
            Log("Search for Gmail categories cannot use pipelining.");
        }

        if (MaxPreviewPartSize != null)
        {
            Log($"Maximum size of preview part is set to {MaxPreviewPartSize} bytes.");
        }

        if (DoNotSkipIdToUidUpdate)
        {
            Log("ID-to-UID table will be updated even for not activated, CONDSTORE folders with no deleted messages.");
        }

        // Every line goes through here, so each message carries the "AP: " prefix and is queued on
        // the given logger rather than written directly.
        void Log(string message)
        {
            logger.EnqueueMessage("AP: " + message);
        }
    }
}
