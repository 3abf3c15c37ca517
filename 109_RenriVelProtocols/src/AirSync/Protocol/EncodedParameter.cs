/*
 * Holds one tag byte, a length byte and a string value.
 */
namespace RenriVel.Protocols.AirSync.Protocol
{
	struct EncodedParameter
	{
		public byte tag;
		public byte length;
		public string value;
	}
}
