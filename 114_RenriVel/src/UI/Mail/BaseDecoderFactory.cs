/*
 * Builds a PGP/MIME decoder for a mail and runs its decoding before returning it. It returns null
 * when the mail is not PGP/MIME.
 */
using RenriVel.Security;
using System;
using System.Threading.Tasks;

namespace RenriVel.UI.Mail
{
    public class BaseDecoderFactory
    {
        public static bool IsDecoderNeeded(RenriVel.Mail.IMail mail)
        {
            return PgpMimeDecoder.IsPgpMime(mail);
        }

        public static ICryptographicDecoder? CreateDecoder(RenriVel.Mail.IMail mail, SecurityManager securityManager,
            EventHandler<PassphraseEventArgs>? passphraseNeeded = null, EventHandler<PassphraseEventArgs>? passphraseValidated = null, bool synchronous = false)
        {
            if (!PgpMimeDecoder.IsPgpMime(mail))
                return null;

            // Adapts the caller's event handler to the decoder's callback form. The handler is
            // invoked with a null sender, and the returned task is already complete.
            var decoder = new PgpMimeDecoder(mail, securityManager, passphraseNeeded == null ? null : args => { passphraseNeeded(null, args); return Task.CompletedTask; });
            if (passphraseValidated != null)
                decoder.PassphraseValidated += passphraseValidated;

            // Blocks the calling thread until decoding finishes.
            decoder.DecodeAsync().GetAwaiter().GetResult();

            // Detaching afterwards means the handler only sees validations made during this
            // decode.
            if (passphraseValidated != null)
                decoder.PassphraseValidated -= passphraseValidated;

            return decoder;
        }
    }
}
