using RenriVel.Imap.Base;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap.SyncOperations;

internal abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Fetches the server's current flags (and labels, MODSEQ and annotations where the server has
    /// them) of the uids; the FETCH replies go to the folder's listeners, which bring the local
    /// state in line with the server.
    /// </summary>
    internal static Task<BasicResponse> FetchCurrentState(FolderInfo info, ConnectionContext context, SequenceSet uids)
    {
        var useModSeq = context.Capabilities.HasCondStore || context.Capabilities.HasIWCondStore;
        var annotate = info.CommandProperties.AnnotationsSupportLevel >= AnnotationsResponseCode.SupportLevel.NoPrivate;
        return context.Connection.RunCommandAsync(Command.UidFetch(uids, Consts.UPDATE_PARTS_SPEC_FIELDS[(context.ServerType.IsGmail(), useModSeq, annotate)]));
    }
}
