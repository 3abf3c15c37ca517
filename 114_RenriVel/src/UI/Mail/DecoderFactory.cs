namespace RenriVel.UI.Mail;

using RenriVel.Mail;
using RenriVel.Security;

using System;
using System.Threading.Tasks;

/// <summary>
/// Provides a class for creating decoders.
/// </summary>
public class DecoderFactory
{
    /// <summary>
    /// Returns whether or not a decoder is needed for the given mail.
    /// </summary>
    /// <param name="mail">Mail.</param>
    /// <returns>Whether or not a decoder is needed.</returns>
    public static bool IsDecoderNeeded(IMail mail)
    {
        // S/MIME is checked before PGP/MIME. CreateDecoderAsync uses the same order, so both
        // methods agree on the kind of decoder.
        if (SMimeDecoder.IsSMime(mail))
        {
            return true;
        }

        if (PgpMimeDecoder.IsPgpMime(mail))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates a decoder for the given mail object depending on whether it yields
    /// S/MIME or PGP/MIME. If no crypto method has been detected, the method
    /// returns <c>null</c>.
    /// </summary>
    /// <param name="mail">Mail object.</param>
    /// <param name="securityManager">Security manager.</param>
    /// <param name="passphraseCallback">
    /// Delegate used to enter passphrase when using PGP/MIME.
    /// </param>
    /// <param name="PassphraseValidated">Passphrase validated event.</param>
    /// <returns>A decoder if the mail uses S/MIME or PGP/MIME; <c>null</c>
    /// otherwise</returns>
    public static async Task<ICryptographicDecoder?> CreateDecoderAsync(
        IMail mail,
        SecurityManager? securityManager,
        Func<PassphraseEventArgs, Task> passphraseCallback,
        EventHandler<PassphraseEventArgs>? PassphraseValidated = null)
    {
        // A mail matching both checks gets the S/MIME decoder. It is returned without decoding,
        // unlike the PGP/MIME path.
        if (SMimeDecoder.IsSMime(mail))
        {
            return new SMimeDecoder(mail, securityManager);
        }

        if (PgpMimeDecoder.IsPgpMime(mail))
        {
            var decoder = new PgpMimeDecoder(
                mail, securityManager, passphraseCallback);

            if (PassphraseValidated != null)
            {
                // The handler is attached only around the first DecodeAsync call. Passphrase
                // validation in later decodes does not reach this caller.
                decoder.PassphraseValidated += PassphraseValidated;
            }

            await decoder.DecodeAsync();

            if (PassphraseValidated != null)
            {
                decoder.PassphraseValidated -= PassphraseValidated;
            }

            return decoder;
        }

        return null;
    }
}
