namespace RenriVel.Protocols.Matrix.Encryption;

public class Ratchet
{
   public byte[] Ratchets => ratchets.SelectMany(r => r).ToArray();

   public uint CurrentIndex => counter;

   private uint counter;
   private byte[][] ratchets;

   public Ratchet(uint startCounter, byte[][] startRatchets)
   {
      if (startRatchets.Length != 4)
      {
         throw new ArgumentException("Need exactly 4 ratchet blocks", nameof(startRatchets));
      }

      counter = startCounter;
      ratchets = startRatchets.Select(r => (byte[])r.Clone()).ToArray();
   }

   public void AdvanceRatchetTo(uint messageIndex)
   {
      if (messageIndex == counter)
      {
         return;
      }

      if (messageIndex < counter)
      {
         throw new InvalidOperationException("Cannot advance ratchet to a previous message index");
      }

      const uint ratchetLevel0Step = 0x01_00_00_00;
      const uint ratchetLevel1Step = 0x00_01_00_00;
      const uint ratchetLevel2Step = 0x00_00_01_00;

      AdvanceByStep(ratchetLevel0Step, messageIndex);
      AdvanceByStep(ratchetLevel1Step, messageIndex);
      AdvanceByStep(ratchetLevel2Step, messageIndex);

      while (counter < messageIndex)
      {
         AdvanceRatchet();
      }
   }

   private void AdvanceByStep(uint step, uint target)
   {
      while (counter + step <= target)
      {
         counter += step;
         AdvanceRatchetInternal(counter);
      }
   }

   public void AdvanceRatchet()
   {
      counter++;
      AdvanceRatchetInternal(counter);
   }

   void AdvanceRatchetInternal(uint counter)
   {
      uint n = 0xFF_FF_FF;
      var i = 0;
      while (i < 4)
      {
         if ((counter & n) == 0)
         {
            break;
         }

         i++;
         n >>= 8;
      }

      for (var j = 3; j >= i; j--)
      {
         ratchets[j] = CryptoUtility.HmacSha256(ratchets[i], [(byte)j]);
      }
   }
}
