/*
 * Declares, within the desktop account manager, a compile-time JSON serializer context for
 * persisted account data. It covers the IAccountConfiguration interface, one configuration type
 * per supported protocol, and three distinct UnsupportedFields types. Those three share a simple
 * name, so each gets a TypeInfoPropertyName to keep its generated metadata property unique. The
 * context also implements IAccountJsonSerializerContext and declares bodiless UnsafeAccessor
 * stubs. The runtime binds each stub by its Name and signature to an existing static reader
 * method, so converters can call readers they could not otherwise reach.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.CloudStorage;
using RenriVel.Contact;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.DravaNor;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Schedule;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Widget;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    #region JSON DESERIALIZATION

	/// <summary>
	/// Provides support for JSON serialization of account objects.
	/// </summary>
	[JsonSerializable(typeof(IAccountConfiguration))]
	[JsonSerializable(typeof(DravaNorAccountConfiguration))]
	[JsonSerializable(typeof(Mail.MailAccountConfiguration))]
	[JsonSerializable(typeof(DataFileAccountConfiguration))]
	[JsonSerializable(typeof(AirSyncAccountConfiguration))]
	[JsonSerializable(typeof(CalDavAccountConfiguration))]
	[JsonSerializable(typeof(ExchangeAccountConfiguration))]
	[JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
	[JsonSerializable(typeof(GdataContactsAccountConfiguration))]
	[JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpChatAccountConfiguration))]
	[JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
	[JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
	[JsonSerializable(typeof(ImapAccountConfiguration))]
	[JsonSerializable(typeof(JabberAccountConfiguration))]
	[JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
	[JsonSerializable(typeof(MSGraphAccountConfiguration))]
	[JsonSerializable(typeof(OabAccountConfiguration))]
	[JsonSerializable(typeof(Pop3AccountConfiguration))]
	[JsonSerializable(typeof(RocketChatAccountConfiguration))]
	[JsonSerializable(typeof(SlackAccountConfiguration))]
	[JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
	[JsonSerializable(typeof(SmtpAccountConfiguration))]
	[JsonSerializable(typeof(TeamsAccountConfiguration))]
	[JsonSerializable(typeof(WebCalAccountConfiguration))]
	[JsonSerializable(typeof(Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
	[JsonSerializable(typeof(MatrixAccountConfiguration))]
	[JsonSerializable(typeof(UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
	[JsonSerializable(typeof(Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
	[JsonSerializable(typeof(Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		/// <summary>
		/// Translates serialized signing/encryption presets.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ReadSigningEncryptionPreset")]
		static extern SigningEncryptionPreset ReadSigningEncryptionPreset(scoped ref Utf8JsonReader reader);

		/// <summary>
		/// Translates serialized signature presets.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ReadSignaturePreset")]
		static extern Mail.SignaturePreset ReadSignaturePreset(scoped ref Utf8JsonReader reader);
		
		/// <summary>
		/// Translates serialized template presets.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ReadTemplatePreset")]
		static extern Mail.TemplatePreset ReadTemplatePreset(scoped ref Utf8JsonReader reader);
		// Has no body of its own: the runtime binds it to a static method named ReadMailAddress
		// that has this signature. If no such method is found, calling it throws
		// MissingMethodException. The reader is passed by ref, so whatever the target consumes
		// advances the caller's position in the JSON.
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ReadMailAddress")]
		static extern RenriVel.Mail.MailAddress ReadMailAddress(scoped ref Utf8JsonReader reader);
		// Generic form of the same binding. Its type parameter and the ReadItem<T> delegate
		// parameter must match the target's generic signature, or the call fails at runtime. The
		// options argument is nullable, so callers may pass null.
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name="ReadDictionaryString")]
		static extern Dictionary<string, T> ReadDictionaryString<T>(scoped ref Utf8JsonReader reader, ReadItem<T> read, JsonSerializerOptions? options);
		// Bound by name to a static ReadArchiveFetchResult method. Like the other stubs, it reads
		// from the shared ref reader, so the caller's reader ends wherever the target stops
		// consuming.
		[UnsafeAccessor(UnsafeAccessorKind.StaticMethod, Name = "ReadArchiveFetchResult")]
		static extern ArchiveFetchResult ReadArchiveFetchResult(scoped ref Utf8JsonReader reader);
	}

    #endregion

}
