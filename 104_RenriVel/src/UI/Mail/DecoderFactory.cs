/*
 * Picks a decoder for a mail by testing for S/MIME first and PGP/MIME second, so a mail that
 * passes both tests is treated as S/MIME. IsDecoderNeeded runs the same two tests and only reports
 * whether either matched. CreateDecoder builds the matching decoder and, for PGP/MIME, decodes at
 * once with the caller's passphrase handlers attached.
 */
using System;
using RenriVel.Security;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    public class DecoderFactory
    {
        public DecoderFactory()
        {
        }

        public static bool IsDecoderNeeded(IMail mail)
        {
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
        /// Returns null when neither test matches, the same case in which IsDecoderNeeded returns
        /// false. Only the S/MIME decoder gets the synchronous flag, and it is returned without
        /// decoding here; the passphrase handlers apply only to PGP/MIME.
        /// </summary>
        public static ICryptographicDecoder CreateDecoder(IMail mail, SecurityManager securityManager, EventHandler<PassphraseEventArgs> PassphraseNeeded = null, EventHandler<PassphraseEventArgs> PassphraseValidated = null, bool synchronous = false)
        {
            if (SMimeDecoder.IsSMime(mail))
            {
                return new SMimeDecoder(mail, securityManager, synchronous);
            }
            else if (PgpMimeDecoder.IsPgpMime(mail))
            {
                PgpMimeDecoder decoder = new PgpMimeDecoder(mail, securityManager);

                if (PassphraseNeeded != null)
                {
                    decoder.PassphraseNeeded += PassphraseNeeded; 
                }

                if (PassphraseValidated != null)
                {
                    decoder.PassphraseValidated += PassphraseValidated; 
                }

                // The handlers are attached just for this call and detached afterwards, so
                // passphrase events the returned decoder raises later do not reach them.
                decoder.Decode();

                if (PassphraseNeeded != null)
                {
                    decoder.PassphraseNeeded -= PassphraseNeeded; 
                }

                if (PassphraseValidated != null)
                {
                    decoder.PassphraseValidated -= PassphraseValidated; 
                }

                return decoder;
            }

            return null;
        }
    }   
}
