using System;

namespace RenriVel.Importers.Mapi
{
	/// <summary>
	/// Represents the MAPI property of a MS Outlook message.
	/// </summary>
	internal class MapiProperty
	{
		/// <summary>
		/// Type, id and value are fixed at construction; the value's runtime type is expected to
		/// match the data type.
		/// </summary>
		private MapiPropertyDataType type;
		private ushort id;
		private object value;

		/// <summary>
		/// Initializes a new instance of the MapiProperty class.
		/// </summary>
		public MapiProperty(MapiPropertyDataType type, ushort id, object value)
		{
			this.type = type;
			this.id = id;
			this.value = value;
		}

		/// <summary>
		/// Gets property data type.
		/// </summary>
		public MapiPropertyDataType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets property ID.
		/// </summary>
		public ushort Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets property value.
		/// </summary>
		public object Value
		{
			get { return value; }
		}
	}
}
