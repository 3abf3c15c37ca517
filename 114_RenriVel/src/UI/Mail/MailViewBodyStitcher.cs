/*
 * Builds one HTML document out of a mail view's display parts when the view yields more than one
 * text or image part, so that they show in sequence. The public Try methods gather parts through
 * TryGetBodyParts, some keep only the plain or the html subtype, and they wrap the result in
 * SequentialBodyDisplayInformation. That object hands out an AsyncStream, which defers composition
 * to its first read. ComposeContent then renders each text part through the html or plain handler,
 * splits its markup and styles through HtmlStyleWrapper, and writes each image as an img element
 * inside a single head and body.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Schedule.Imip;
using RenriVel.Streams;

namespace RenriVel.UI.Mail;
internal static class MailViewBodyStitcher {
	/// <summary>
	/// Fails unless TryGetBodyParts finds at least two parts. preferPlain both orders the media
	/// types passed to GetDisplayParts and sets makePlain for html rendering.
	/// </summary>
	public static bool TryCreateDisplayInformation(MailView view, bool preferPlain, string cssStyle,
		bool detectLinks, [NotNullWhen(true)] out IDisplayInformation? displayInformation) {
		displayInformation = null;
		if (!TryGetBodyParts(view, preferPlain, out List<BodyPart>? parts))
			return false;
		displayInformation = new SequentialBodyDisplayInformation(parts.ToArray(), preferPlain, cssStyle, detectLinks);
		return true;
	}
	public static bool TryCreatePlainDisplayInformation(MailView view, string cssStyle,
		bool detectLinks, [NotNullWhen(true)] out IDisplayInformation? displayInformation) {
		displayInformation = null;
		// Needs at least two parts whose subtype is plain. A view with one text/plain part and an
		// image returns false here, even though TryGetBodyParts succeeds. Image parts are left out
		// because of the subtype filter.
		if (!TryGetBodyParts(view, true, out List<BodyPart>? parts) ||
			parts.Count(p => p.MimePart.ContentType.Subtype.Equals("plain", StringComparison.OrdinalIgnoreCase)) <= 1)
			return false;
		displayInformation = new SequentialBodyDisplayInformation(
			parts.Where(p => p.MimePart.ContentType.Subtype.Equals("plain", StringComparison.OrdinalIgnoreCase)).ToArray(),
			true, cssStyle, detectLinks);
		return true;
	}
	public static bool TryGetPlainBodyParts(MailView view, [NotNullWhen(true)] out IMimePart[]? plainParts) {
		plainParts = null;
		if (!TryGetBodyParts(view, true, out List<BodyPart>? parts) ||
			parts.Count(p => p.MimePart.ContentType.Subtype.Equals("plain", StringComparison.OrdinalIgnoreCase)) <= 1)
			return false;
		// Returns the raw MIME parts rather than display information, and keeps only text-kind
		// parts with the plain subtype.
		plainParts = parts.Where(p => p.Kind == BodyPartKind.Text &&
			p.MimePart.ContentType.Subtype.Equals("plain", StringComparison.OrdinalIgnoreCase))
			.Select(p => p.MimePart).ToArray();
		return true;
	}
	public static bool TryCreateHtmlDisplayInformation(MailView view, string cssStyle,
		bool detectLinks, [NotNullWhen(true)] out IDisplayInformation? displayInformation) {
		displayInformation = null;
		// Works like the plain variant but orders html first and needs at least two html-subtype
		// parts; makePlain is passed as false.
		if (!TryGetBodyParts(view, false, out List<BodyPart>? parts) ||
			parts.Count(p => p.MimePart.ContentType.Subtype.Equals("html", StringComparison.OrdinalIgnoreCase)) <= 1)
			return false;
		displayInformation = new SequentialBodyDisplayInformation(
			parts.Where(p => p.MimePart.ContentType.Subtype.Equals("html", StringComparison.OrdinalIgnoreCase)).ToArray(),
			false, cssStyle, detectLinks);
		return true;
	}
	private static bool TryGetBodyParts(MailView view, bool preferPlain, out List<BodyPart> parts) {
		parts = new List<BodyPart>();
		foreach (IMimePart mimePart in view.GetDisplayParts(preferPlain ? preferPlainMimeParts : preferHtmlMimeParts)) {
			if (mimePart.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase)) {
				parts.Add(new BodyPart(mimePart, BodyPartKind.Text, null));
				continue;
			}
			if (mimePart.ContentType.Type.Equals("image", StringComparison.OrdinalIgnoreCase) &&
				view.TryGetResourceUri(mimePart, out string source))
				parts.Add(new BodyPart(mimePart, BodyPartKind.Image, source));
		}
		return parts.Count > 1;
	}
	/// <summary>
	/// makePlain only affects the html handler. The empty CSS provider keeps per-part CSS out, so
	/// cssStyle is applied once in the combined head.
	/// </summary>
	private static IDisplayInformation CreateTextDisplayInformation(IMimePart part, bool makePlain, bool detectLinks) {
		if (part.ContentType.MediaType.Equals("text/html", StringComparison.OrdinalIgnoreCase))
			return new TextHtmlHandler(EmptyMailCssProvider.Instance).GetDisplayInformationWithoutStyle(part, makePlain, detectLinks);
		return new TextPlainHandler().GetDisplayInformationWithoutStyle(part);
	}
	private readonly struct BodyPart {
		public BodyPart(IMimePart mimePart, BodyPartKind kind, string source) {
			MimePart = mimePart;
			Kind = kind;
			// A null source becomes empty, so WriteImage never receives null.
			Source = source ?? string.Empty;
		}
		public IMimePart MimePart { get; }
		public BodyPartKind Kind { get; }
		public string Source { get; }
	}
	private enum BodyPartKind {
		Text,
		Image
	}
	/// <summary>
	/// Always reports HTML in UTF-8 whatever makePlain is, because the composed output is always an
	/// html wrapper. Each ContentStream access builds a new AsyncStream, and each one composes the
	/// content on its own.
	/// </summary>
	private sealed class SequentialBodyDisplayInformation : IInlinePgpDisplayInformation {
		public SequentialBodyDisplayInformation(BodyPart[] parts, bool makePlain, string cssStyle, bool detectLinks) {
			this.parts = parts;
			this.makePlain = makePlain;
			this.cssStyle = cssStyle;
			this.detectLinks = detectLinks;
		}
		public string ContentType => "text/html; charset=utf-8";
		public string MediaType => "text/html";
		public string CharSet => "utf-8";
		public bool IsPlain => false;
		/// <summary>The whole body composed from its parts, never one alternative among others.</summary>
		public double AlternativeScore => 0;
		public Stream ContentStream => new AsyncStream(parts, cssStyle, makePlain, detectLinks, null);
		/// <summary>
		/// The callback reaches every text part whose display information supports inline PGP
		/// blocks.
		/// </summary>
		public Stream GetContentStreamAndPgpBlocks(Func<string, Task<string>> pgpTextCallback) {
			return new AsyncStream(parts, cssStyle, makePlain, detectLinks, pgpTextCallback);
		}
		private readonly BodyPart[] parts;
		private readonly bool makePlain;
		private readonly string cssStyle;
		private readonly bool detectLinks;
	}
	/// <summary>
	/// A read-only, non-seekable stream. Length and Position report 0 because nothing is composed
	/// until the first read. After that, all reads are served from the one cached composed stream.
	/// </summary>
	private sealed class AsyncStream : Stream {
		public AsyncStream(BodyPart[] parts, string cssStyle, bool makePlain, bool detectLinks,
			Func<string, Task<string>> pgpTextCallback) {
			this.parts = parts;
			this.cssStyle = cssStyle;
			this.makePlain = makePlain;
			this.detectLinks = detectLinks;
			this.pgpTextCallback = pgpTextCallback;
		}
		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => false;
		public override long Length => 0;
		public override long Position {
			set => throw new IOException();
			get => 0;
		}
		public override void Flush() {
			throw new IOException();
		}
		public int Read(Span<byte> buffer) {
			return GetContentStream().Read(buffer);
		}
		public override int Read(byte[] buffer, int offset, int count) {
			return Read(buffer.AsSpan(offset, count));
		}
		public override int ReadByte() {
			Span<byte> buffer = stackalloc byte[1];
			return Read(buffer) == 0 ? -1 : buffer[0];
		}
		public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) {
			// Fast path once content exists: the already composed in-memory stream is read
			// synchronously.
			if (contentStream != null)
				return new ValueTask<int>(contentStream.Read(buffer.Span));
			return ReadAsyncCore(buffer, cancellationToken);
		}
		public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) {
			return ReadAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();
		}
		protected override void Dispose(bool disposing) {
			if (disposing)
				contentStream?.Dispose();
			base.Dispose(disposing);
		}
		public override long Seek(long offset, SeekOrigin origin) {
			throw new IOException();
		}
		public override void SetLength(long value) {
			throw new IOException();
		}
		public override void Write(byte[] buffer, int offset, int count) {
			throw new IOException();
		}
		private async ValueTask<int> ReadAsyncCore(Memory<byte> buffer, CancellationToken cancellationToken) {
			ScatteredMemoryStream stream = await GetContentStreamAsync(cancellationToken).ConfigureAwait(false);
			return stream.Read(buffer.Span);
		}
		/// <summary>
		/// If no async composition has started, the content is composed inline while holding the
		/// lock. Otherwise the method blocks on the shared task after releasing the lock, so the
		/// task's own work is not held up by this caller.
		/// </summary>
		private ScatteredMemoryStream GetContentStream() {
			lock (instanceLock) {
				if (contentStream != null)
					return contentStream;
				if (contentStreamTask == null) {
					contentStream = ComposeContent(parts, cssStyle, makePlain, detectLinks, pgpTextCallback, CancellationToken.None);
					return contentStream;
				}
			}
			return contentStreamTask.GetAwaiter().GetResult();
		}
		/// <summary>
		/// The first async caller starts composition on the thread pool and later callers share
		/// that task. Only the first caller's token is observed by the shared composition.
		/// </summary>
		private Task<ScatteredMemoryStream> GetContentStreamAsync(CancellationToken cancellationToken) {
			lock (instanceLock) {
				if (contentStream != null)
					return Task.FromResult(contentStream);
				if (contentStreamTask == null) {
					contentStreamTask = Task.Run(() => {
						contentStream = ComposeContent(parts, cssStyle, makePlain, detectLinks, pgpTextCallback, cancellationToken);
						return contentStream;
					}, cancellationToken);
				}
				return contentStreamTask;
			}
		}
		private ScatteredMemoryStream contentStream;
		private Task<ScatteredMemoryStream> contentStreamTask;
		private readonly BodyPart[] parts;
		private readonly string cssStyle;
		private readonly bool makePlain;
		private readonly bool detectLinks;
		private readonly Func<string, Task<string>> pgpTextCallback;
		private readonly object instanceLock = new();
	}
	/// <summary>
	/// Body markup and style text go to separate streams so styles from all parts can be gathered
	/// into the head before the body is written. Both writers leave their streams open so the
	/// streams can be copied afterwards.
	/// </summary>
	private static ScatteredMemoryStream ComposeContent(BodyPart[] parts, string cssStyle, bool makePlain,
		bool detectLinks, Func<string, Task<string>> pgpTextCallback, CancellationToken cancellationToken) {
		ScatteredMemoryStream bodyStream = new ScatteredMemoryStream();
		ScatteredMemoryStream cssStream = new ScatteredMemoryStream();
		using StreamWriter bodyWriter = new StreamWriter(bodyStream, Encoding.UTF8, -1, true);
		using StreamWriter styleWriter = new StreamWriter(cssStream, Encoding.UTF8, -1, true);
		string style = cssStyle ?? string.Empty;
		foreach (BodyPart part in parts) {
			// Parts identified as iMIP by their header are left out of the composed body.
			if (ImipProcessor.IsImipByHeader(part.MimePart))
				continue;
			cancellationToken.ThrowIfCancellationRequested();
			if (part.Kind == BodyPartKind.Image) {
				WriteImage(bodyWriter, part.Source);
				continue;
			}
			// The PGP-aware stream is used only when the display supports it and a callback was
			// given; otherwise the plain content stream is used.
			IDisplayInformation display = CreateTextDisplayInformation(part.MimePart, makePlain, detectLinks);
			using Stream source = display is IInlinePgpDisplayInformation pgpDisplay && pgpTextCallback != null ?
				pgpDisplay.GetContentStreamAndPgpBlocks(pgpTextCallback) : display.ContentStream;
			using StreamReader reader = new StreamReader(source, Encoding.UTF8, true);
			// Each part's decoded text is processed with the shared style, and output is split
			// between the body writer and the style writer.
			RenriVel.Utils.HtmlStyleWrapper.ProcessHtml(reader, style, bodyWriter, styleWriter, cancellationToken);
		}
		// Flushing first matters: unflushed style text would leave cssStream.Position at 0, and
		// the head check below would drop the collected styles.
		bodyWriter.Flush();
		styleWriter.Flush();
		ScatteredMemoryStream result = new ScatteredMemoryStream();
		using StreamWriter resultWriter = new StreamWriter(result, Encoding.UTF8, -1, true);
		resultWriter.Write("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\" />");
		// A style element is written only when the caller's CSS is non-empty or the parts produced
		// style text. With null cssStyle and no collected styles, the head holds only the meta
		// tag.
		if (!string.IsNullOrEmpty(cssStyle) || cssStream.Position > 0) {
			resultWriter.Write("<style type=\"text/css\">");
			if (!string.IsNullOrEmpty(cssStyle)) {
				resultWriter.Write(cssStyle);
				resultWriter.Write("\r\n");
			}
			// The writer must be flushed before raw bytes are copied in. Otherwise its buffered
			// text would land after the copied CSS and break the element order.
			resultWriter.Flush();
			cssStream.Position = 0;
			cssStream.WriteTo(result);
			resultWriter.Write("</style>");
		}
		resultWriter.Write("</head><body>");
		resultWriter.Flush();
		// Both buffers were left at their end by writing, so each is rewound before being copied.
		bodyStream.Position = 0;
		bodyStream.WriteTo(result);
		resultWriter.Write("</body></html>");
		resultWriter.Flush();
		// Rewound so the first Read starts at the beginning of the document.
		result.Position = 0;
		return result;
	}
	private static void WriteImage(TextWriter writer, string source) {
		// The source is written as an escaped attribute value. The inline style scales wide images
		// down to the container width and keeps their aspect ratio.
		writer.Write("<div class=\"renrilio-sequential-image\"><img src=\"");
		HtmlConversion.HtmlConversion.WriteAsEscapedHtmlAttributeValue(writer, source.AsSpan());
		writer.Write("\" style=\"max-width: 100%; height: auto;\"></div>");
	}
	/// <summary>
	/// Returns empty CSS for every type, so handlers emit no stylesheet of their own.
	/// </summary>
	private sealed class EmptyMailCssProvider : MailCssProvider {
		public static EmptyMailCssProvider Instance { get; } = new EmptyMailCssProvider();

		public override string GetCssText(MailCssType type) {
			return string.Empty;
		}
	}
	/// <summary>
	/// Media type orderings passed to GetDisplayParts. The first entry is the preferred
	/// alternative.
	/// </summary>
	private static readonly string[] preferPlainMimeParts = {
		"text/plain",
		"text/html"
	};
	private static readonly string[] preferHtmlMimeParts = {
		"text/html",
		"text/plain"
	};
}
