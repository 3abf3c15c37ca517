/*
 * Holds an attribute type and its raw byte value; AuthenticateMessage scans these for a Timestamp
 * entry.
 */
namespace RenriVel.Authentication.Mechanisms.Ntlm {
	class AttributeValuePair {
		AttributeType type;
		byte[] value;

		public AttributeValuePair (AttributeType type, byte[] value)
		{
			this.type = type;
			this.value = value;
		}

		public AttributeType Type {
			get { return type; }
		}

		public byte[] Value {
			get { return value; }
		}
	}
}
