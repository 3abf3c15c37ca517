namespace RenriVel.Protocols.AirSync.Protocol
{
	/// <summary>
	/// Encoded request parameter consisting of tag, length and value.
	/// </summary>
	internal struct EncodedParameter
	{
		/// <summary>
		/// The single-byte length limits a value to 255 units.
		/// </summary>
		public byte tag;
		public byte length;
		public string value;
	}
}
