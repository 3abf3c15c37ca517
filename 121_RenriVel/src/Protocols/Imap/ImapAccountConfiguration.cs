/*
 * Holds the IMAP-specific account settings on top of the general mail configuration: capability
 * lists, fetch type, attachment limits and flags. UseThreadId falls back to a value derived from
 * the server's capabilities when it was never set explicitly.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using RenriVel.Accounts.Mail;
using RenriVel.Settings.Client;
using RenriVel.Imap.Base;
using System.Security.AccessControl;
using RenriVel.Protocols.Exchange;
using RenriVel.Utils;

namespace RenriVel.Protocols.Imap;

[Serializable]
public partial class
	ImapAccountConfiguration : MailAccountConfiguration
{
	/// <summary>
	/// Stored as an enum array but converted to and from a string array through
	/// ImapCapabilityTypeConverter.
	/// </summary>
	[TypeConverter(typeof(ConverterAdapter<ImapCapabilityType[], ImapCapabilityTypeConverter, string[]>))]
	[DataMember(EmitDefaultValue = false)]
	public ImapCapabilityType[] UnsupportedImapCapability;

	[TypeConverter(typeof(ConverterAdapter<ImapCapabilityType[], ImapCapabilityTypeConverter, string[]>))]
	[DataMember(EmitDefaultValue = false)]
	public ImapCapabilityType[] RequiredImapCapability;

	/// <summary>
	/// Defaults to RFC822; a null value is omitted when serialized.
	/// </summary>
	[TypeConverter(typeof(ConverterAdapter<ImapCapabilityType, ImapCapabilityTypeConverter, string>))]
	[DataMember(EmitDefaultValue = false)]
	public ImapCapabilityType? ImapFetchType { get; set; } = ImapCapabilityType.RFC822;

	private int? _maximumAttachments;

	[DataMember(EmitDefaultValue = false)]
	public int? MaximumAttachments
	{
		get
		{
			return this._maximumAttachments;
		}
		set
		{
			// A null value passes this check because a lifted comparison with null is false. For
			// example, null and 0 are stored, while -1 throws.
			if (value < 0) {
				throw new ArgumentOutOfRangeException("MaximumAttachments", value, "Value must be greater than or equal to 0.");
			}

			this._maximumAttachments = value;
		}
	}

	[DataMember(EmitDefaultValue = false)]
	public bool ReadOnly { get; set; }

	[DataMember(EmitDefaultValue = false)]
	public bool EnablePushNotificationsRemoteLogs { get; set; } = false;

	[DataMember(EmitDefaultValue = false)]
	public bool SyncMessagesRaw { get; set; } = false;

	bool? useThreadId;
	[DataMember(EmitDefaultValue = false)]
	public bool UseThreadId {
		get {
			// When nothing was assigned, the value depends on the Capability member: true only
			// when it contains X_GM_EXT_1. An explicit assignment, including false, overrides this
			// check.
			if (this.useThreadId == null) {
				if (this.Capability.Contains(ImapCapabilityType.X_GM_EXT_1))
					return true;

				return false;
			}

			return this.useThreadId.Value;
		}
		set => this.useThreadId = value;
	}
}
