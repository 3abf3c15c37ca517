using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
	public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
	{
		/// <summary>
		/// JSON source generation context for the online meeting account configuration types.
		/// </summary>
		[JsonSerializable(typeof(IOnlineMeetingAccountConfiguration))]
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
		}
	}
}
