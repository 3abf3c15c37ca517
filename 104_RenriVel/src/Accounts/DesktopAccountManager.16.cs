/*
 * Parses account settings objects from a Utf8JsonReader by hand: notification settings, signature
 * and template presets, signing and encryption presets, and archive fetch results. Each reader
 * must be called with the reader on the object's StartObject token. It then walks name/value
 * pairs, handles each known name with an exact, case-sensitive match, and returns when it reaches
 * the matching EndObject. A broken structure or truncated input throws JsonException, and enum
 * values go through ReadEnum.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Security;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
#pragma warning disable SYSLIB1220
	partial class AccountJsonSourceGenerationContext :
		JsonSerializerContext,
		IAccountJsonSerializerContext
	{
		/// <summary>
		/// Fills a mutable NotificationSetting in place, so any key absent from the JSON keeps the
		/// value set by the constructor.
		/// </summary>
		private static NotificationSetting ReadNotificationSetting(ref Utf8JsonReader reader)
		{
			if(reader.TokenType != JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			NotificationSetting obj = new NotificationSetting();

			while(reader.Read())
			{
				// This EndObject can only be this object's own closing brace, because every case
				// below consumes its value completely. Key order does not matter, and with a
				// duplicate key the last value wins.
				if(reader.TokenType == JsonTokenType.EndObject)
				{
					return obj;
				}

				if(reader.TokenType != JsonTokenType.PropertyName)
				{
					throw new JsonException();
				}

				string? text = reader.GetString();

				// Moves from the property name onto its value token, so each case below starts on
				// the value.
				if(!reader.Read())
				{
					throw new JsonException();
				}

				switch(text)
				{
					case "Popup":
						{
							obj.Popup = ReadEnum<NotificationSettingValue>(ref reader);
							break;
						}
					case "Icon":
						{
							obj.Icon = ReadEnum<NotificationSettingValue>(ref reader);
							break;
						}
					case "Sound":
						{
							obj.Sound = ReadEnum<NotificationSettingValue>(ref reader);
							break;
						}
					case "SoundFile":
						{
							// A JSON null is stored as an empty string, so SoundFile is never null
							// after this key. A number or other non-string token makes GetString
							// throw InvalidOperationException.
							obj.SoundFile = (reader.TokenType == JsonTokenType.Null) ? string.Empty : reader.GetString()!;
							break;
						}
					// Unknown keys are skipped. Skip on a value token passes over a whole nested
					// object or array, which keeps the loop aligned on the next property name.
					default:
						{
							// skip
							reader.Skip();
							break;
						}
				}
			}

			// Read returned false before the closing brace, meaning the input ended mid-object.
			throw new JsonException();
		}

		/// <summary>
		/// Collects values in locals because the preset is built through its constructor only once
		/// the closing brace is reached. Missing keys leave Guid.Empty and the enum's zero value.
		/// </summary>
		private static Mail.SignaturePreset ReadSignaturePreset(ref Utf8JsonReader reader)
		{
			if(reader.TokenType != JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			Guid @new = System.Guid.Empty;
			Guid reply = System.Guid.Empty;
			Guid forward = System.Guid.Empty;
			Mail.SignaturePosition position = default;
			while(reader.Read())
			{
				if(reader.TokenType == JsonTokenType.EndObject)
				{
					return new Mail.SignaturePreset(@new, reply, forward, position);
				}

				if(reader.TokenType != JsonTokenType.PropertyName)
				{
					throw new JsonException();
				}

				string? propertyName = reader.GetString();
				if(!reader.Read())
				{
					throw new JsonException();
				}

				switch(propertyName)
				{
					case "New":
						{
							// GetGuid needs a string token in GUID form. A JSON null or a number
							// throws instead of yielding Guid.Empty.
							@new = reader.GetGuid();
							break;
						}
					case "Reply":
						{
							reply = reader.GetGuid();
							break;
						}
					case "Forward":
						{
							forward = reader.GetGuid();
							break;
						}
					case "Position":
						{
							position = ReadEnum<Mail.SignaturePosition>(ref reader);
							break;
						}
					default:
						{
							// skip
							reader.Skip();
							break;
						}
				}
			}

			throw new JsonException();
		}

		/// <summary>
		/// Same layout as the signature preset but with no position. A "Position" key here falls
		/// into the default case and is skipped.
		/// </summary>
		private static Mail.TemplatePreset ReadTemplatePreset(ref Utf8JsonReader reader)
		{
			if(reader.TokenType != JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			Guid @new = System.Guid.Empty;
			Guid reply = System.Guid.Empty;
			Guid forward = System.Guid.Empty;
			while(reader.Read())
			{
				if(reader.TokenType == JsonTokenType.EndObject)
				{
					return new Mail.TemplatePreset(@new, reply, forward);
				}

				if(reader.TokenType != JsonTokenType.PropertyName)
				{
					throw new JsonException();
				}

				string? propertyName = reader.GetString();
				if(!reader.Read())
				{
					throw new JsonException();
				}

				switch(propertyName)
				{
					case "New":
						{
							@new = reader.GetGuid();
							break;
						}
					case "Reply":
						{
							reply = reader.GetGuid();
							break;
						}
					case "Forward":
						{
							forward = reader.GetGuid();
							break;
						}
					default:
						{
							// skip
							reader.Skip();
							break;
						}
				}
			}

			throw new JsonException();
		}

		/// <summary>
		/// Missing flags default to false and missing thumbprints to null, and each thumbprint key
		/// also accepts an explicit JSON null.
		/// </summary>
		private static SigningEncryptionPreset ReadSigningEncryptionPreset(ref Utf8JsonReader reader)
		{
			if(reader.TokenType != JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			bool signMessages = false;
			bool encryptMessages = false;
			bool includeCertificates = false;
			string? smimeEncryptionCertificateThumbprint = null;
			string? pgpEncryptionCertificateThumbprint = null;
			string? signingCertificateThumbprint = null;
			while(reader.Read())
			{
				if(reader.TokenType == JsonTokenType.EndObject)
				{
					return new SigningEncryptionPreset(signMessages, encryptMessages, includeCertificates, smimeEncryptionCertificateThumbprint, pgpEncryptionCertificateThumbprint, signingCertificateThumbprint);
				}

				if(reader.TokenType != JsonTokenType.PropertyName)
				{
					throw new JsonException();
				}

				string? propertyName = reader.GetString();
				if(!reader.Read())
				{
					throw new JsonException();
				}

				switch(propertyName)
				{
					case "SignMessages":
						{
							// GetBoolean accepts only the literals true and false. A quoted "true"
							// throws InvalidOperationException.
							signMessages = reader.GetBoolean();
							break;
						}
					case "EncryptMessages":
						{
							encryptMessages = reader.GetBoolean();
							break;
						}
					case "IncludeCertificates":
						{
							includeCertificates = reader.GetBoolean();
							break;
						}
					case "SmimeEncryptionCertificateThumbprint":
						{
							smimeEncryptionCertificateThumbprint = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetString();
							break;
						}
					case "PgpEncryptionCertificateThumbprint":
						{
							pgpEncryptionCertificateThumbprint = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetString();
							break;
						}
					case "SigningCertificateThumbprint":
						{
							signingCertificateThumbprint = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetString();
							break;
						}
					default:
						{
							// skip
							reader.Skip();
							break;
						}
				}
			}

			throw new JsonException();
		}

		private static RenriVel.Protocols.Jabber.ArchiveFetchResult ReadArchiveFetchResult(ref Utf8JsonReader reader)
		{
			if(reader.TokenType != JsonTokenType.StartObject)
			{
				throw new JsonException();
			}

			// Fills the result object in place, so absent keys keep whatever values the
			// constructor gives.
			RenriVel.Protocols.Jabber.ArchiveFetchResult result = new RenriVel.Protocols.Jabber.ArchiveFetchResult();
			while(reader.Read())
			{
				if(reader.TokenType == JsonTokenType.EndObject)
				{
					return result;
				}

				if(reader.TokenType != JsonTokenType.PropertyName)
				{
					throw new JsonException();
				}

				string? propertyName = reader.GetString();
				if(!reader.Read())
				{
					throw new JsonException();
				}

				switch(propertyName)
				{
					case "DateTimeFrom":
						{
							// Unlike the other fields, a null DateTimeFrom is not accepted:
							// GetDateTime requires an ISO 8601 string and throws otherwise.
							result.DateTimeFrom = reader.GetDateTime();
							break;
						}
					case "LastMessageId":
						{
							result.LastMessageId = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetString();
							break;
						}
					case "TotalMessages":
						{
							// Maps a JSON null to a null count. For example, 42 yields 42, while
							// 4.5 or a value beyond Int32 range makes GetInt32 throw
							// FormatException.
							result.TotalMessages = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetInt32();
							break;
						}
					case "ReceivedMessages":
						{
							result.ReceivedMessages = (reader.TokenType == JsonTokenType.Null) ? null : reader.GetInt32();
							break;
						}
					default:
						{
							// skip
							reader.Skip();
							break;
						}
				}
			}

			throw new JsonException();
		}
	}
#pragma warning restore SYSLIB1220
}
