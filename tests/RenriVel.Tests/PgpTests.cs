/*
 * Each test runs inside Run, which makes a temporary profile, a SecurityManager without the system
 * store and a fresh elliptic-curve PGP key pair protected by a passphrase, adds the key to the
 * manager, and hands both to the test body. Typing builds a PGPEncryptor whose passphrase callback
 * answers from a fixed list and cancels once the list is used up, so each test scripts what the
 * user types. All tests encrypt or sign the same non-ASCII text to check that UTF-8 survives the
 * round trip.
 */
using System.Text;
using RenriVel.Abstractions.UI.Security;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job M11: a PGP key made as the "create PGP key" page makes it, kept in the profile's certificate store,
// encrypts a message to its owner, who decrypts it with the passphrase; a signed message verifies.
public class PgpTests
{
    /// <summary>
    /// The non-ASCII letters test the charset handling; "Friday" is searched for in the ciphertext
    /// and replaced to tamper with a signed text.
    /// </summary>
    const string Text = "Grüße, the meeting moves to Friday.";

    /// <summary>
    /// Settings are disposed after the test body, and the directory is deleted even when the body
    /// fails.
    /// </summary>
    static async Task Run(Func<Certificate, SecurityManager, Task> test)
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-pgp-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            using var securityManager = new SecurityManager(dataStore, null!, new MasterPasswordManager(settings), allowSystemStore: false);

            var certificate = await CommonOperations.CreatePGPCertificateAsync("anna@example.org", "Anna", "pass phrase",
                new PGPKeyPairECGenerationParameters(PGPKeyPairECEncryptionAlgorithm.Aes256, PGPKeyPairECHashAlgorithm.SHA256));
            securityManager.AddCertificate(certificate);
            await test(certificate, securityManager);
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    /// <summary>
    /// The typed counter is captured by the callback and kept across calls on this encryptor: with
    /// two passphrases, the first request gets the first one, the second gets the second, and a
    /// third request cancels.
    /// </summary>
    static PGPEncryptor Typing(SecurityManager securityManager, params string[] passphrases)
    {
        var typed = 0;
        return new PGPEncryptor(securityManager, args =>
        {
            if (typed < passphrases.Length)
                args.Passphrase = passphrases[typed++];
            else
                args.Cancel = true;
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Reads the whole stream as UTF-8 text, which suits the ASCII-armored output.
    /// </summary>
    static string ReadAll(Stream stream) => new StreamReader(stream, Encoding.UTF8).ReadToEnd();

    [Fact]
    public Task EncryptedMessageDecryptsWithTheStoredKeyAndItsPassphrase() => Run(async (certificate, securityManager) =>
    {
        var encryptor = Typing(securityManager, "pass phrase");
        var armored = ReadAll(encryptor.EncryptTextMessage(new MemoryStream(Encoding.UTF8.GetBytes(Text)), "utf-8", certificate));
        Assert.StartsWith("-----BEGIN PGP MESSAGE-----", armored);
        // The armored ciphertext must not contain the plaintext's words.
        Assert.DoesNotContain("Friday", armored);

        // Decryption finds the private key in the security manager and gets the passphrase through
        // the callback.
        var decoded = await encryptor.DecryptMessage(armored, DateTime.UtcNow, new MailAddress("anna@example.org"));
        Assert.True(decoded.IsDecryptedSuccessfuly);
        Assert.True(decoded.IsIntegrityVerified);
        Assert.False(decoded.HasAnyEncryptionErrors());
        Assert.Equal(Text, decoded.Message);
    });

    [Fact]
    public Task SignedMessageVerifiesAndATamperedOneDoesNot() => Run(async (certificate, securityManager) =>
    {
        var encryptor = Typing(securityManager, "pass phrase");
        var signer = new MailAddress("anna@example.org");
        // The signer's address matches the key's user id, which the IsSignatureKeyUserIdMatching
        // check below depends on.
        var signed = ReadAll(await encryptor.SignTextMessage(new MemoryStream(Encoding.UTF8.GetBytes(Text)), "utf-8", certificate, signer));

        var decoded = encryptor.DecodeSignedOnlyMessage(signed, signer, Encoding.UTF8);
        Assert.True(decoded.IsSignatureVerified);
        Assert.True(decoded.IsSignatureKeyUserIdMatching);
        Assert.False(decoded.HasAnySignatureErrors());

        // Changing one word of the signed text must break the signature.
        var tampered = encryptor.DecodeSignedOnlyMessage(signed.Replace("Friday", "Monday"), signer, Encoding.UTF8);
        Assert.False(tampered.IsSignatureVerified);
    });

    [Fact]
    public Task AWrongPassphraseIsRejectedAndAskedAgainUntilTheUserCancels() => Run(async (certificate, securityManager) =>
    {
        var encryptor = Typing(securityManager, "wrong", "pass phrase");
        var verdicts = new List<bool>();
        // Cancel on each validation is read as a verdict: true means the passphrase was accepted.
        encryptor.PassphraseValidated += (s, e) => verdicts.Add(!e.Cancel);
        var armored = ReadAll(encryptor.EncryptTextMessage(new MemoryStream(Encoding.UTF8.GetBytes(Text)), "utf-8", certificate));
        Assert.Equal(Text, (await encryptor.DecryptMessage(armored, DateTime.UtcNow, new MailAddress("anna@example.org"))).Message);
        // "wrong" is rejected and "pass phrase" is then accepted, so the callback was asked twice.
        Assert.Equal(new[] { false, true }, verdicts);

        var cancelled = Typing(securityManager, "wrong");
        // After "wrong" the list is used up, the callback cancels, and decryption throws
        // NoPassphraseException.
        await Assert.ThrowsAsync<NoPassphraseException>(() => cancelled.DecryptMessage(armored, DateTime.UtcNow, new MailAddress("anna@example.org")));
    });
}
