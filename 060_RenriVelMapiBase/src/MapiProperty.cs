namespace RenriVel.Mapi.Base
{
    /// <summary>
    /// One property of a MAPI record (a WAB or offline address book record): its 16-bit id, its
    /// data type and its value (an array of values for a multi-valued type).
    /// </summary>
    public class MapiProperty
    {
        public MapiProperty(ushort id, MapiPropertyDataType type, object value)
        {
            Id = id;
            Type = type;
            Value = value;
        }

        public ushort Id { get; }

        public MapiPropertyDataType Type { get; }

        public object Value { get; }
    }
}
