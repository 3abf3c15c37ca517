#region Using Directives

using System.IO.Pipelines;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Sends the line break that starts idling, then waits until the server answers with a
    /// continuation or the command completes.
    /// </summary>
    public sealed class IdleParameter : SpecialParameter
    {
        internal override async Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
        {
            writer.WriteNewLine();
            await writer.FlushAsync(cancellationToken).ConfigureAwait(false);

            // Any continuation line from the server ends the wait; a completion ends it too.
            if (literalCompletion != null)
                await literalCompletion.AwaitAndResetAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
