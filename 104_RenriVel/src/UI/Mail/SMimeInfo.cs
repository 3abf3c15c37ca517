/*
 * Holds the S/MIME status found for one mail envelope, together with a cancellation source for the
 * work that finds it. Signature and encryption details arrive through the internal setters, each
 * of which sets its flag to true and raises StateChanged so listeners can refresh; nothing resets
 * the flags. Cancel and Dispose both signal the shared Token.
 */
using System;
using System.Threading;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    public class SMimeInfo: IDisposable
    {
        private IMailEnvelope mailEnvelope;
        private CancellationTokenSource tokenSource;

        private bool isSigned;
        private SMimeInfoSignature signatureInfo;
        private bool isEncrypted;
        private SMimeInfoEncryption encryptionInfo;

        public event EventHandler StateChanged;

        public SMimeInfo(IMailEnvelope mailEnvelope)
        {
            this.tokenSource = new CancellationTokenSource();
            this.isSigned = false;
            this.isEncrypted = false;

            this.mailEnvelope = mailEnvelope;
        }

        /// <summary>
        /// Builds an instance around an envelope with an empty header dictionary, for callers that
        /// need an SMimeInfo without a real message.
        /// </summary>
        public static SMimeInfo CreateDummy()
        {
            MailHeaderDictionary dummyHeaderDictionary = new MailHeaderDictionary();
            IMailEnvelope dummyEnvelope = new MailEnvelope(dummyHeaderDictionary); 
            return new SMimeInfo(dummyEnvelope);
        }

        public IMailEnvelope Envelope
        {
            get { return this.mailEnvelope; }
        }

        public bool IsSigned
        {
            get { return this.isSigned; }
        }

        public SMimeInfoSignature SignatureInfo
        {
            get { return this.signatureInfo; }
        }

        public bool IsEncrypted
        {
            get { return this.isEncrypted; }
        }

        public SMimeInfoEncryption EncryptionInfo
        {
            get { return this.encryptionInfo; }
        }

        public CancellationToken Token
        {
            get { return this.tokenSource.Token; }
        }

        public void Cancel()
        {
            this.tokenSource.Cancel();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing signals cancellation through Token, just as Cancel does.
        /// </summary>
        public void Dispose()
        {
            this.Cancel();
        }

        #endregion

        internal void SetSignature(SMimeInfoSignature info)
        {
            // The flag is set even when info is null, so IsSigned can be true with no
            // SignatureInfo.
            this.isSigned = true;
            this.signatureInfo = info;

            this.OnStateChanged(EventArgs.Empty);
        }

        internal void SetEncryption(SMimeInfoEncryption info)
        {
            this.isEncrypted = true;
            this.encryptionInfo = info;

            this.OnStateChanged(EventArgs.Empty);
        }

        protected virtual void OnStateChanged(EventArgs e)
        {
            // The event is raised synchronously on whichever thread called SetSignature or
            // SetEncryption.
            if (this.StateChanged != null)
            {
                this.StateChanged(this, e);
            }
        }
    }
}
