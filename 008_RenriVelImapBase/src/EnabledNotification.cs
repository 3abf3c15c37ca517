/*
 * Parses an IMAP ENABLED response into a set of capability flags. The text is split on spaces, and
 * each token that names one of the three known capabilities sets the matching ImapCapabilities
 * bit.
 */
using System.Buffers;
using System.Runtime.CompilerServices;

using RenriVel.Utils.Text;

namespace RenriVel.Imap.Base;

public sealed class EnabledNotification : Notification
{
    #region Keywords

    private static readonly SequenceComparable[] KEYWORDS = SequenceComparable.FromEnum<EnabledCapability>();

    private enum EnabledCapability
    {
        CONDSTORE,
        QRESYNC,
        UIDONLY,
    }

    #endregion

    internal EnabledNotification(ReadOnlySequence<byte> line)
        : base("ENABLED")
    {
        var lr = new SequenceReader<byte>(line);

        // Skips any leading spaces, so the loop starts on the first token.
        lr.AdvancePast((byte)' ');

        while (!lr.End) // there must be at least one, mandatory
        {
            if (!lr.TryReadTo(out ReadOnlySequence<byte> capability, (byte)' '))
            {
                capability = lr.UnreadSequence;
                lr.AdvanceToEnd();
            }

            // Switch maps the token to a value of the private enum, and any value that is none of
            // the three falls to the 0 arm, adding no bit.
            EnabledCapabilities |= (EnabledCapability)KEYWORDS.Switch(in capability) switch
            {
                EnabledCapability.CONDSTORE => ImapCapabilities.CondStore,
                EnabledCapability.QRESYNC => ImapCapabilities.QResync,
                EnabledCapability.UIDONLY => ImapCapabilities.UidOnly,
                _ => 0,
            };

            // Skips runs of spaces between tokens, so no empty token is ever read.
            lr.AdvancePast((byte)' ');
        }
    }

    public ImapCapabilities EnabledCapabilities { get; }
}
