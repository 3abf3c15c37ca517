namespace RenriVel.Protocols.Matrix.Encryption;

internal class ProtobufReader
{
   private enum WireType
   {
      VarInt = 0,
      Fixed64 = 1,
      LengthDelimited = 2,
      Fixed32 = 5
   }

   public bool End => position >= buffer.Length;

   private readonly byte[] buffer;
   private int position;

   public ProtobufReader(byte[] buffer)
   {
      this.buffer = buffer;
   }

   public uint ReadVarInt()
   {
      uint tmp = 0;
      var shift = 0;
      while (true)
      {
         var b = buffer[position++];
         tmp |= (uint)((b & 0x7F) << shift);
         if ((b & 0x80) == 0)
         {
            break;
         }

         shift += 7;
      }

      return tmp;
   }

   public byte[] ReadLengthPrefixedBytes()
   {
      var tmp = ReadVarInt();
      EnsureAvailable(tmp);
      var bytes = new byte[tmp];
      Array.Copy(buffer, position, bytes, 0, tmp);
      position += (int)tmp;
      return bytes;
   }

   public void SkipField(int wireType)
   {
      switch ((WireType)wireType)
      {
         case WireType.VarInt:
            ReadVarInt();
            break;
         case WireType.Fixed64:
            EnsureAvailable(8);
            position += 8;
            break;
         case WireType.LengthDelimited:
            var length = ReadVarInt();
            EnsureAvailable(length);
            position += (int)length;
            break;
         case WireType.Fixed32:
            EnsureAvailable(4);
            position += 4;
            break;
         default:
            throw new NotSupportedException($"wireType={wireType}");
      }
   }

   private void EnsureAvailable(long count)
   {
      if (count < 0 || count > (long)buffer.Length - position)
      {
         throw new InvalidDataException($"Field length {count} exceeds remaining buffer");
      }
   }
}
