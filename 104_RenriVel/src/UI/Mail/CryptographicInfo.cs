using System;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Holds the signing and encryption state found for one envelope; decoders fill it in and
    /// listeners react through StateChanged.
    /// </summary>
    public class CryptographicInfo : IDisposable
    {
        private IMailEnvelope mailEnvelope;
        private System.Threading.CancellationTokenSource tokenSource;
        private bool isSigned;
        private ISignatureInfo signatureInfo;
        private bool isEncrypted;
        private IEncryptionInfo encryptionInfo;

        /// <summary>
        /// Raised when the state of this instance changes
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Both flags start false and only the Signature and Encryption setters turn them on;
        /// nothing shown turns them off again.
        /// </summary>
        public CryptographicInfo(IMailEnvelope mailEnvelope)
        {
            this.tokenSource = new System.Threading.CancellationTokenSource();
            this.isSigned = false;
            this.isEncrypted = false;
            this.mailEnvelope = mailEnvelope;
        }

        /// <summary>
        /// Creates a dummy instance which can be used when security decode is not necessary
        /// </summary>
        public static CryptographicInfo CreateDummy()
        {
            // An envelope with an empty header dictionary stands in when no decoding is wanted, so
            // callers never need a null check.
            return new CryptographicInfo(new MailEnvelope(new MailHeaderDictionary()));
        }

        /// <summary>
        /// Gets the original mail envelope
        /// </summary>
        public IMailEnvelope Envelope
        {
            get
            {
                return mailEnvelope;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether there is signature information in this instance
        /// </summary>
        public bool IsSigned
        {
            get
            {
                return this.isSigned;
            }
        }

        /// <summary>
        /// Gets and sets the signature information of this instance
        /// </summary>
        public ISignatureInfo Signature
        {
            get
            {
                return this.signatureInfo;
            }
            set
            {
                // Assigning null still marks the message as signed, so IsSigned reports that
                // signature handling ran, not that a signature is present.
                this.isSigned = true;
                this.signatureInfo = value;
                // The event fires after both fields are updated, so handlers read the new state.
                this.OnStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is an encryption information in this instance
        /// </summary>
        public bool IsEncrypted
        {
            get
            {
                return this.isEncrypted;
            }
        }

        /// <summary>
        /// Gets and sets the encryption information of this instance
        /// </summary>
        public IEncryptionInfo Encryption
        {
            get
            {
                return this.encryptionInfo;
            }
            internal set
            {
                // As with Signature, assigning null still sets IsEncrypted to true.
                this.isEncrypted = true;
                this.encryptionInfo = value;
                this.OnStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the cancellation token
        /// </summary>
        public System.Threading.CancellationToken Token
        {
            get
            {
                return this.tokenSource.Token;
            }
        }

        public void Cancel()
        {
            this.tokenSource.Cancel();
        }

        public void Dispose()
        {
            // Dispose cancels pending work but does not dispose the token source itself.
            this.Cancel();
        }

        /// <summary>
        /// Raises the <see cref="StateChanged"/> event
        /// </summary>
        protected virtual void OnStateChanged(EventArgs e)
        {
            // The handler runs on whatever thread set the property, so UI handlers may need to
            // marshal back.
            this.StateChanged?.Invoke(this, e);
        }
    }
}
