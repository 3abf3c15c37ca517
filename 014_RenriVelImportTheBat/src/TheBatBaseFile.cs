/*
 * Reads messages from a stream in a binary mailbox format. The constructor checks a leading marker
 * and skips past the file header, remembering where the message records begin. Messages then walks
 * the records lazily, parses each non-skipped one, and yields it with a date and mapped flags. The
 * reader disposes the stream it wraps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Import.TheBat.Resources;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.Import.TheBat
{
  internal class TheBatBaseFile : IDisposable
  {
    private readonly Stream stream;
    private readonly BinaryReader reader;
    private readonly long mailsPosition;

    public TheBatBaseFile(Stream stream)
    {
      this.stream = stream;
      this.reader = new BinaryReader(stream);
      if (this.reader.ReadUInt32() != 427361824U)
        throw new InvalidDataException(Resources.TheBat.HeaderMarkerIsInvalid);
      // The header length includes the 8 bytes already read, so those are subtracted before
      // seeking past the rest of the header.
      this.stream.Seek((long) (this.reader.ReadUInt32() - 8U), SeekOrigin.Current);
      this.mailsPosition = this.stream.Position;
    }

    public IEnumerable<MailItem> Messages
    {
      get
      {
        // Every enumeration rewinds to the first record. Because all enumerations share the
        // stream, two enumerations must not run at once.
        this.stream.Position = this.mailsPosition;
        while (this.stream.Position < this.stream.Length)
        {
          uint marker = this.reader.ReadUInt32();
          uint headerSize = this.reader.ReadUInt32();
          switch (marker)
          {
            case 426772769:
              this.reader.ReadUInt32();
              uint headerTime = this.reader.ReadUInt32();
              this.reader.ReadUInt32();
              uint headerFlags = this.reader.ReadUInt32();
              this.reader.ReadUInt32();
              this.reader.ReadUInt32();
              this.reader.ReadInt32();
              uint dataSize = this.reader.ReadUInt32();
              // The marker, size and eight fields read so far make 40 bytes; any remaining header
              // bytes are discarded.
              this.reader.ReadBytes((int) headerSize - 40);
              // Records with bit 1 set are skipped by seeking past their data, and nothing is
              // yielded for them.
              if (((int) headerFlags & 1) != 0)
              {
                this.stream.Seek((long) dataSize, SeekOrigin.Current);
                break;
              }
              byte[] data = new byte[(int) dataSize];
              this.reader.Read(data, 0, (int) dataSize);
              ProxyMail proxyMail = new ProxyMail((IMail) new MailParser(data));
              DateTime dateTime1 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
              // The header time counts seconds from 1970-01-01 in local time, and it is converted
              // to UTC for the item.
              DateTime dateTime2 = dateTime1.AddSeconds((double) headerTime);
              MailItem mailItem = new MailItem((IMail) proxyMail, dateTime2.ToUniversalTime());
              // Of the item's existing flags only bit 131072 is kept. Source bits 2, 4, 64 and 128
              // map to 2, 16, 4 and 8.
              mailItem.Flags = (MailFlags) ((long) mailItem.Flags & 131072L | (((int) headerFlags & 2) != 0 ? 2L : 0L) | (((int) headerFlags & 4) != 0 ? 16L : 0L) | (((int) headerFlags & 64) != 0 ? 4L : 0L) | (((int) headerFlags & 128) != 0 ? 8L : 0L));
              yield return mailItem;
              break;
            default:
              // Any record marker other than the single known one stops enumeration with an
              // exception.
              throw new InvalidDataException(Resources.TheBat.UnknownHeaderMarkerFound);
          }
        }
      }
    }

    public void Dispose()
    {
      this.reader.Dispose();
    }
  }
}
