/*
 * Loads named sets of URL-matching regular expressions from an XML document and reports which
 * provider name a given URL matches. It also provides a WebClient subclass that applies a
 * per-request timeout, and data types for update checks that carry downloadable file entries and
 * their version history. RefreshProviders fills the shared provider table and MatchURL reads it.
 * Both lock that table, so a lookup never sees a reload halfway through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;

namespace RenriVel.Utils
{
	public static class TrackingPixelProviders
	{
		private static readonly RegexOptions regexOptionsToApply = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled;
		private static readonly Dictionary<string, Regex[]> providers = new Dictionary<string, Regex[]>();

		/// <summary>
		/// If the file cannot be opened, the IOException is swallowed and the current providers
		/// stay as they were.
		/// </summary>
		public static void RefreshProviders(string fileName)
		{
			try
			{
				using FileStream fileStream = File.OpenRead(fileName);
				RefreshProviders(fileStream);
			}
			catch (IOException)
			{
			}
		}

		public static void RefreshProviders(Stream stream)
		{
			lock (providers)
			{
				// Clearing first drops providers that are absent from the new document; if loading
				// then throws, the table is left empty.
				providers.Clear();
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(stream);
				XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//TrackingPixelServices/Provider");
				if (xmlNodeList == null)
				{
					return;
				}
				foreach (XmlNode item in xmlNodeList)
				{
					string innerText = item.SelectSingleNode("Name")?.InnerText;
					if (string.IsNullOrEmpty(innerText))
					{
						continue;
					}
					// Only RegEx children marked IsPcre='false' are compiled; a provider with none
					// of them gets an empty array and never matches.
					XmlNodeList xmlNodeList2 = item.SelectNodes("RegEx[@IsPcre='false']");
					Regex[] value = ((xmlNodeList2 == null) ? null : xmlNodeList2.Cast<XmlNode>().Select((XmlNode n) => new Regex(n.InnerText, regexOptionsToApply)).ToArray<Regex>()) ?? Array.Empty<Regex>();
					// A duplicate provider name overwrites the earlier entry, so the last one in
					// the document wins.
					providers[innerText] = value;
				}
			}
		}

		public static string MatchURL(string url)
		{
			lock (providers)
			{
				// With no match, FirstOrDefault yields a default pair whose Key is null; with
				// several matches, the winner is the first in the dictionary's enumeration order.
				KeyValuePair<string, Regex[]> keyValuePair = providers.FirstOrDefault((KeyValuePair<string, Regex[]> p) => p.Value.Any((Regex r) => r.Match(url).Success));
				return keyValuePair.Key;
			}
		}
	}

	public class WebClientWithTimeout : WebClient
	{
		private int timeout;

		/// <summary>
        /// timeout value in milliseconds
		/// </summary>
		public int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}

		public WebClientWithTimeout()
		{
			// The default is 30000 ms, or 30 seconds.
			timeout = 30000;
		}

		public WebClientWithTimeout(int timeout)
		{
			this.timeout = timeout;
		}

		/// <summary>
		/// Each request reads Timeout when it is created, so changing the property affects only
		/// later requests.
		/// </summary>
		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest webRequest = base.GetWebRequest(address);
			webRequest.Timeout = timeout;
			return webRequest;
		}
	}
}

namespace RenriVel.Updates
{
	public class UpdateCheckFinishedEventArgs : EventArgs
	{
		public UpdateInfo UpdateInfo { get; private set; }

		public UpdateCheckFinishedEventArgs(UpdateInfo updateInfo)
		{
			UpdateInfo = updateInfo;
		}
	}

	public class UpdateFileItem : IComparable<UpdateFileItem>
	{
		public readonly int ShowOrder;

		public readonly Version Version;

		public readonly int Size;

		public readonly string Url;

		public readonly string LocalFileName;

		public readonly List<VersionHistoryItem> History;

		public readonly Version LocalVersion;

        private string _RecentHistory;
		public string TemporaryFileName;

		public string RecentHistory
		{
			get
			{
				// The text is built once and then cached, but an empty result is rebuilt on every
				// read. For example, with local version 1.2 and history entries 1.1, 1.3 and 1.4,
				// only 1.3 and 1.4 are appended, in list order; if no entry is newer, the result
				// is null.
				if (string.IsNullOrEmpty(_RecentHistory))
				{
					// generate from history
					foreach (VersionHistoryItem item in History)
						if (item.Version > LocalVersion)
							_RecentHistory += string.Format("{0}     ({1})\n{2}\n\n", item.Caption, item.ReleaseDate, item.Text.Trim());
				}
				return _RecentHistory;
			}
		}

		public UpdateFileItem(int showOrder, Version version, int size, string url, string localFileName, List<VersionHistoryItem> history, Version localVersion, string temporaryFileName)
		{
			this.ShowOrder = showOrder;
			this.Version = version;
			this.Size = size;
			this.Url = url;
			this.LocalFileName = localFileName;
			this.History = history;
			LocalVersion = localVersion;
			TemporaryFileName = temporaryFileName;
		}

		//Implementation of interface IComparable
		public int CompareTo(UpdateFileItem other)
		{
			// Sorting goes ascending by ShowOrder, and a null other counts as equal.
			return (other != null) ? ShowOrder.CompareTo(other.ShowOrder) : 0;
		}
	}

	public class UpdateInfo
	{
		public string Version { get; set; }

		public List<UpdateFileItem> Files { get; set; }

		public UpdateInfo(string version, List<UpdateFileItem> files)
		{
			Version = version;
			Files = files;
		}
	}

	public class VersionHistoryItem : IComparable<VersionHistoryItem>
	{
		public readonly Version Version;

		public readonly string Caption;

		public readonly DateTime ReleaseDate;

		public readonly string Text;

		public VersionHistoryItem(Version version, string caption, DateTime releaseDate, string text)
		{
			this.Version = version;
			this.Caption = caption;
			this.ReleaseDate = releaseDate;
			this.Text = text;
		}

		//Implementation of interface IComparable
		public int CompareTo(VersionHistoryItem other)
		{
			// The operands are reversed so that sorting puts the newest version first, for example
			// 2.0 before 1.5.
			return (other != null) ? other.Version.CompareTo(Version) : 0;
		}
	}
}
