/*
 * Identifies an attachment by its mail and its 1-based position in enumerator order, and resolves
 * it on demand. GetAttachmentAsync first decodes the mail when the decoder factory says it is
 * needed, without prompting the user, then re-enumerates the attachments and picks the entry with
 * the matching index. Null means decoding failed or no entry has that index.
 */
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;

namespace RenriVel.AppLinks;

class MailAttachmentId
{
    public MailAttachmentId(MailItem mailItem, int index)
    {
        MailItem = mailItem;
        Index = index;
    }

    public MailItem MailItem { get; }

    /// <summary>
    /// 1-based index of the attachment as produced by <see cref="MailAttachmentEnumerator"/>.
    /// </summary>
    public int Index { get; }

    public async Task<Attachment?> GetAttachmentAsync()
    {
        IMimePart mimePart;
        if (DecoderFactory.IsDecoderNeeded(MailItem))
        {
            IMail? decoded = await DecodeMailAsync(MailItem).ConfigureAwait(false);
            // A null decode result ends the lookup with null instead of falling back to the raw
            // structure.
            if (decoded is null)
                return null;
            mimePart = decoded.MimeStructure;
        }
        else
        {
            mimePart = MailItem.MimeStructure;
        }
        // The full list is rebuilt on every call; an index beyond the count yields null rather
        // than an exception.
        return MailAttachmentEnumerator.Enumerate(mimePart).FirstOrDefault(entry => entry.Index == Index)?.Attachment;
    }

    /// <summary>
    /// Decodes via the shared <see cref="RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync"/> pipeline.
    /// </summary>
    private static async Task<IMail?> DecodeMailAsync(IMail item)
        => await RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(
            item,
            Program.SecurityManager,
            Program.PassphraseSource,
            DummyPassphraseSourceUIInteraction.Instance,
            interactive: false).ConfigureAwait(false);

    /// <summary>
    /// No interactive passphrase UI for standalone attachment reads.
    /// </summary>
    internal sealed class DummyPassphraseSourceUIInteraction : IPassphraseSourceUIInteraction
    {
        /// <summary>
        /// One shared instance suffices because the class holds no state.
        /// </summary>
        public static IPassphraseSourceUIInteraction Instance { get; } = new DummyPassphraseSourceUIInteraction();

        /// <summary>
        /// Always answers null, so no passphrase is ever supplied through this path.
        /// </summary>
        public Task<string?> AskForPasswordAsync(bool interactive, string userId, long keyId, string? caption = null)
            => Task.FromResult<string?>(null);

        /// <summary>
        /// No biometric prompt either: reported as unsupported and never approved.
        /// </summary>
        public Task<bool> GetBiometricsSupportAsync() => Task.FromResult(false);

        public Task<bool> AskForBiometricsAuthAsync() => Task.FromResult(false);
    }
}
