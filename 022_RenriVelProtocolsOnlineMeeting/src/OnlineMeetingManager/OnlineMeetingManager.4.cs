using RenriVel.Protocols.OnlineMeeting.KMeet;
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
{
	[JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
	[JsonSerializable(typeof(KMeetAccountConfiguration))]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{

	}
}
