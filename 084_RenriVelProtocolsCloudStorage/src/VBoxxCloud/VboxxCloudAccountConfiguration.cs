/*
 * Configuration for vBoxxCloud that reuses the LeitzCloud configuration and fixes its account name
 * and server host. CreateAccount turns the configuration into a VboxxCloudCloudStorageProvider.
 */
using RenriVel.Storage.Data;
using System;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Streams;
using static System.Net.Mime.MediaTypeNames;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.DocFly;
using System.Runtime.CompilerServices;

namespace RenriVel.Protocols.CloudStorage.VBoxxCloud
{
    /// <summary>
    /// Defines the <see cref="VboxxCloudAccountConfiguration" />.
    /// </summary>
    public class VboxxCloudAccountConfiguration : LeitzCloud.LeitzCloudAccountConfiguration
    {
        /// <summary>
        /// Only the interaction controller and this configuration reach the provider. The data
        /// stores and binding account go unused.
        /// </summary>
        public override RenriVel.Accounts.IAccount CreateAccount(DataStore localDataStore,
                                             DataStore roamingDataStore, RenriVel.Accounts.IBindingAccount bindingAccount,
                                             RenriVel.Accounts.IInteractionController interactionController)
        {
            return new VboxxCloudCloudStorageProvider(interactionController, this);
        }

        [JsonIgnore]
        public override string AccountName { get => "vBoxxCloud"; set => throw new NotImplementedException(); }

        [JsonIgnore]
        public override string ServerHost { get => "https://web.vboxx.nl/"; set { } }
    }
}
