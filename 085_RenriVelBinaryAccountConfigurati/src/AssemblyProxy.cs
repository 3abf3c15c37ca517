/*
 * Maps the assembly and type names that a serialization formatter reports to the local classes
 * used to rebuild stored account configurations. BindToType passes each pair to
 * GetFrozenContractTypeFor. That method reduces the assembly to its simple name and tries four
 * steps in order: the fixed class table, the forwarded-name set, a resolver-driven Type.GetType
 * pass and a plain Type.GetType. The resolver pass gets ShellAssembly objects instead of loaded
 * assemblies, so ResolveType can send each parsed name back through the same lookup with isFinal
 * set. A name that no step resolves ends in an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace RenriVel.BinaryAccountConfiguration
{
	public class Binder : SerializationBinder
	{
		/// <summary>
		/// Keyed by stored type name and simple assembly name, so version, culture and key token
		/// never affect a match. A hit here wins over every later step. That is why the CalDav and
		/// ImapServerType enums listed under "RenriVel.Protocols" bind to local Protocols types,
		/// while the same names under their own assemblies go through forwardedTypes.
		/// </summary>
		private readonly IDictionary<(string, string), Type> simpleTypes = new Dictionary<(string, string), Type>
		{
			// Several stored names can share one target class. Both string comparer entries go to
			// MonoStringComparer, and the misplaced-assembly entries repeat protocol classes under
			// the "RenriVel.Protocols" assembly name.
			[("RenriVel.Licensing.LicensingAccountConfiguration", "RenriVel")] = typeof(BinaryAccountConfiguration.Dto.LicensingAccountConfiguration),
			[("RenriVel.Protocols.Exchange.ExchangeAccountConfiguration", "RenriVel.Protocols.Exchange")] = typeof(BinaryAccountConfiguration.Dto.ExchangeAccountConfiguration),
			[("RenriVel.Licensing.OXLicensingAccountConfiguration", "RenriVel")] = typeof(BinaryAccountConfiguration.Dto.OXLicensingAccountConfiguration),
			[("RenriVel.Accounts.NotificationSetting", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.NotificationSetting),
			[("RenriVel.Accounts.NotificationSettingCollection", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.NotificationSettingCollection),
			[("RenriVel.Accounts.CredentialsModelTypes", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.CredentialsModelTypes),
			[("RenriVel.Accounts.Db.AccountConfigurationCollection+InternalStringComparer", "RenriVel.Accounts")] = typeof(Dto.MonoStringComparer),
			[("System.Collections.Generic.InternalStringComparer", "mscorlib")] = typeof(Dto.MonoStringComparer),
			[("RenriVel.Accounts.Mail.MailAccountConfiguration", "RenriVel")] = typeof(BinaryAccountConfiguration.Dto.MailAccountConfiguration),
			[("RenriVel.Protocols.AirSync.AirSyncAccountConfiguration", "RenriVel.Protocols.AirSync")] = typeof(BinaryAccountConfiguration.Dto.AirSyncAccountConfiguration),
			[("RenriVel.Protocols.CalDav.CalDavAccountConfiguration", "RenriVel.Protocols.CalDav")] = typeof(BinaryAccountConfiguration.Dto.CalDavAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration", "RenriVel.Protocols.Gdata")] = typeof(BinaryAccountConfiguration.Dto.GdataCalendarAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration", "RenriVel.Protocols.Gdata")] = typeof(BinaryAccountConfiguration.Dto.GdataContactsAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration", "RenriVel.Protocols.Gdata")] = typeof(BinaryAccountConfiguration.Dto.GdataSettingsAccountConfiguration),
			[("RenriVel.Protocols.Imap.ImapAccountConfiguration", "RenriVel.Protocols.Imap")] = typeof(BinaryAccountConfiguration.Dto.ImapAccountConfiguration),
			[("RenriVel.Protocols.Jabber.JabberAccountConfiguration", "RenriVel.Protocols.Jabber")] = typeof(BinaryAccountConfiguration.Dto.JabberAccountConfiguration),
			[("RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration", "RenriVel.Protocols.OfflineAddressBook")] = typeof(BinaryAccountConfiguration.Dto.OabAccountConfiguration),
			[("RenriVel.Protocols.Pop3.Pop3AccountConfiguration", "RenriVel.Protocols.Pop3")] = typeof(BinaryAccountConfiguration.Dto.Pop3AccountConfiguration),
			[("RenriVel.Protocols.Smtp.SmtpAccountConfiguration", "RenriVel.Protocols.Smtp")] = typeof(BinaryAccountConfiguration.Dto.SmtpAccountConfiguration),
			[("RenriVel.Protocols.WebCal.WebCalAccountConfiguration", "RenriVel.Protocols.WebCal")] = typeof(BinaryAccountConfiguration.Dto.WebCalAccountConfiguration),
			[("RenriVel.Security.SigningEncryptionPreset", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.SigningEncryptionPreset),
			[("RenriVel.Accounts.Mail.SignaturePreset", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.SignaturePreset),
			[("RenriVel.Accounts.Mail.TemplatePreset", "RenriVel.Accounts")] = typeof(BinaryAccountConfiguration.Dto.TemplatePreset),
			[("RenriVel.Protocols.Imap.ImapAccountConfiguration+GmailSpecialTagsConfiguration", "RenriVel.Protocols.Imap")] = typeof(BinaryAccountConfiguration.Dto.GmailSpecialTagsConfiguration),
			[("RenriVel.Protocols.Imap.ImapAccountConfiguration+SilentErrorReportingConfiguration", "RenriVel.Protocols.Imap")] = typeof(BinaryAccountConfiguration.Dto.SilentErrorReportingConfiguration),
			[("RenriVel.Accounts.MailAccountConfiguration", "RenriVel")] = typeof(BinaryAccountConfiguration.Dto.MailAccountConfiguration),
#region Misplaced assembly
			[("RenriVel.Protocols.AirSync.AirSyncAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.AirSyncAccountConfiguration),
			[("RenriVel.Protocols.CalDav.CalDavAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.CalDavAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.GdataCalendarAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.GdataContactsAccountConfiguration),
			[("RenriVel.Protocols.Gdata.GdataSettingsAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.GdataSettingsAccountConfiguration),
			[("RenriVel.Protocols.Imap.ImapAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.ImapAccountConfiguration),
			[("RenriVel.Protocols.Jabber.JabberAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.JabberAccountConfiguration),
			[("RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.OabAccountConfiguration),
			[("RenriVel.Protocols.Pop3.Pop3AccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.Pop3AccountConfiguration),
			[("RenriVel.Protocols.Smtp.SmtpAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.SmtpAccountConfiguration),
			[("RenriVel.Protocols.WebCal.WebCalAccountConfiguration", "RenriVel.Protocols")] = typeof(BinaryAccountConfiguration.Dto.WebCalAccountConfiguration),
#endregion
			[("RenriVel.Protocols.CalDav.AllowOptions", "RenriVel.Protocols")] = typeof(Protocols.CalDav.AllowOptions),
			[("RenriVel.Protocols.CalDav.DavOptions", "RenriVel.Protocols")] = typeof(Protocols.CalDav.DavOptions),
			[("RenriVel.Protocols.CalDav.DefaultFolderPriority", "RenriVel.Protocols")] = typeof(Protocols.CalDav.DefaultFolderPriority),
			[("RenriVel.Protocols.CalDav.HackOptions", "RenriVel.Protocols")] = typeof(Protocols.CalDav.HackOptions),
			[("RenriVel.Protocols.Imap.ImapServerType", "RenriVel.Protocols")] = typeof(Protocols.Imap.ImapServerType),
		};
		/// <summary>
		/// These names are loaded by type name plus simple assembly name, with the stored version
		/// and key token dropped. Any loadable assembly with that name supplies the class, and a
		/// miss gives null.
		/// </summary>
		private readonly ISet<(string, string)> forwardedTypes = new HashSet<(string, string)>
		{
			("RenriVel.Accounts.ArchivingScope", "RenriVel.Accounts"),
			("RenriVel.Accounts.TlsType", "RenriVel.Accounts"),
			("RenriVel.AuthenticationSource", "RenriVel.Accounts"),
			("RenriVel.IM.OnlineStatus", "RenriVel.IM"),
			("RenriVel.Protocols.CalDav.DavOptions", "RenriVel.Protocols.CalDav"),
			("RenriVel.Protocols.CalDav.AllowOptions", "RenriVel.Protocols.CalDav"),
			("RenriVel.Protocols.CalDav.HackOptions", "RenriVel.Protocols.CalDav"),
			("RenriVel.Protocols.CalDav.DefaultFolderPriority", "RenriVel.Protocols.CalDav"),
			("RenriVel.Protocols.Imap.ImapServerType", "RenriVel.Protocols.Imap"),
			("RenriVel.Mail.MailAddress", "RenriVel.Mail"),
		};

		/// <summary>
		/// The formatter passes the assembly first, so the arguments are swapped into
		/// GetFrozenContractTypeFor's order. Throwing rather than returning null keeps an unknown
		/// name from falling back to the formatter's own type loading.
		/// </summary>
		public override Type BindToType(string assemblyInfoText, string typeInfoText)
		{
			var result = GetFrozenContractTypeFor(typeInfoText, assemblyInfoText);

			if (result == null)
			{
				throw new InvalidOperationException($"Unknown source type: ({assemblyInfoText}, {typeInfoText}).");
			}

			return result;
		}

		/// <summary>
		/// isFinal is true only when called from ResolveType. It skips the resolver pass, so a name
		/// already being resolved inside Type.GetType cannot start another nested pass.
		/// </summary>
		private Type? GetFrozenContractTypeFor(string typeInfoText, string assemblyInfoText, bool isFinal = false)
		{
			// Only the simple Name forms the key. For example, type
			// "RenriVel.Protocols.Imap.ImapAccountConfiguration" with assembly
			// "RenriVel.Protocols, Version=..., PublicKeyToken=..." matches a misplaced-assembly
			// entry and binds to Dto.ImapAccountConfiguration.
			var assemblyInfo = new AssemblyName(assemblyInfoText);

			var name = assemblyInfo.Name;

			var key = (typeInfoText, name)!;

			if (simpleTypes.TryGetValue(key, out var type))
			{
				return type;
			}

			if (forwardedTypes.Contains(key))
			{
				return Type.GetType($"{typeInfoText}, {name}");
			}

			if (!isFinal)
			{
				// Type.GetType parses the whole name, including generic arguments such as
				// List`1[[Name, Assembly]]. It calls ResolveAssembly and ResolveType for each type
				// name it finds, so nested argument types also get the table and forwarding
				// lookups.
				var typeAssemblyFinal = Type.GetType($"{typeInfoText}, {assemblyInfoText}", ResolveAssembly, ResolveType);

				if (typeAssemblyFinal != null)
				{
					return typeAssemblyFinal;
				}
			}

			// Final attempt with the stored text as written and the runtime's normal loading; a
			// miss gives null rather than an error.
			var typeAssembly = Type.GetType($"{typeInfoText}, {assemblyInfoText}");

			if (typeAssembly != null)
			{
				return typeAssembly;
			}

			return null;
		}

		/// <summary>
		/// Nothing is loaded here. The wrapper keeps the stored version and key token so that
		/// ResolveType can rebuild the full assembly text from it.
		/// </summary>
		private Assembly ResolveAssembly(AssemblyName assemblyInfo)
		{
			return new ShellAssembly(assemblyInfo);
		}

		public Type ResolveType(Assembly assembly, string typeInfoText, bool ignoreCase)
		{
			var assemblyInfoText = assembly?.FullName;

			// A generic argument written without an assembly arrives with a null assembly. That
			// name is loaded directly and never checked against the tables.
			if (string.IsNullOrEmpty(assemblyInfoText))
			{
				return Type.GetType(typeInfoText);
			}

			// With isFinal set, this call can still reach the plain Type.GetType step but not
			// another resolver pass.
			return GetFrozenContractTypeFor(typeInfoText, assemblyInfoText, isFinal: true);
		}
	}

	/// <summary>
	/// Only GetName and FullName are overridden. The class carries a parsed name from
	/// ResolveAssembly to ResolveType.
	/// </summary>
	public class ShellAssembly : Assembly
	{
		private readonly AssemblyName assemblyInfo;

		public ShellAssembly(AssemblyName assemblyInfo)
		{
			this.assemblyInfo = assemblyInfo;
		}

		public override AssemblyName GetName()
		{
			return this.assemblyInfo;
		}

		/// <summary>
		/// The display name is rebuilt from the stored AssemblyName, and GetFrozenContractTypeFor
		/// parses it again.
		/// </summary>
		public override string? FullName => GetName().FullName;
	}
}
