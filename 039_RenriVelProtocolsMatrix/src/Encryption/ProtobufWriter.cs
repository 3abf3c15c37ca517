namespace RenriVel.Protocols.Matrix.Encryption;

internal class ProtobufWriter
{
   readonly MemoryStream stream = new();

   public byte[] ToArray()
   {
      return stream.ToArray();
   }

   public void WriteTag(int fieldNumber, int wireType)
   {
      WriteVarInt((uint)((fieldNumber << 3) | wireType));
   }

   public void WriteFixed64(ulong value)
   {
      var bytes = BitConverter.GetBytes(value);
      if (!BitConverter.IsLittleEndian)
      {
         Array.Reverse(bytes);
      }

      stream.Write(bytes, 0, 8);
   }

   public void WriteFixed32(uint value)
   {
      var bytes = BitConverter.GetBytes(value);
      if (!BitConverter.IsLittleEndian)
      {
         Array.Reverse(bytes);
      }

      stream.Write(bytes, 0, 4);
   }

   public void WriteVarInt(uint value)
   {
      while (value >= 0x80)
      {
         stream.WriteByte((byte)(value | 0x80));
         value >>= 7;
      }

      stream.WriteByte((byte)value);
   }

   public void WriteLengthPrefixedBytes(byte[] data)
   {
      WriteVarInt((uint)data.Length);
      stream.Write(data, 0, data.Length);
   }

   public void WriteString(string s)
   {
      var bytes = System.Text.Encoding.UTF8.GetBytes(s);
      WriteLengthPrefixedBytes(bytes);
   }
}
