namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

using System;
using RenriVel.Authentication;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Utils.Text;
using RenriVel.Storage.Schedule;
using RenriVel.VObject;

using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Schedule;
using RenriVel.Settings.Client;
using System.Text.Json;
using System.Net.Http.Json;

using RenriVel.Storage;
using RenriVel.Protocols;
using RenriVel.Protocols.ApiAuthentication;
using RenriVel.Sync;

using RenriVel.Microsoft.Rest;
using RenriVel.Authentication.Common;
using RenriVel.Microsoft.Graph;


public partial class OnlineMeetingManager: IOnlineMeetingManager, IDisposable
{
    [JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    };
}
