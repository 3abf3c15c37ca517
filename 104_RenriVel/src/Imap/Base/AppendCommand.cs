/*
 * Builds an APPEND command with four parameters: the folder name, the flags wrapped in
 * parentheses, the date-time as a quoted string and the message bytes as a literal. All overloads
 * lead to the string-flag constructor. An IMail passes on its MimeStructure, PrepareRawStream
 * turns a MIME part into one stream, and ImapFlags.FromMailFlags converts MailFlags with MailType
 * to the flag string.
 */
using System.IO;

using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Mail.Streams;

namespace RenriVel.Imap.Base
{
    public class AppendCommand : Command
    {
		/// <summary>
		/// The flags are wrapped as a plain string, so \Seen becomes (\Seen) and an empty string
		/// gives ().
		/// </summary>
		public AppendCommand(string folderName, string flags, string dateTime, Stream rawStream) 
			: base("APPEND", new FolderNameParameter(folderName), "("+flags+")", new QuotedParameter(dateTime), new LiteralParameter(rawStream))
        {
        }  
              
        public AppendCommand(string folderName, MailFlags flags, MailType type, string dateTime, Stream mailStream)
            : this(folderName, ImapFlags.FromMailFlags(flags, type), dateTime, mailStream)
        {
        }

        public AppendCommand(string folderName, MailFlags flags, MailType type, string dateTime, IMimePart mailStructure)
            : this(folderName, ImapFlags.FromMailFlags(flags, type), dateTime, PrepareRawStream(mailStructure))
        {            
        }

        public AppendCommand(string folderName, MailFlags flags, MailType type, string dateTime, IMail mail)
            : this(folderName, flags, type, dateTime, mail.MimeStructure)
        {
        }

        protected static Stream PrepareRawStream(IMimePart mailStructure)
        {
            AggregatedStream streamConnector = new AggregatedStream();
            streamConnector.AddStream(mailStructure.HeaderStream);
            streamConnector.AddStream(new MemoryStream(new byte[] { 13, 10 }));
            streamConnector.AddStream(mailStructure.EncodedStream);
            streamConnector.AddStream(new MemoryStream(new byte[] { 13, 10 }));
            return streamConnector;
        }
	}
}
