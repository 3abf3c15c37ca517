using System.Buffers;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.IM;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Matrix
{
	/// <summary>
	/// Matrix account configuration.
	/// </summary>
	public class MatrixAccountConfiguration : AccountConfiguration, IAccountConfigurationWithIM
	{
		/// <summary>
		/// Account type for Matrix.
		/// </summary>
		public new const string SettingsAccountType = "MATRIX";

		/// <inheritdoc />
		public MatrixAccountConfiguration(string accountName, string baseUrl, CredentialsConfiguration credentials,
			bool enabled, int priority) : base(accountName, credentials, enabled, priority)
		{
			// The URL is stored as given; nothing here checks or normalizes it.
			this.baseUrl = baseUrl;

			// Create default notification settings.
			NotificationSettings = new Accounts.NotificationSettingCollection();
			
			// Listen for collection changes
			PrivateKeys.CollectionChanged += OnPrivateKeysChanged;
		}

		/// <summary>
		/// Gets the current user status.
		/// </summary>
		private OnlineStatus userStatus = OnlineStatus.Online;

		/// <inheritdoc />
		public OnlineStatus UserStatus
		{
			get
			{
				return userStatus;
			}
			set
			{
				// Unlike the string settings, this raises a change notification even when the
				// status is unchanged.
				userStatus = value;
				OnPropertyChanged(nameof(UserStatus));
			}
		}

		/// <summary>
		/// Gets the custom status line for the user.
		/// </summary>
		private string? userStatusText;
		
		/// <inheritdoc />
		public string? UserStatusText
		{
			get
			{
				return userStatusText;
			}
			set
			{
				if(userStatusText == value) return;
				
				userStatusText = value;
				OnPropertyChanged(nameof(UserStatusText));
			}
		}

		/// <summary>
		/// Gets ignored contacts.
		/// </summary>
		private IEnumerable<string> ignoredContacts = Enumerable.Empty<string>();

		/// <inheritdoc />
		public IEnumerable<string> IgnoredContacts
		{
			get
			{
				return ignoredContacts;
			}
			set
			{
				// The sequence is kept as given, so a lazily evaluated query is re-run by every
				// reader.
				ignoredContacts = value;
				OnPropertyChanged(nameof(IgnoredContacts));
			}
		}

		private ConcurrentObservableDictionary<string, KeyPair> privateKeys = new();

		/// <summary>
		/// Gets the user's private keys.
		/// </summary>
		public ConcurrentObservableDictionary<string, KeyPair> PrivateKeys
		{
			get
			{
				return privateKeys;
			}
			set
			{
				// Assigning the same instance returns early so the handler is not detached and
				// attached again.
				if(privateKeys == value) return;
				// Unhook the old dictionary first; otherwise it would keep raising changes for
				// this account after being replaced.
				privateKeys.CollectionChanged -= OnPrivateKeysChanged;
				privateKeys = value;
				privateKeys.CollectionChanged += OnPrivateKeysChanged;
				OnPropertyChanged(nameof(PrivateKeys));
			}
		}
        
		/// <summary>
		/// Gets or sets stored private keys for rooms that the user is in.
		/// </summary>
		public ConcurrentObservableDictionary<string, SessionKeyData> RoomPrivateKeys { get; set; } = new();

		/// <summary>
		/// Gets or sets stored public keys for rooms that the user is in.
		/// </summary>
		public ConcurrentObservableDictionary<string, ConcurrentDictionary<string, RoomPublicKey>> RoomPublicKeys { get; set; } = new();

		/// <summary>
		/// Gets or sets a dictionary of room ids to algorithms for rooms that are encrypted.
		/// </summary>
		public ConcurrentObservableDictionary<string, string> EncryptedRooms { get; set; } = new();

		/// <summary>
		/// Gets or sets a dictionary of user keys to private keys for Olm sessions.
		/// </summary>
		public ConcurrentObservableDictionary<string, string> OlmSessionKeys { get; set; } = new();

		/// <summary>
		/// Gets or sets a dictionary of device trust states indexed by userId|deviceId.
		/// </summary>
		public ConcurrentObservableDictionary<string, DeviceTrustState> DeviceTrustStates { get; set; } = new();

		/// <summary>
		/// Gets or sets a dictionary of device ed25519 keys indexed by userId|deviceId.
		/// This stores device keys learned from key queries for SAS verification.
		/// </summary>
		public ConcurrentObservableDictionary<string, string> DeviceEd25519Keys { get; set; } = new();

		/// <inheritdoc />
		[JsonIgnore]
		public string PrimaryPrivacyListName
		{
			get
			{
				// Fixed name; the setter discards values so the name cannot change after loading.
				return "primary";
			}
			// ReSharper disable once ValueParameterNotUsed
			set
			{
			}
		}

		/// <inheritdoc />
		[JsonIgnore]
		public string InvisibilityPrivacyListName
		{
			get
			{
				return "invisibility";
			}
			// ReSharper disable once ValueParameterNotUsed
			set
			{
			}
		}
        
		/// <summary>
		/// Unread counts are runtime state and are not written with the saved settings.
		/// </summary>
		[JsonIgnore]
		public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } = new();

		/// <inheritdoc />
		[JsonIgnore]
		public bool AccountCreated { get; set; }

		/// <inheritdoc />
		[JsonIgnore]
		public override AccountType AccountType
		{
			get
			{
				return AccountType.Chat;
			}
		}

		/// <inheritdoc />
		[JsonIgnore]
		public override string ProtocolName
		{
			get
			{
				return "Matrix.org";
			}
		}

		private string baseUrl;

		/// <summary>
		/// Gets or sets the Matrix server base URL.
		/// </summary>
		public string BaseUrl
		{
			get
			{
				return baseUrl;
			}
			set
			{
				if(baseUrl == value) return;
				baseUrl = value;
				// The notification carries the field name, not the property name, so listeners
				// matching on "BaseUrl" will not see it.
				OnPropertyChanged(nameof(baseUrl));
			}
		}

		private string? authToken;

		/// <summary>
		/// Gets or sets the authentication token.
		/// </summary>
		public string? AuthToken
		{
			get
			{
				return authToken;
			}
			set
			{
				if(authToken == value) return;
				authToken = value;
				// As with BaseUrl, the notification names the field rather than the property.
				OnPropertyChanged(nameof(authToken));
			}
		}

		private string? userId;

		/// <summary>
		/// Gets or sets the Matrix user ID.
		/// </summary>
		public string? UserId
		{
			get
			{
				return userId;
			}
			set
			{
				if(userId == value) return;
				userId = value;
				// As with BaseUrl, the notification names the field rather than the property.
				OnPropertyChanged(nameof(userId));
			}
		}

		private string? deviceId;
		/// <summary>
		/// Gets or sets the device ID.
		/// </summary>
		public string? DeviceId
		{
			get
			{
				return deviceId;
			}
			set
			{
				if(deviceId == value) return;
				deviceId = value;
				// As with BaseUrl, the notification names the field rather than the property.
				OnPropertyChanged(nameof(deviceId));
			}
		}

		private string? avatarHash;

		/// <summary>
		/// Gets or sets the avatar hash.
		/// </summary>
		public string? AvatarHash
		{
			get
			{
				return avatarHash;
			}
			set
			{
				if(avatarHash == value) return;
				avatarHash = value;
				OnPropertyChanged(nameof(AvatarHash));
			}
		}

		private string? syncToken;

		/// <summary>
		/// Gets or sets the sync token.
		/// </summary>
		public string? SyncToken
		{
			get
			{
				return syncToken;
			}
			set
			{
				if(syncToken == value) return;
				syncToken = value;
				OnPropertyChanged(nameof(SyncToken));
			}
		}

		private Secret<char> passphrase;

		/// <summary>
		/// Gets or sets the key generation passphrase.
		/// </summary>
		public Secret<char> Passphrase
		{
			get
			{
				return passphrase;
			}
			set
			{
				// This compares with the == operator, which for a Secret<char> is reference
				// equality unless that type overloads it.
				if(passphrase == value) return;
				passphrase = value;
				OnPropertyChanged(nameof(Passphrase));
			}
		}

		private bool isVerified;

		/// <summary>
		/// Gets or sets a value indicating whether the user's public signing key has been verified by another of their devices.
		/// </summary>
		public bool IsVerified
		{
			get
			{
				return isVerified;
			}
			set
			{
				if(isVerified == value) return;
				isVerified = value;
				OnPropertyChanged(nameof(IsVerified));
			}
		}

		/// <summary>
		/// Gets the trust state of the specified device.
		/// </summary>
		/// <param name="userId">The user ID of the device.</param>
		/// <param name="deviceId">The device ID.</param>
		/// <returns>The stored trust state, or Unknown if none is stored.</returns>
		public RenriVel.Protocols.Matrix.Encryption.DeviceTrustState GetDeviceTrustState(string userId, string deviceId)
		{
			// Missing identifiers read as Unknown rather than throwing, so callers need no null
			// checks.
			if (userId.IsNullOrEmpty() || deviceId.IsNullOrEmpty())
				return RenriVel.Protocols.Matrix.Encryption.DeviceTrustState.Unknown;

			var key = GetDeviceTrustKey(userId, deviceId);
			if (!DeviceTrustStates.TryGetValue(key, out var state))
				return RenriVel.Protocols.Matrix.Encryption.DeviceTrustState.Unknown;

			return state;
		}

		/// <summary>
		/// Sets the trust state for the specified device.
		/// </summary>
		/// <param name="userId">The user ID of the device.</param>
		/// <param name="deviceId">The device ID.</param>
		/// <param name="state">The trust state to set.</param>
		public void SetDeviceTrustState(string userId, string deviceId, RenriVel.Protocols.Matrix.Encryption.DeviceTrustState state)
		{
			// A missing user or device ID is ignored silently, so no entry is ever stored under a
			// partial key.
			if (userId.IsNullOrEmpty() || deviceId.IsNullOrEmpty())
				return;

			var key = GetDeviceTrustKey(userId, deviceId);
			// The indexer overwrites any earlier state for the same device.
			DeviceTrustStates[key] = state;
		}

		/// <summary>
		/// Gets whether the specified device has been verified by the user.
		/// </summary>
		/// <param name="userId">The user ID of the device.</param>
		/// <param name="deviceId">The device ID.</param>
		/// <returns>True if the device is verified, false otherwise.</returns>
		public bool IsDeviceTrusted(string userId, string deviceId)
		{
			// Only an explicit Verified counts; Unknown and every other state read as untrusted.
			return GetDeviceTrustState(userId, deviceId) == RenriVel.Protocols.Matrix.Encryption.DeviceTrustState.Verified;
		}

		/// <summary>
		/// Gets the key used to store device trust in the dictionary.
		/// </summary>
		private static string GetDeviceTrustKey(string userId, string deviceId)
		{
			// Use a delimiter unlikely to appear in user IDs or device IDs
			return userId + "|" + deviceId;
		}
		
		/// <summary>
		/// Gets notification settings for this account.
		/// </summary>
		public NotificationSettingCollection NotificationSettings { get; set; }
		
		/// <summary>
		/// Any add, remove or replace in the key dictionary surfaces as a single PrivateKeys
		/// change.
		/// </summary>
		private void OnPrivateKeysChanged(object sender, NotifyCollectionChangedEventArgs<KeyValuePair<string, KeyPair>> e)
		{
			OnPropertyChanged(nameof(PrivateKeys));
		}

		/// <inheritdoc />
		public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
			Accounts.IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			return new MatrixAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
		}
	}
}
