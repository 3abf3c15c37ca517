namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Server-side secret storage key.
/// https://spec.matrix.org/v1.18/client-server-api/#key-storage
/// </summary>
internal class RecoveryKey
{
   public byte[] Data { get; }

   RecoveryKey(byte[] data)
   {
      Data = data;
   }

   public static RecoveryKey FromPassphrase(string passPhrase)
   {
      if (passPhrase.IsNullOrEmpty())
      {
         throw new ArgumentException("Missing passphrase");
      }

      // Binary encoding of the recovery key.
      var decoded = Base58.Decode(passPhrase);

      int OLM_RECOVERY_KEY_PREFIX_EXPECTED_LENGTH = 2;
      int OLM_RECOVERY_KEY_PREFIX_FIRST_BYTE = 0x8B;
      int OLM_RECOVERY_KEY_PREFIX_SECOND_BYTE = 0x01;
      int OLM_RECOVERY_KEY_EXPECTED_LENGTH = 32;
      int OLM_RECOVERY_KEY_EXPECTED_PARITY_BYTE_POSITION =
         OLM_RECOVERY_KEY_PREFIX_EXPECTED_LENGTH + OLM_RECOVERY_KEY_EXPECTED_LENGTH;
      var OLM_RECOVERY_KEY_EXPECTED_LENGTH_WITH_PREFIX = OLM_RECOVERY_KEY_EXPECTED_PARITY_BYTE_POSITION + 1;

      if (decoded.Length != OLM_RECOVERY_KEY_EXPECTED_LENGTH_WITH_PREFIX)
      {
         throw new ArgumentException(
            $"Recovery key must be {OLM_RECOVERY_KEY_EXPECTED_LENGTH_WITH_PREFIX} bytes long",
            nameof(passPhrase));
      }

      if (decoded[0] != OLM_RECOVERY_KEY_PREFIX_FIRST_BYTE || decoded[1] != OLM_RECOVERY_KEY_PREFIX_SECOND_BYTE)
      {
         throw new ArgumentException("Recovery key must start with 0x8B and 0x01", nameof(passPhrase));
      }

      var expectedParity = decoded.Take(..^1).Aggregate((a, b) => (byte)(a ^ b));
      if (decoded[OLM_RECOVERY_KEY_EXPECTED_PARITY_BYTE_POSITION] != expectedParity)
      {
         throw new ArgumentException("Recovery key parity byte does not match the calculated parity",
            nameof(passPhrase));
      }

      var privateKey = decoded.Take(OLM_RECOVERY_KEY_PREFIX_EXPECTED_LENGTH..OLM_RECOVERY_KEY_EXPECTED_PARITY_BYTE_POSITION).ToArray();

      return new RecoveryKey(privateKey);
   }
}
