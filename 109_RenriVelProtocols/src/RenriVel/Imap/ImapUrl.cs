/*
 * Splits an IMAP URL into a mailbox path and the UIDVALIDITY, UID, SECTION and PARTIAL parameters
 * by walking the path segments Uri has already parsed. Ordinary segments are unescaped and joined
 * into the mailbox, parameter segments fill the fields instead, and the properties only expose
 * what the constructor stored.
 */
using System;
using System.Text;
using System.Globalization;

namespace RenriVel.Imap
{
	public class ImapUrl : Uri
	{
		private string mailbox;
		private uint uidValidity;
		private uint uid;
		private string section;
		private string partial;

		public ImapUrl(string url) : base(url)
		{
			StringBuilder result = new StringBuilder();

			#region URL parsing
			foreach (string segment in Segments)
			{
				int lastSemi = segment.LastIndexOf(';');
				int lastEq = segment.LastIndexOf('=');

				// A key needs both a semicolon and a later equals sign; for the segment
				// "INBOX;UIDVALIDITY=5/" the key is "UIDVALIDITY" and the value is "5", with the
				// trailing slash trimmed.
				if (lastSemi != -1 && lastEq > lastSemi)
				{
					string keyname = segment.Substring(lastSemi + 1, lastEq - lastSemi - 1);
					string keyvalue = segment.Substring(lastEq + 1).TrimEnd('/');
						
					if (String.Compare(keyname, "UIDVALIDITY", StringComparison.OrdinalIgnoreCase) == 0)
					{
						// The text before the semicolon stays part of the mailbox, so the example
						// adds "INBOX/"; uint.Parse throws on a value that is not numeric or is
						// out of range.
						result.Append(Uri.UnescapeDataString(segment.Substring(0, lastSemi)));
						result.Append('/');

						uidValidity = uint.Parse(keyvalue, CultureInfo.InvariantCulture);
						continue;
					}
					else if (lastSemi == 0)
					{
						// this is currently possible only at the end of mailbox path
						if (String.Compare(keyname, "UID", StringComparison.OrdinalIgnoreCase) == 0)
						{
							uid = uint.Parse(keyvalue, CultureInfo.InvariantCulture);
						}
						else if (String.Compare(keyname, "SECTION", StringComparison.OrdinalIgnoreCase) == 0)
						{
							section = keyvalue;
						}
						else if (String.Compare(keyname, "PARTIAL", StringComparison.OrdinalIgnoreCase) == 0)
						{
							partial = keyvalue;
						}
						// A segment that starts with a parameter never reaches the mailbox, even
						// when its key is not recognised; fields that are never found keep 0 or
						// null.
						continue;
					}
				}

				result.Append(Uri.UnescapeDataString(segment));
			}
			#endregion

			mailbox = result.ToString();
		}

		public string Mailbox
		{
			get { return mailbox; }
		}

		public uint UidValidity
		{
			get { return uidValidity; }
		}

		public uint Uid
		{
			get { return uid; }
		}

		public string Section
		{
			get { return section;}
		}

		public string Partial
		{
			get { return partial; }
		}
	}
}
