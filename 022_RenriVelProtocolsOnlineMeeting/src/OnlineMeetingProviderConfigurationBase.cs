/*
 * Shared base for online meeting provider settings that gives the generic account contract fixed
 * values: always enabled, never restricted, priority zero, OnlineMeeting type and protocol, and no
 * account group. Only Credentials and LastUsedMeetingProperties hold state, and their setters
 * raise PropertyChanged only when the value changes. Equality and hashing rest on AccountName and
 * Credentials, so two configurations for the same provider with the same credentials count as
 * equal.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Sync;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting;

public abstract partial class OnlineMeetingProviderConfigurationBase : IOnlineMeetingAccountConfiguration
{
	#region IAccountConfiguration

	public CredentialsConfiguration Credentials
	{
		get
		{
			return credentials;
		}
		set
		{
			// Equal assignments return early, so listeners only hear about real changes.
			if (credentials == value)
				return;

			credentials = value;
			OnPropertyChanged(nameof(Credentials));
		}
	}

	#endregion

	#region IAccountConfigurationProperties

	/// <summary>
	/// Virtual, and by default the same as the account name.
	/// </summary>
	[JsonIgnore]
	public virtual string ProviderName
	{
		get
		{
			return AccountName;
		}
	}

	[JsonIgnore]
	public bool Enabled
	{
		get
		{
			return true;
		}
		set
		{
		}
	}

	[JsonIgnore]
	public bool DisabledByRestriction
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	[JsonIgnore]
	public int Priority
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	#endregion

	#region IAccount

	[JsonIgnore]
	public AccountType AccountType
	{
		get
		{
			return AccountType.OnlineMeeting;
		}
	}

	[JsonIgnore]
	public string ProtocolName
	{
		get
		{
			return "OnlineMeeting";
		}
	}

	#endregion

	public override bool Equals(object? other)
	{
		// Routes through the typed Equals, so an object that is not an
		// IOnlineMeetingAccountConfiguration compares unequal.
		return Equals(other as IOnlineMeetingAccountConfiguration);
	}

	#region INotifyPropertyChanged

	public event PropertyChangedEventHandler? PropertyChanged;

	protected void OnPropertyChanged(string propertyName)
	{
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

	#endregion

	#region IEmSyncEntity

	public void BeginPriorityUpdate()
	{
		throw new NotImplementedException();
	}

	public void EndPriorityUpdate()
	{
		throw new NotImplementedException();
	}

	#endregion

	#region IAccountConfiguration

	public string? AccountGroup
	{
		get => null;
		set
		{
		}
	}

	[JsonIgnore]
	public Dictionary<string, object?> TransientData => transientData ??= new Dictionary<string, object?>();

	#endregion

	#region IOnlineMeetingAccountConfiguration

	public OnlineMeetingProperties? LastUsedMeetingProperties
	{
		get
		{
			return lastUsedMeetingProperties;
		}
		set
		{
			if (lastUsedMeetingProperties == value)
				return;

			lastUsedMeetingProperties = value;
			OnPropertyChanged(nameof(LastUsedMeetingProperties));
		}
	}

	#endregion

	#region IEquatable<IOnlineMeetingAccountConfiguration>

	public bool Equals(IOnlineMeetingAccountConfiguration? other)
	{
		if (other == null)
			return false;

		return AccountName == other.AccountName && Credentials == other.Credentials;
	}

	public override int GetHashCode()
	{
		// Built from the same two members that Equals compares, so equal objects get equal hashes.
		return HashCode.Combine(AccountName, Credentials.GetHashCode());
	}

	#endregion
}
