/*
 * Pairs an attribute type with its raw byte value, both set only by the constructor.
 */
namespace Sasl.Ntlm
{
	using System;

	public class AttributeValuePair
	{
		AttributeType type;
		byte[] value;

		public AttributeValuePair( AttributeType type, byte[] value )
		{
			this.type = type;
			// Keeps the caller's array itself, not a copy, so later changes show through Value.
			this.value = value;
		}

		public AttributeType Type
		{
			get
			{
				return type;
			}
		}

		public byte[] Value
		{
			get
			{
				return value;
			}
		}
	}
}
