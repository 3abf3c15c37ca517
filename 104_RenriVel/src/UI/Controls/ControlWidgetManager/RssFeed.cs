using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;

namespace Rss
{
	/// <summary>
	/// A news feed read from a URL: an RSS 2.0 document gives one channel per &lt;channel&gt;, an
	/// Atom document one channel holding its entries.
	/// </summary>
	public class RssFeed
	{
		private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";

		private RssFeed(string url)
		{
			Url = url;
		}

		/// <summary>
		/// The address the feed was read from.
		/// </summary>
		public string Url { get; }

		public List<RssChannel> Channels { get; } = new List<RssChannel>();

		/// <summary>
		/// Downloads and parses the feed. It blocks while downloading, so call it off the UI
		/// thread.
		/// </summary>
		public static RssFeed Read(string url, Func<HttpClient> createHttpClient)
		{
			string text;
			HttpClient client = createHttpClient();
			try
			{
				text = client.GetStringAsync(url).GetAwaiter().GetResult();
			}
			finally
			{
				client.Dispose();
			}

			return Parse(url, XDocument.Parse(text));
		}

		private static RssFeed Parse(string url, XDocument document)
		{
			var feed = new RssFeed(url);
			XElement? root = document.Root;
			if (root == null)
				return feed;

			if (root.Name == Atom + "feed")
			{
				var channel = new RssChannel(Value(root, Atom + "title"));
				foreach (XElement entry in root.Elements(Atom + "entry"))
				{
					XElement? link = entry.Elements(Atom + "link")
						.FirstOrDefault(l => (string?)l.Attribute("rel") is null or "alternate");
					channel.Items.Add(new RssItem(
						Value(entry, Atom + "title"),
						ToUri((string?)link?.Attribute("href"), url),
						Value(entry, Atom + "summary") ?? Value(entry, Atom + "content"),
						ToDate(Value(entry, Atom + "published") ?? Value(entry, Atom + "updated"))));
				}
				feed.Channels.Add(channel);
				return feed;
			}

			// RSS 2.0 (and 0.9x): <rss><channel><item/>...</channel></rss>; RSS 1.0 keeps its items
			// beside the channel, so items are looked for under the root as well.
			IEnumerable<XElement> channels = root.Name.LocalName == "channel"
				? new[] { root }
				: root.Elements().Where(e => e.Name.LocalName == "channel");
			foreach (XElement channelElement in channels)
			{
				var channel = new RssChannel(LocalValue(channelElement, "title"));
				IEnumerable<XElement> items = channelElement.Elements().Where(e => e.Name.LocalName == "item");
				if (!items.Any())
					items = root.Elements().Where(e => e.Name.LocalName == "item");
				foreach (XElement item in items)
				{
					channel.Items.Add(new RssItem(
						LocalValue(item, "title"),
						ToUri(LocalValue(item, "link"), url),
						LocalValue(item, "description"),
						ToDate(LocalValue(item, "pubDate") ?? LocalValue(item, "date"))));
				}
				feed.Channels.Add(channel);
			}
			return feed;
		}

		private static string? Value(XElement parent, XName name) => parent.Element(name)?.Value;

		private static string? LocalValue(XElement parent, string localName) =>
			parent.Elements().FirstOrDefault(e => e.Name.LocalName == localName)?.Value;

		private static Uri? ToUri(string? link, string feedUrl)
		{
			if (string.IsNullOrWhiteSpace(link))
				return null;
			if (Uri.TryCreate(link.Trim(), UriKind.Absolute, out Uri? absolute))
				return absolute;
			// A relative link is taken relative to the feed's own address.
			return Uri.TryCreate(feedUrl, UriKind.Absolute, out Uri? baseUri) && Uri.TryCreate(baseUri, link.Trim(), out Uri? resolved)
				? resolved
				: null;
		}

		/// <summary>
		/// RFC 822 dates (RSS) and ISO 8601 dates (Atom, Dublin Core) in local time;
		/// DateTime.MinValue when there is none or it cannot be read.
		/// </summary>
		private static DateTime ToDate(string? text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return DateTime.MinValue;
			return DateTimeOffset.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTimeOffset date)
				? date.LocalDateTime
				: DateTime.MinValue;
		}
	}

	public class RssChannel
	{
		public RssChannel(string? title)
		{
			Title = title ?? string.Empty;
		}

		public string Title { get; }

		public List<RssItem> Items { get; } = new List<RssItem>();
	}

	public class RssItem
	{
		public RssItem(string? title, Uri? link, string? description, DateTime pubDate)
		{
			Title = title ?? string.Empty;
			Link = link;
			Description = description ?? string.Empty;
			PubDate = pubDate;
		}

		public string Title { get; }

		public Uri? Link { get; }

		public string Description { get; }

		/// <summary>
		/// Publication date in local time, or DateTime.MinValue when the item has none.
		/// </summary>
		public DateTime PubDate { get; }
	}
}
