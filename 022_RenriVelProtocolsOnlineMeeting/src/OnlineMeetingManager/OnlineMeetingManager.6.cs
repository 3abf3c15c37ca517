using System;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Settings.Client;
using RenriVel.Storage;
using RenriVel.Storage.Local;
using RenriVel.Storage.ValueLists;
using RenriVel.Utils.Core;
using RenriVel.Utils.Data.Dumping;
using RenriVel.Utils.Security;
using RenriVel.Utils.Win32;
using RenriVel.VObject;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
{
	[JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
	}
}
