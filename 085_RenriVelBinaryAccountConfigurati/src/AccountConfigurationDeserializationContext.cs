/*
 * Holds the shared state that decoding account records needs: a lazily loaded table of signing and
 * encryption presets keyed by Guid, the master password manager, and a flag saying whether stored
 * secrets are encrypted. The presets are read from the security profiles only on first access and
 * then cached.
 */
using RenriVel.BinaryAccountConfiguration.Dto;
using RenriVel.Security;
using System;
using System.Collections.Generic;

namespace RenriVel.BinaryAccountConfiguration
{
    public class AccountConfigurationDeserializationContext
    {
        private readonly SecurityProfiles securityProfiles;
        private IDictionary<Guid, Dto.SigningEncryptionPreset> signingEncryptionPresets;

        public IDictionary<Guid, Dto.SigningEncryptionPreset> SigningEncryptionPresets
        {
            // The ??= assignment means ReadPresets runs once; if it returned null, it would run
            // again on the next access.
            get => signingEncryptionPresets ??= securityProfiles.ReadPresets();
        }

        public IMasterPasswordManager MasterPasswordManager { get; init; }

        public bool IsPasswordEncryptionUsed { get; init; }

        public AccountConfigurationDeserializationContext(SecurityProfiles securityProfiles, IMasterPasswordManager masterPasswordManager, bool isPasswordEncryptionUsed)
        {
            this.securityProfiles = securityProfiles;
            MasterPasswordManager = masterPasswordManager;
            IsPasswordEncryptionUsed = isPasswordEncryptionUsed;
        }

        public string DecryptSecret(string secret)
        {
            // The deserializer sets this flag only when the store version is above zero. Plain
            // stores get the secret back unchanged.
            if (!IsPasswordEncryptionUsed)
            {
                return secret;
            }

            try
            {
                return MasterPasswordManager.Decrypt(secret);
            }
            catch
            {
                return null;
            }
        }
    }
}
