/*
 * Builds a small Outlook Express store on disk, a folders.dbx naming an Inbox and an Inbox.dbx
 * holding two messages, and imports it with the Dbx Importer into an ImportRecorder. Indexed
 * encodes one record. WriteDbx lays out a file of a zero-filled header, the records and one tree
 * node listing chosen record offsets. Text makes a NUL-terminated ASCII string. The test expects
 * both messages in order, with only the first marked read.
 */
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job I7: an Outlook Express store (folders.dbx and a folder's .dbx file) gives its folder tree and messages.
public class DbxImportTests
{
    // An indexed record: each entry a direct value (int) or data (bytes) kept after the entry table.
    private static byte[] Indexed(params (int Index, object Value)[] entries)
    {
        // Each int entry is one word of 0x80, its index and the value shifted up 8 bits, so (0, 2)
        // gives 0x280. Each data entry is its index plus its offset in the data area shifted up 8
        // bits, with the bytes appended there. Int entries are written before data entries
        // whatever the argument order.
        var words = new List<uint>();
        var data = new List<byte>();
        foreach (var (index, value) in entries.Where(e => e.Value is int))
            words.Add(0x80u | (uint)index | ((uint)(int)value << 8));
        foreach (var (index, value) in entries.Where(e => e.Value is byte[]))
        {
            words.Add((uint)index | ((uint)data.Count << 8));
            data.AddRange((byte[])value);
        }
        // The record starts with a zero word, then the data length as 32 and as 16 bits, the entry
        // count in one byte and a zero byte, followed by the entry words and the data.
        var record = new List<byte>();
        record.AddRange(BitConverter.GetBytes(0u));
        record.AddRange(BitConverter.GetBytes((uint)data.Count));
        record.AddRange(BitConverter.GetBytes((ushort)data.Count));
        record.Add((byte)words.Count);
        record.Add(0);
        words.ForEach(w => record.AddRange(BitConverter.GetBytes(w)));
        record.AddRange(data);
        return record.ToArray();
    }

    // A file of the 9404-byte header, the records, and a tree node over the records named by treeValues.
    private static void WriteDbx(string path, int headerSlot, List<byte[]> records, Func<List<long>, IEnumerable<long>> treeValues)
    {
        // Records follow the 9404 zero bytes, and each record's start offset is kept for
        // treeValues to choose from.
        var file = new List<byte>(new byte[9404]);
        var offsets = new List<long>();
        foreach (var record in records)
        {
            offsets.Add(file.Count);
            file.AddRange(record);
        }
        long tree = file.Count;
        var values = treeValues(offsets).ToList();
        // The tree node is 16 zero bytes, four bytes with the value count in the second, the count
        // again as a word, then each value as a word followed by 8 zero bytes.
        foreach (var word in new uint[] { 0, 0, 0, 0 })
            file.AddRange(BitConverter.GetBytes(word));
        file.AddRange(new byte[] { 0, (byte)values.Count, 0, 0 });
        file.AddRange(BitConverter.GetBytes((uint)values.Count));
        foreach (var value in values)
        {
            file.AddRange(BitConverter.GetBytes((uint)value));
            file.AddRange(new byte[8]);
        }
        var bytes = file.ToArray();
        // The tree node's offset is written as a word at byte headerSlot * 4 of the header, for
        // example byte 236 for slot 59.
        BitConverter.GetBytes((uint)tree).CopyTo(bytes, headerSlot * 4);
        File.WriteAllBytes(path, bytes);
    }

    private static byte[] Text(string s) => System.Text.Encoding.ASCII.GetBytes(s + "\0");

    [Fact]
    public void OutlookExpressInboxMessagesAreImportedWithTheirReadState()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-dbx-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        try
        {
            WriteDbx(Path.Combine(root, "folders.dbx"), 59, new List<byte[]>
            {
                Indexed((0, 1), (2, Text("Local Folders")), (5, Text("LocalStore"))),
                Indexed((0, 2), (1, 1), (2, Text("Inbox")), (3, Text("Inbox.dbx")), (5, Text("LocalStore")), (7, BitConverter.GetBytes(2u)), (9, BitConverter.GetBytes(1u))),
            }, offsets => offsets);

            var records = new List<byte[]>();
            var messages = new[] { "read one", "new one" }.Select(s => System.Text.Encoding.ASCII.GetBytes(
                "From: oe@example.org\r\nSubject: " + s + "\r\nDate: Fri, 11 Dec 2026 10:00:00 +0000\r\n\r\nbody\r\n")).ToList();
            // Each message body (a 16-byte segment header and the text) is followed by its info record.
            long at = 9404;
            for (int i = 0; i < messages.Count; i++)
            {
                var body = new List<byte>();
                foreach (var word in new uint[] { 0, (uint)messages[i].Length, (uint)messages[i].Length, 0 })
                    body.AddRange(BitConverter.GetBytes(word));
                body.AddRange(messages[i]);
                records.Add(body.ToArray());
                // Entry 4 holds at, which is still the offset where this body was appended. The
                // first message's entry 1 is 0x81 and the second's is 0x01, which matches the read
                // states asserted below.
                records.Add(Indexed((1, i == 0 ? 0x81 : 0x01), (4, (int)at), (0x12, BitConverter.GetBytes(DateTime.UtcNow.ToFileTimeUtc()))));
                // at moves past the body and its info record to where the next body will start.
                at += body.Count + records[records.Count - 1].Length;
            }
            // Only odd-indexed offsets, the info records, go into the tree; the bodies are reached
            // through each record's entry 4.
            WriteDbx(Path.Combine(root, "Inbox.dbx"), 57, records, offsets => offsets.Where((o, i) => i % 2 == 1));

            var importer = new RenriVel.Import.Dbx.Importer(root);
            var target = new ImportRecorder();
            importer.Import(CancellationToken.None, target, target);

            // Messages are collected under the folder name Inbox, which folders.dbx gives.
            var mails = target.In("Inbox").Cast<MailItem>().ToList();
            Assert.Equal(new[] { "read one", "new one" }, mails.Select(m => m.Envelope.Subject));
            Assert.Equal(new[] { true, false }, mails.Select(m => m.Flags.HasFlag(MailFlags.HasBeenRead)));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
