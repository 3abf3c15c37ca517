namespace RenriVel.UI.Mail;

using RenriVel.Mail;

using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Class that maintains state for asynchronous decryption and signature
/// verification.
/// </summary>
public class CryptographicInfo : IDisposable
{
    private readonly CancellationTokenSource tokenSource = new();
    private readonly IMailEnvelope mailEnvelope;

    /// <summary>
    /// Creates the state holder for asynchronous decryption and signature
    /// verification.
    /// </summary>
    /// <param name="mailEnvelope">The envelope.</param>
    public CryptographicInfo(IMailEnvelope mailEnvelope)
    {
        // Both flags start false and turn true only when the matching setter runs. No code here
        // sets them back to false.
        isSigned = false;
        isEncrypted = false;
        this.mailEnvelope = mailEnvelope;
    }

    /// <summary>
    /// Creates a dummy tracker with an empty envelope.
    /// </summary>
    /// <returns>The dummy tracker.</returns>
    public static CryptographicInfo CreateDummy() =>
        new(new MailEnvelope(new MailHeaderDictionary()));

    /// <summary>
    /// Returns the envelope of the mail.
    /// </summary>
    public IMailEnvelope Envelope => mailEnvelope;

    private bool isSigned;
    private ISignatureInfo? signatureInfo;

    /// <summary>
    /// Returns whether or not the mail has a signature.
    /// </summary>
    public bool IsSigned => isSigned;

    /// <summary>
    /// The signature information associated with the mail. This field may be
    /// <c>null</c> even if <see cref="IsSigned"/> is <c>true</c>.
    /// </summary>
    public ISignatureInfo? Signature
    {
        get { return signatureInfo; }
        set
        {
            // Any assignment marks the mail as signed, even a null one. This is how IsSigned can
            // be true while Signature is null.
            isSigned = true;
            signatureInfo = value;

            OnStateChanged(EventArgs.Empty);
        }
    }

    private bool isEncrypted;
    private IEncryptionInfo? encryptionInfo;

    /// <summary>
    /// Returns whether or not the mail is encrypted.
    /// </summary>
    public bool IsEncrypted => isEncrypted;

    /// <summary>
    /// The encryption information associated with the mail. This field may be
    /// <c>null</c> even if <see cref="IsEncrypted"/> is <c>true</c>.
    /// </summary>
    public IEncryptionInfo? Encryption
    {
        get { return encryptionInfo; }
        set
        {
            // Any assignment marks the mail as encrypted, even a null one. This is how IsEncrypted
            // can be true while Encryption is null.
            isEncrypted = true;
            encryptionInfo = value;

            OnStateChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// The cancellation token to use when performing the asynchronous
    /// operation.
    /// </summary>
    public CancellationToken Token => tokenSource.Token;

    /// <summary>
    /// Cancels the operation by calling <see cref="CancellationTokenSource.Cancel()"/>.
    /// </summary>
    public void Cancel() => tokenSource.Cancel();

    /// <summary>
    /// Cancels the operation and disposes resources.
    /// </summary>
    public void Dispose()
    {
        // Cancelling before disposing cancels any pending WaitForSignatureAsync tasks instead of
        // leaving them waiting.
        Cancel();
        tokenSource.Dispose();
    }

    /// <summary>
    /// Occurs when a mutable public field has changed.
    /// </summary>
    public event EventHandler? StateChanged;

    /// <summary>
    /// Raises the <see cref="StateChanged"/> event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnStateChanged(EventArgs e)
    {
        StateChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Wait for the signature information to become available.
    /// </summary>
    /// <param name="cancellationToken">
    /// Token used to cancel the operation.
    /// </param>
    /// <returns>Signature information.</returns>
    public Task<ISignatureInfo> WaitForSignatureAsync(
        CancellationToken cancellationToken = default)
    {
        var signatureInfo = Signature;
        if (signatureInfo != null)
        {
            return Task.FromResult(signatureInfo);
        }

        // Continuations run asynchronously so awaiting code does not run inline inside the
        // Signature setter or inside Cancel.
        var tcs = new TaskCompletionSource<ISignatureInfo>(
            TaskCreationOptions.RunContinuationsAsynchronously);

        // Only a non-null signature completes the wait. Setting Signature to null raises the event
        // but leaves the task pending.
        EventHandler handler = (_, _) =>
        {
            var signatureInfo = Signature;
            if (signatureInfo != null)
            {
                tcs.TrySetResult(signatureInfo);
            }
        };

        StateChanged += handler;

        // Checking again after subscribing catches a signature set between the first check and the
        // subscription. TrySetResult lets both paths try without throwing.
        signatureInfo = Signature;
        if (signatureInfo != null)
        {
            tcs.TrySetResult(signatureInfo);
        }

        // The wait ends when the caller's token or this tracker's own token (Cancel, Dispose) is
        // cancelled. Otherwise it ends only when a non-null signature arrives.
        var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
            cancellationToken,
            tokenSource.Token);

        var registration = linkedCts.Token.Register(() =>
            tcs.TrySetCanceled());

        // Once the task finishes, by result or by cancellation, the registration and the linked
        // source are disposed.
        _ = tcs.Task.ContinueWith(
            (_, state) =>
            {
                var (cts, reg) = ((CancellationTokenSource, CancellationTokenRegistration))state!;
                reg.Dispose();
                cts.Dispose();
            },
            (linkedCts, registration));

        return tcs.Task;
    }
}
