/*
 * Builds and parses pipe-separated Spotlight identifiers: "type|account|oid" for items and
 * "type|account" for domains. It also gathers searchable text from mail. The list helpers split
 * names, addresses or text into tokens. Each token goes through an optional Preprocess filter,
 * which can rewrite or drop it, and is appended to the same list, which is returned for chaining.
 * The body reader takes text from the first body that has a downloaded or partially downloaded
 * plain or HTML part, and HTML is converted to plain text.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using RenriVel.Accounts;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Mac.Spotlight
{
	internal static class SpotlightExtensions
	{
		/// <summary>
		/// Domain ids carry the type prefix and account; the item ids below add the oid as a third
		/// field.
		/// </summary>
		public static string SpotlightDomainId_Mail(this IAccount account) => $"msg|{account.Configuration.ConfigurationUID}";
		public static string SpotlightDomainId_Events(this IAccount account) => $"evt|{account.Configuration.ConfigurationUID}";
		public static string SpotlightDomainId_Tasks(this IAccount account) => $"tsk|{account.Configuration.ConfigurationUID}";
		public static string SpotlightDomainId_Contacts(this IAccount account) => $"con|{account.Configuration.ConfigurationUID}";
		public static string SpotlightDomainId_Notes(this IAccount account) => $"not|{account.Configuration.ConfigurationUID}";

		public static string SpotlightId(this IMailRepositoryItem item) => $"msg|{item.AccountId}|{item.Oid}";
		public static string SpotlightDomainId(this IMailRepositoryItem item) => $"msg|{item.AccountId}";

		public static bool TryParseSpotlightId(this string self, out string itemType, out string accountId, out ulong oid)
		{
			// For example, "msg|A|42" gives type "msg", account "A" and oid 42. A wrong number of
			// fields (including an account containing '|') or a non-numeric oid returns false with
			// null strings and oid 0.
			var components = self.Split('|');
			if (components.Length == 3 && ulong.TryParse(components[2], out ulong parsedOid))
			{
				oid = parsedOid;
				itemType = components[0];
				accountId = components[1];
				return true;
			}

			oid = 0;
			itemType = null;
			accountId = null;
			return false;
		}

		#region Helper methods

		/// <summary>
		/// Default filter, which accepts every token unchanged, including empty ones.
		/// </summary>
		static bool Copy(string @in, out string @out)
		{
			@out = @in;
			return true;
		}

		/// <summary>
		/// Returning false drops the token; otherwise the out value is what gets added.
		/// </summary>
		public delegate bool Preprocess(string s, out string t);
		
		public static List<string> AddNames(this List<string> list, RenriVel.Mail.MailAddressCollection addresses, Preprocess preprocess = null)
		{
			preprocess = preprocess ?? Copy;

			foreach (var addr in addresses)
			{
				// A null name becomes an empty string, which still yields one empty token for the
				// filter; "Ann Lee" yields "Ann" and "Lee".
				var components = (addr.Name ?? "").Split(' ');

				foreach (var comp in components)
				{
					if (preprocess(comp, out string t))
						list.Add(t);
				}
			}

			return list;
		}

		public static List<string> AddAddresses(this List<string> list, RenriVel.Mail.MailAddressCollection addresses, Preprocess preprocess = null)
		{
			preprocess = preprocess ?? Copy;

			foreach (var addr in addresses)
			{
				// Addresses are also split on spaces, so an address without spaces yields a single
				// token.
				var components = (addr.Address ?? "").Split(' ');

				foreach (var comp in components)
				{
					if (preprocess(comp, out string t))
						list.Add(t);
				}
			}

			return list;
		}

		public static List<string> AddWords(this List<string> list, string text, Preprocess preprocess = null)
		{
			preprocess = preprocess ?? Copy;

			// Adjacent separators produce empty tokens: "a, b" gives "a", "" and "b", and the
			// default filter keeps all three.
			var components = text.Split(new char[] { ' ', '\t', '\r', '\n', '.', ',', ';', ':', '-' });
			foreach (var comp in components)
			{
				if (preprocess(comp, out string t))
					list.Add(t);
			}

			return list;
		}

		public static List<string> AddAttachmentNames(this List<string> names, IMimePart mimePart)
		{
			// Linked resources are skipped. For each other part, the display name, file name and
			// raw file name are each added only when non-empty and different from the names
			// already added for that part.
			mimePart.TraverseAttachments("root", null, (string path, IMimePart part, IMimePart root, bool isLinkedResource) => 
			{
				if (isLinkedResource)
					return;

				var info = new MimePartAttachment(part, null, null);

				if (!string.IsNullOrEmpty(info.DisplayName))
					names.Add(info.DisplayName);

				if (info.DisplayName != info.FileName && !string.IsNullOrEmpty(info.FileName))
					names.Add(info.FileName);

				if (info.RawFileName != info.DisplayName && info.RawFileName != info.FileName && !string.IsNullOrEmpty(info.RawFileName))
					names.Add(info.RawFileName);
			}, null, null);

			return names;
		}

		#endregion

		#region Read Mail Contents
		public static string DownloadedContentAsPlainText(this IMailRepositoryItem mail)
		{
			// Order sets preference: within each body, plain text is tried before HTML.
			var mediaTypes = new string[] { "text/plain", "text/html" };
			var plainText = mail.Structure.ReadDownloadedContent(mediaTypes, out string mediaType);

			// HTML is detected by the media type suffix; null is returned when no downloaded text
			// part was found.
			if (mediaType != null && plainText != null && mediaType.EndsWith("html", StringComparison.OrdinalIgnoreCase))
				return HtmlConversion.HtmlConversion.MakePlainText(plainText);
			else
				return plainText;
		}

		public static string ReadDownloadedContent(this IMimePart mimePart, string[] preferredTypes, out string mediaType)
		{
			mediaType = null;

			// The first body with any acceptable part wins, even if a later body has plain text
			// where this one only has HTML.
			foreach (var body in new MailView(mimePart, null).Bodies)
			{
				foreach (var mediaKind in preferredTypes)
				{
					var part = body.GetBestRepresentation(new string[] { mediaKind });
					if (part == null)
						continue;

					var downloadState = part.GetDownloadState();
					// Parts that are neither downloaded nor partially downloaded are skipped;
					// partially downloaded ones are read as well.
					if (downloadState != Storage.Mail.MailDownloadState.Downloaded && downloadState != Storage.Mail.MailDownloadState.PartiallyDownloaded)
						continue;

					mediaType = part.ContentType.MediaType;

					// Decodes using the part's declared charset; disposing the reader also
					// disposes the content stream.
					using (var reader = new System.IO.StreamReader(part.ContentStream, CharsetEncoding.GetEncoding(part.ContentType.CharSet)))
					{
						return reader.ReadToEnd();
					}
				}
			}

			return null;
		}
		#endregion
	}
}
