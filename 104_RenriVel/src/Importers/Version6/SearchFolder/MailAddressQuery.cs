/*
 * Describes a match on one mail address slot, chosen by a MailAddressType, against a display name
 * and address, optionally with wildcards. It handles its own serialization through ISerializable.
 * GetObjectData writes four named values, and the protected constructor reads them back, accepting
 * streams where some are missing. The type is stored under "type2"; streams that carry only "type"
 * are translated through a fixed numeric mapping.
 */
using System;
using System.Runtime.Serialization;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class MailAddressQuery : QueryCondition, ISerializable
	{
		private bool allowWildcards;
		private MailAddressType type;
		private string displayName;
		private string address;

		protected MailAddressQuery(SerializationInfo info, StreamingContext context)
		{
			try
			{
				// If the value is missing, the field keeps its default of false.
				allowWildcards = info.GetBoolean("allowWildcards");
			}
			catch (SerializationException) { }

			try
			{
				displayName = info.GetString("displayName");
			}
			catch (SerializationException)
			{
				// Missing strings become empty rather than null.
				displayName = string.Empty;
			}

			try
			{
				address = info.GetString("address");
			}
			catch (SerializationException)
			{
				address = string.Empty;
			}

			try
			{
				type = (MailAddressType) info.GetInt32("type2");
			}
			catch (SerializationException)
			{
				// Without "type2" the older "type" key is read; if that is missing too, this
				// SerializationException propagates.
				var type_ = info.GetInt32("type");

				// Codes 1 to 6 map to named members, so 4 becomes MailAddressType.To. Any other
				// code is cast unchanged.
				switch (type_)
				{
					case 1:
					type = MailAddressType.From;
					break;

					case 2:
					type = MailAddressType.Sender;
					break;

					case 3:
					type = MailAddressType.ReplyTo;
					break;

					case 4:
					type = MailAddressType.To;
					break;

					case 5:
					type = MailAddressType.Cc;
					break;

					case 6:
					type = MailAddressType.Bcc;
					break;

					default:
					type = (MailAddressType) type_;
					break;
				}
			}
		}

		public MailAddressQuery(MailAddressType type, string displayName, string address)
			: this(type, displayName, address, false) { }

		public MailAddressQuery(MailAddressType type, string displayName, string address, bool allowWildcards)
		{
			// Rejects only the case where both are null; either one alone may be null.
			if (displayName == null && address == null)
			{
				throw new ArgumentNullException();
			}

			this.type = type;
			this.displayName = displayName;
			this.address = address;
			this.allowWildcards = allowWildcards;
		}

		public bool AllowWildcards
		{
			get { return allowWildcards; }
		}

		public MailAddressType Type
		{
			get { return type; }
		}

		public string DisplayName
		{
			get { return displayName; }
		}

		public string Address
		{
			get { return address; }
		}

		public override int GetHashCode()
		{
			return AllowWildcards.GetHashCode() ^ Type.GetHashCode() ^ DisplayName.GetHashCode() ^ Address.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var query = obj as MailAddressQuery;

			if (query == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (AllowWildcards.Equals(query.AllowWildcards))
				{
					if (Type.Equals(query.Type) && DisplayName.Equals(query.DisplayName))
					{
						return Address.Equals(query.Address);
					}
				}

				return false;
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("allowWildcards", allowWildcards);
			// The type is always written under "type2" as the enum's integer value, so the
			// remapping above is not applied when it is read back.
			info.AddValue("type2", (int)type);
			info.AddValue("displayName", displayName);
			info.AddValue("address", address);
		}
	}
}
