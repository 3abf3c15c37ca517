namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule property header
/// </summary>
public class PropertyHeader
{
	/// <summary>
	/// The data type
	/// </summary>
	public ushort DataType { get; set; }

	/// <summary>
	/// The property identifier
	/// </summary>
	public ushort Id { get; set; }

	/// <summary>
	/// Data 1
	/// </summary>
	public uint Data1 { get; set; }

	/// <summary>
	/// Data 2
	/// </summary>
	public uint Data2 { get; set; }

	/// <summary>
	/// Data 3
	/// </summary>
	public uint Data3 { get; set; }

	/// <summary>
	/// Converts <see cref="DataType"/>, <see cref="Id"/>, <see cref="Data1"/>, <see cref="Data2"/> and <see cref="Data3"/> to a string value
	/// </summary>
	/// <returns>The string value</returns>
	public override string ToString()
	{
		// The identifier is written as lowercase hex and the other fields as decimal, so DataType
		// 3, Id 0x3001 and 0, 0, 0 give "3 : 0x3001 : 0 : 0 : 0".
		return $"{DataType} : 0x{Id:x} : {Data1} : {Data2} : {Data3}";
	}
}
