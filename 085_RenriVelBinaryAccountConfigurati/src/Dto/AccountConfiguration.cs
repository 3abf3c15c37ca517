/*
 * Holds the settings shared by every account configuration and builds them either from constructor
 * arguments or from a decoded binary-format class record. The record constructor reads each member
 * by name through the extension helpers and falls back to a default when a member is absent.
 * Derived classes chain to it before they read their own members. The version text is parsed
 * lazily into a cached Version, and the setter clears that cache when the text changes.
 */
using System;
using System.Formats.Nrbf;
using System.Text;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public abstract class AccountConfiguration : IAccountConfiguration
{
	/// <summary>
	/// Excluded from serialization, and both constructors assign a freshly generated Guid, so a
	/// decoded configuration never keeps an identifier from the record.
	/// </summary>
	[NonSerialized]
	internal string id;

	private bool enabled = true;

	private string accountName;

	private string username;

	private string password;

	private bool passwordIsSet;

	private int priority;

	private bool enableLog;

	private bool disabledByRestriction;

	private byte[] avatar;

	private int? avatarType;

	private string version;

	/// <summary>
	/// Parse cache for version; null means it has not been parsed yet or VersionString has
	/// invalidated it.
	/// </summary>
	[NonSerialized]
	private Version _version;

	public virtual string AccountName => accountName;

	public virtual string Username => username;

	public virtual string Password => password;

	public virtual bool PasswordIsSet => passwordIsSet;

	public virtual bool Enabled => enabled;

	public virtual bool DisabledByRestriction => disabledByRestriction;

	public virtual int Priority => priority;

	public virtual bool EnableLog => enableLog;

	public string ConfigurationUID
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public DateTime CreationTime { get; set; }

	public string VersionString
	{
		get
		{
			return version;
		}
		set
		{
			// Only a changed value drops the cache, so assigning the same string keeps the already
			// parsed Version.
			if (!(value == version))
			{
				_version = null;
				version = value;
			}
		}
	}

	public Version Version
	{
		get
		{
			if (_version != null)
			{
				return _version;
			}

			if (string.IsNullOrWhiteSpace(version))
			{
				return _version = new Version(0, 0, 0, 0);
			}

			if (Version.TryParse(version, out var parsedVersion))
			{
				return _version = parsedVersion;
			}

			return _version = new Version(0, 0, 0, 0);
		}
	}

	public int? AvatarType
	{
		get
		{
			return avatarType;
		}
		set
		{
			avatarType = value;
		}
	}

	public byte[] Avatar
	{
		get
		{
			return avatar;
		}
		set
		{
			avatar = value;
		}
	}

	protected AccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority)
	{
		this.accountName = accountName;
		this.username = username;
		this.password = password;
		this.passwordIsSet = passwordIsSet;
		this.enabled = enabled;
		this.priority = priority;
		id = Guid.NewGuid().ToString();
		CreationTime = DateTime.UtcNow;
		version = "11.0.1267.0";
	}

	protected AccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context)
	{
		accountName = (record.HasMember("accountName") ? record.GetString("accountName") : null);
		// A missing or null username becomes an empty string, while a missing accountName stays
		// null.
		username = (record.HasMember("username") ? record.GetString("username") : null) ?? string.Empty;
		password = record.GetSecret("password", context);
		// PasswordIsSet is derived from the decrypted value rather than read from the record, so a
		// blank stored secret reads as not set.
		passwordIsSet = !string.IsNullOrEmpty(password);
		enabled = record.GetBoolValue("enabled", defaultValue: true);
		priority = (record.HasMember("priority") ? record.GetInt32("priority") : 0);
		enableLog = record.HasMember("enableLog") && record.GetBoolean("enableLog");
		disabledByRestriction = record.HasMember("disabledByRestriction") && record.GetBoolean("disabledByRestriction");
		avatar = record.GetByteArray("avatar");
		avatarType = record.GetNullableInt32("avatarType");
		id = Guid.NewGuid().ToString();
        // The creation time is read only under this exact member name; if the member is absent,
        // the creation time becomes the moment of decoding.
        CreationTime = record.HasMember("AccountConfiguration+<CreationTime>k__BackingField")
            ? record.GetDateTime("AccountConfiguration+<CreationTime>k__BackingField")
            : DateTime.UtcNow;
        VersionString = (record.HasMember("version") ? record.GetString("version") : null);
    }
}
