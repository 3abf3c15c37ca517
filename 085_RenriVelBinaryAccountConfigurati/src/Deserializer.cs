/*
 * Turns raw binary key-value entries into account configurations keyed by Guid. Each byte array is
 * decoded as an NRBF record and converted using a shared context, which also decides whether
 * secrets count as encrypted. Records that decode to null or are deprecated are dropped. An
 * orphaned CalDAV configuration gets a newly created mail configuration as its parent, and that
 * parent is also added to the result. The CalDavAdopted event reports each such pairing.
 */
using RenriVel.BinaryAccountConfiguration.Dto;
using RenriVel.Mail;
using RenriVel.Security;
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.IO;

namespace RenriVel.BinaryAccountConfiguration
{
    public class Deserializer
    {
        private readonly KeyValuePair<Guid, byte[]>[] kvStore;

        private readonly AccountConfigurationDeserializationContext context;

        public Deserializer(KeyValuePair<Guid, byte[]>[] kvStore, int storeVersion, SecurityProfiles securityProfiles, IMasterPasswordManager masterPasswordManager)
        {
            this.kvStore = kvStore;
            // A store version of 0 means secrets are stored plainly; any positive version makes
            // the context decrypt them through the master password manager.
            context = new AccountConfigurationDeserializationContext(securityProfiles, masterPasswordManager, storeVersion > 0);
        }

        public IDictionary<Guid, IAccountConfiguration> ReadAccountConfigurations()
        {
            Dictionary<Guid, IAccountConfiguration> accountConfigurations = new Dictionary<Guid, IAccountConfiguration>();

            foreach (var (guid, byteArray) in kvStore)
            {
                using MemoryStream stream = new MemoryStream(byteArray);
                // Nothing here catches decoding errors, so a malformed entry throws out of the
                // whole method.
                SerializationRecord record = NrbfDecoder.Decode(stream);
                IAccountConfiguration accountConfiguration = record.DecodeAccountConfiguration(context);

                if (accountConfiguration is null)
                {
                    continue;
                }

                // The store key, not the payload, becomes the UID. It is set before adoption,
                // which parses it back into a Guid for the event.
                accountConfiguration.ConfigurationUID = guid.ToString();

                if (accountConfiguration.IsDeprecated())
                {
                    continue;
                }

                if (accountConfiguration.IsOrphan() && accountConfiguration.IsCalDav(out CalDavAccountConfiguration caldav))
                {
                    // The new parent is added under its own UID before the CalDAV entry.
                    // Dictionary.Add throws if that key is already present.
                    MailAccountConfiguration mailavatar = AdoptOrphanedCalDav(caldav);
                    Guid mailId = Guid.Parse(mailavatar.ConfigurationUID);
                    accountConfigurations.Add(mailId, mailavatar);
                    // Subscribers hear about the adoption before the CalDAV entry itself is added.
                    OnCalDavAdopted(mailId, Guid.Parse(accountConfiguration.ConfigurationUID));
                }

                // Adopted CalDAV entries are still kept, now bound to their new parent.
                accountConfigurations.Add(guid, accountConfiguration);
            }

            return accountConfigurations;
        }

        public event EventHandler<CalDavAdoptionEventArgs> CalDavAdopted;

        /// <summary>
        /// Builds a mail parent from the CalDAV credentials and binds the CalDAV to it. A username
        /// that is not a valid address falls back to MailAddress.Invalid, and a null display name
        /// becomes empty.
        /// </summary>
        private static MailAccountConfiguration AdoptOrphanedCalDav(CalDavAccountConfiguration conf)
        {
            if (!RenriVel.Mail.MailAddress.TryCreate(conf.Username, out RenriVel.Mail.MailAddress addr))
            {
                addr = RenriVel.Mail.MailAddress.Invalid;
            }

            MailAccountConfiguration configuration = new MailAccountConfiguration(
                conf.AccountName,
                conf.DisplayName ?? string.Empty,
                addr.Address,
                AuthenticationSource.Stored,
                conf.Username,
                conf.Password,
                conf.PasswordIsSet,
                conf.Enabled,
                true,
                conf.Priority
                );

            // After this assignment the binding UID is no longer null, so IsOrphan on this CalDAV
            // now returns false.
            conf.BindingConfigurationUID = configuration.ConfigurationUID;
            return configuration;
        }

        private void OnCalDavAdopted(Guid newParentId, Guid adoptedCalDavChildId)
        {
            CalDavAdopted?.Invoke(
                this,
                new CalDavAdoptionEventArgs
                {
                    NewParentId = newParentId,
                    CalDavId = adoptedCalDavChildId,
                });
        }
    }
}
