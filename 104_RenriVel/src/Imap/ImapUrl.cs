/*
 * Parses an IMAP URL by walking the Uri path segments. It builds the unescaped mailbox name and
 * extracts the UIDVALIDITY, UID, SECTION and PARTIAL parameters from the segments that carry them.
 */
using System.Globalization;
using System.Text;
using System;

namespace RenriVel.Imap {
	public class ImapUrl: Uri {
		private string mailbox;
		private uint uidValidity;
		private uint uid;
		private string section;
		private string partial;
		public ImapUrl(string url): base(url) {
			StringBuilder mailboxBuilder = new StringBuilder();
			foreach(string part in Segments) {
				int separator = part.LastIndexOf(';');
				int equals = part.LastIndexOf('=');
				// Only the last ;name=value in a segment is examined; a segment with no = after
				// its last ; is plain mailbox text.
				if(separator != -1 && equals > separator) {
					string name = part.Substring(separator + 1, equals - separator - 1);
					string value = part.Substring(equals + 1).TrimEnd(new char[]{'/'});
					if(string.Compare(name, "UIDVALIDITY", StringComparison.OrdinalIgnoreCase) == 0) {
						mailboxBuilder.Append(UnescapeDataString(part.Substring(0, separator)));
						mailboxBuilder.Append('/');
						// uint.Parse throws for a value that is not a plain decimal number or
						// exceeds the uint range.
						uidValidity = uint.Parse(value, CultureInfo.InvariantCulture);
					} else if(separator == 0) {
						// A segment that starts with ; is a pure parameter and adds nothing to the
						// mailbox, even when its name is not recognised.
						if(string.Compare(name, "UID", StringComparison.OrdinalIgnoreCase) == 0) {
							uid = uint.Parse(value, CultureInfo.InvariantCulture);
						} else if(string.Compare(name, "SECTION", StringComparison.OrdinalIgnoreCase) == 0) {
							section = value;
						} else if(string.Compare(name, "PARTIAL", StringComparison.OrdinalIgnoreCase) == 0) {
							partial = value;
						}
					} else {
						// An unrecognised parameter attached to mailbox text keeps the whole
						// segment, parameter included, in the mailbox.
						mailboxBuilder.Append(UnescapeDataString(part));
					}
				} else {
					mailboxBuilder.Append(UnescapeDataString(part));
				}
			}
			mailbox = mailboxBuilder.ToString();
		}
		public string Mailbox {
			get {
				return mailbox;
			}
		}
		public uint UidValidity {
			get {
				return uidValidity;
			}
		}
		public uint Uid {
			get {
				return uid;
			}
		}
		public string Section {
			get {
				return section;
			}
		}
	}
}
