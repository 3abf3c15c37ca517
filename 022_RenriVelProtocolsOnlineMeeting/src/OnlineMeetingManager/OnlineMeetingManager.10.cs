#nullable enable

using RenriVel.Accounts;
using RenriVel.Protocols.Base;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage;
using OnlineMeetingProtocol = RenriVel.Protocols.OnlineMeeting.OnlineMeetingProtocol;
using OnlineMeetingProtocolException = RenriVel.Protocols.OnlineMeeting.OnlineMeetingProtocolException;
using OnlineMeetingProtocolNotSupportedException = RenriVel.Protocols.OnlineMeeting.OnlineMeetingProtocolNotSupportedException;
using OnlineMeetingProviderConfigurationBase = RenriVel.Protocols.OnlineMeeting.OnlineMeetingProviderConfigurationBase;
using OnlineMeetingProviderConfigurationException = RenriVel.Protocols.OnlineMeeting.OnlineMeetingProviderConfigurationException;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

using ProtocolBase = RenriVel.Protocols.Base.OnlineMeetingProtocolBase;
using RenriVel.Utils.Text;
using Polyfill;
using System.Security;
using RenriVel.Utils;


namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
    public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
    {
        /// <summary>
        /// JSON source generation context for account configurations.
        /// Prevents reflection-based serialization issues during trimming.
        /// </summary>
        [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
