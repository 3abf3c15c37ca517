using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CalDav;

/// <summary>
/// HTTP methods the server allows on a resource.
/// </summary>
[Flags]
[JsonConverter( typeof( JsonStringEnumConverter<AllowOptions> ) )]
public enum AllowOptions
{
	/// <summary>
	/// Each method is a separate bit so several can be combined; Options = 1 keeps zero free for no
	/// methods at all.
	/// </summary>
	Options = 1,
	Get = 2,
	Head = 4,
	Post = 8,
	Put = 16,
	Delete = 32,
	Trace = 64,
	Copy = 128,
	Move = 256,
	PropFind = 512,
	PropPatch = 1024,
	Lock = 2048,
	Unlock = 4096,
	Report = 8192,
	Acl = 16384,
	MkCol = 32768,
	MkCalendar = 65536,
	Search = 131072,
}
