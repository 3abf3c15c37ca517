using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client
{
	// The messages of Rocket.Chat's realtime API (Meteor DDP over a WebSocket).

	/// <summary>
	/// Any DDP message: its kind ("msg") and id; the raw text is kept beside it.
	/// </summary>
	public class RtmEvent
	{
		[JsonPropertyName("msg")]
		public string? EventType { get; set; }

		[JsonPropertyName("id")]
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string? Id { get; set; }

		[JsonIgnore]
		public string Json { get; set; } = string.Empty;
	}

	public class RtmConnect : RtmEvent
	{
		public RtmConnect()
		{
			EventType = "connect";
		}

		[JsonPropertyName("version")]
		public string Version { get; set; } = "1";

		[JsonPropertyName("support")]
		public string[] Support { get; set; } = ["1"];
	}

	public class RtmPong : RtmEvent
	{
		public RtmPong()
		{
			EventType = "pong";
		}
	}

	/// <summary>
	/// A method call ("method" with its parameters); the answer comes as a result with the same id.
	/// </summary>
	public class RtmMethod : RtmEvent
	{
		public RtmMethod()
		{
			EventType = "method";
		}

		[JsonPropertyName("method")]
		public string Method { get; set; } = "";

		[JsonPropertyName("params")]
		public object[] Params { get; set; } = [];

		public static RtmMethod GetSubscriptions(string id) => new() { Id = id, Method = "subscriptions/get" };
	}

	/// <summary>
	/// The login method with the SHA-256 digest of the password.
	/// </summary>
	public class RtmLogin : RtmEvent
	{
		public RtmLogin(string id, string username, string algorithm, string digest)
		{
			EventType = "method";
			Id = id;
			Params = [new LoginParams { User = new LoginUser { Username = username }, Password = new LoginPassword { Digest = digest, Algorithm = algorithm } }];
		}

		[JsonPropertyName("method")]
		public string Method { get; set; } = "login";

		[JsonPropertyName("params")]
		public LoginParams[] Params { get; set; }

		public class LoginParams
		{
			[JsonPropertyName("user")]
			public LoginUser? User { get; set; }

			[JsonPropertyName("password")]
			public LoginPassword? Password { get; set; }
		}

		public class LoginUser
		{
			[JsonPropertyName("username")]
			public string? Username { get; set; }
		}

		public class LoginPassword
		{
			[JsonPropertyName("digest")]
			public string? Digest { get; set; }

			[JsonPropertyName("algorithm")]
			public string? Algorithm { get; set; }
		}
	}

	/// <summary>
	/// A subscription to a stream ("sub"); the changes come as "changed" messages whose fields carry the
	/// event name (EventName).
	/// </summary>
	public class RtmSubscription : RtmEvent
	{
		public RtmSubscription()
		{
			EventType = "sub";
		}

		[JsonPropertyName("name")]
		public string Name { get; set; } = "";

		[JsonPropertyName("params")]
		public object[] Params { get; set; } = [];

		[JsonIgnore]
		public string EventName { get; set; } = "";

		public static RtmSubscription StreamRoomMessages(string id, string roomId) =>
			new() { Id = id, Name = "stream-room-messages", Params = [roomId, false], EventName = roomId };

		public static RtmSubscription StreamNotifyUser(string id, string userId, string eventName) =>
			new() { Id = id, Name = "stream-notify-user", Params = [$"{userId}/{eventName}", false], EventName = $"{userId}/{eventName}" };

		public static RtmSubscription StreamNotifyRoom(string id, string roomId, string eventName) =>
			new() { Id = id, Name = "stream-notify-room", Params = [$"{roomId}/{eventName}", false], EventName = $"{roomId}/{eventName}" };

		public static RtmSubscription StreamNotifyLogged(string id, string eventName) =>
			new() { Id = id, Name = "stream-notify-logged", Params = [eventName, false], EventName = eventName };
	}

	/// <summary>
	/// A "changed" message of a stream: the collection and the event's name and arguments.
	/// </summary>
	public class RtmCollectionEvent : RtmEvent
	{
		[JsonPropertyName("collection")]
		public string? Collection { get; set; }

		[JsonPropertyName("fields")]
		public CollectionFields? Fields { get; set; }

		public class CollectionFields
		{
			[JsonPropertyName("eventName")]
			public string? EventName { get; set; }

			[JsonPropertyName("args")]
			public JsonElement[] Args { get; set; } = [];
		}
	}

	/// <summary>
	/// The answer to a method call: its result, or its error.
	/// </summary>
	public class RtmResultEvent : RtmEvent
	{
		[JsonPropertyName("result")]
		public JsonElement Result { get; set; }

		[JsonPropertyName("error")]
		public JsonElement? Error { get; set; }
	}
}
