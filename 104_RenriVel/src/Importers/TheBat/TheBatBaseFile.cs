/*
 * Reads mail messages from a The Bat! base file stream. The constructor checks the header marker,
 * then skips the header and remembers where the records start. Messages lazily yields one MailItem
 * for each record that is not expunged, parsing the body bytes and mapping the stored date and
 * flag bits. The stream and its BinaryReader are shared, and each enumeration restarts from the
 * stored records position. Any record with an unknown marker throws InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using RenriVel.Mail;

namespace RenriVel.Importers.TheBat
{
    class TheBatBaseFile
    {
        private Stream       stream;
        private BinaryReader reader;
        private long         mailsPosition;

        /// <summary>
        /// Creates new <see cref="TheBatBaseFile"/> instance.
        /// </summary>
        public TheBatBaseFile(Stream stream)
        {
            this.stream = stream;
            reader      = new BinaryReader(this.stream);

            // Read base header
            if (reader.ReadUInt32() != 0x19790620)
            {
                throw new InvalidDataException(Resources.Importers.TheBat.HeaderMarkerIsInvalid);
            }

            // The second value is the header length including the 8 bytes already read, so the
            // stream seeks past the rest. For a length of 100, it moves 92 bytes forward.
            this.stream.Seek(reader.ReadUInt32() - 8, SeekOrigin.Current);
            this.mailsPosition = this.stream.Position;
        }

        public IEnumerable<Storage.Application.Mail.MailItem> Messages
        {
            get
            {
                // Each enumeration restarts at the first record.
                stream.Position = this.mailsPosition;

                while (stream.Position < stream.Length)
                {
                    uint mark = reader.ReadUInt32();
                    // skip is the record header length, counting the mark and skip fields
                    // themselves.
                    uint skip = reader.ReadUInt32();

                    if (mark == 0x19700921)
                    {
                        reader.ReadUInt32();  // соответствующий индекс в другой таблице

                        uint date      = reader.ReadUInt32();  // (time_t) дата письма
                        reader.ReadUInt32();  // размер письма
                        uint mailFlags = reader.ReadUInt32();  // битовая карта

                        reader.ReadUInt32();
                        reader.ReadUInt32();
                        reader.ReadInt32();   // Estimated headersize
                        uint bodySize = reader.ReadUInt32();  // Estimated bodysize

                        // Ten 4-byte fields (40 bytes) have been read, so this seek skips the rest
                        // of the record header and leaves the stream at the message body.
                        stream.Seek(skip - 40, SeekOrigin.Current);

                        // If flags indicate mail is expunged, skip it
                        if ((mailFlags & 0x00000001) != 0)
                        {
                            // Expunged records have their bodies skipped without being read or
                            // yielded.
                            stream.Seek(bodySize, SeekOrigin.Current);
                        }
                        else
                        {
                            // A body claiming more bytes than remain in the stream is rejected
                            // before the buffer is allocated.
                            if (bodySize > stream.Length - stream.Position)
                            {
                                throw new InvalidDataException();
                            }

                            byte[] buffer = new byte[bodySize];
                            reader.Read(buffer, 0, (int)bodySize);

                            var mail = new ProxyMail(new MailParser(buffer));

                            // The date is taken as seconds since 1970 in local time and then
                            // converted to UTC. For example, 86400 gives 2 January 1970 at 00:00
                            // local time.
                            var dt     = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
                            dt = dt.AddSeconds(date);
                            var item = new Storage.Application.Mail.MailItem(mail, dt.ToUniversalTime(), null, null, null);
                            // UncachedImport is cleared, then bits 0x2, 0x4, 0x40 and 0x80 set
                            // Seen, Flagged, Answered and Forwarder respectively.
                            item.Flags &= ~Storage.Mail.MailFlags.UncachedImport;
                            item.Flags |= (mailFlags & 0x00000002) != 0 ? Storage.Mail.MailFlags.Seen : 0;
                            item.Flags |= (mailFlags & 0x00000004) != 0 ? Storage.Mail.MailFlags.Flagged : 0;
                            item.Flags |= (mailFlags & 0x00000040) != 0 ? Storage.Mail.MailFlags.Answered : 0;
                            item.Flags |= (mailFlags & 0x00000080) != 0 ? Storage.Mail.MailFlags.Forwarder : 0;
                            yield return item;
                        }
                    }
                    else
                    {
                        throw new InvalidDataException(Resources.Importers.TheBat.UnknownHeaderMarkerFound);
                    }
                }
            }
        }
    }
}
