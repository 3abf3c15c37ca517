/*
 * Holds a condition matching a mail address in a given role by display name, address or both, with
 * custom serialization. GetObjectData always writes the role under "type2". The deserializing
 * constructor also accepts older data that stored the role under "type" and may lack the other
 * fields. Equality and hashing use the properties, so a null name or address counts as empty.
 */
using System;
using System.Runtime.Serialization;
using RenriVel.Importers.Version6.SearchFolder;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class MailAddressQuery
		: QueryCondition
		, ISerializable
	{
		private bool allowWildcards;

		private MailAddressType type;
		private string displayName;
		private string address;


		protected MailAddressQuery(SerializationInfo info, StreamingContext context)
		{
			// A missing flag leaves allowWildcards at false.
			try
			{
				allowWildcards = info.GetBoolean("allowWildcards");
			}
			catch (SerializationException) { }

			try
			{
				displayName = info.GetString("displayName");
			}
			catch (SerializationException)
			{
				displayName = String.Empty;
			}

			try
			{
				address = info.GetString("address");
			}
			catch (SerializationException)
			{
				address = String.Empty;
			}

			try
			{
				// Falls back to the "type" entry only when "type2" is absent; if both are missing,
				// GetInt32 throws out of this constructor.
				type = (MailAddressType)info.GetInt32("type2");
			}
			catch (SerializationException)
			{
				int oldType = info.GetInt32("type");

				// Old codes 1 to 6 are mapped to the matching members; any other number is cast
				// unchanged.
				switch (oldType)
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
						type = (MailAddressType)oldType;
						break;
				}
			}
		}

		public MailAddressQuery(MailAddressType type, string displayName, string address)
			: this(type, displayName, address, false)
		{
		}

		public MailAddressQuery(MailAddressType type, string displayName, string address, bool allowWildcards)
		{
			// Only one of the two may be null; the properties then return an empty string for it.
			if (displayName == null && address == null)
				throw new ArgumentNullException();

			this.type = type;
			this.displayName = displayName;
			this.address = address;
			this.allowWildcards = allowWildcards;
		}

		public bool AllowWildcards
		{
			get
			{
				return allowWildcards;
			}
		}

		public MailAddressType Type
		{
			get
			{
				return type;
			}
		}

		public string DisplayName
		{
			get
			{
				return displayName ?? String.Empty;
			}
		}

		public string Address
		{
			get
			{
				return address ?? String.Empty;
			}
		}

		public override int GetHashCode()
		{
			return AllowWildcards.GetHashCode() ^ Type.GetHashCode() ^ DisplayName.GetHashCode() ^ Address.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is MailAddressQuery other))
				return base.Equals(obj);

			if (AllowWildcards.Equals(other.AllowWildcards) && Type.Equals(other.Type) &&
				DisplayName.Equals(other.DisplayName) && Address.Equals(other.Address))
				return true;

			return false;
		}


		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("allowWildcards", allowWildcards);
			info.AddValue("type2", (int)type);
			// Raw fields are written, so a null name or address is stored as null rather than
			// empty.
			info.AddValue("displayName", displayName);
			info.AddValue("address", address);
		}
	}
}
