/*
 * Groups a byte tag and a byte length with a string value.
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
