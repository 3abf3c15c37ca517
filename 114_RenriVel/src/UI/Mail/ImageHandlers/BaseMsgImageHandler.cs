/*
 * Resolves an image reference inside a displayed message to one of that message's MIME parts, then
 * serves the part's content stream and a display name. Subclasses supply the MailView through
 * GetMailView. Each GetDataStream and GetName call looks the part up again. A null view or an
 * unresolved reference gives a null stream and an empty name.
 */
using System;
using System.IO;

using RenriVel.Mail;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Mail.ImageHandlers {
	public abstract class BaseMsgImageHandler : IImageHandler {
		protected string uri;
		protected IMail mail;

		public BaseMsgImageHandler(string uri) {
			this.uri = uri;
		}

		public BaseMsgImageHandler(string uri, IMail mail) {
			this.uri = uri;
			this.mail = mail;
		}

		#region IImageHandler Members

		public Stream GetDataStream() {
			return FindPart()?.ContentStream;
		}

		public void CloseDataStream(Stream stream) {

		}

		public string GetName() {
			IMimePart attachment = FindPart();
			// The name comes from the disposition file name first, then the content-type name,
			// then the unnamed-attachment text plus the subtype, so an unnamed image/png part ends
			// in .png.
			if (!string.IsNullOrEmpty(attachment?.ContentDisposition?.FileName))
				return attachment.ContentDisposition.FileName;
			if (attachment?.ContentType != null) {
				if (string.IsNullOrEmpty(attachment.ContentType.Name))
					return Controls_base.UnnamedAttachment + "." + attachment.ContentType.Subtype;
				return attachment.ContentType.Name;
			}
			return string.Empty;
		}

		#endregion

		private IMimePart FindPart() {
			MailView view = GetMailView();
			// Only the last path segment is inspected. References starting with attachment: must
			// also resolve to image or font content, while cid: lookups return the part without
			// that check.
			if (view != null && Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out Uri relativeUri) && relativeUri.Segments.Length > 0) {
				string segment = relativeUri.Segments[^1];
				if (segment.StartsWith("attachment:", StringComparison.Ordinal)) {
					if (view.TryResolveResourceUri(segment, out IMimePart part) && BaseUtils.IsEmbeddedContent(part))
						return part;
				}
				else if (segment.StartsWith("cid:", StringComparison.Ordinal)) {
					return view.GetMimePartByContentId(segment["cid:".Length..]);
				}
				else if (segment.StartsWith("viewable", StringComparison.Ordinal) && view.Bodies.Count > 0) {
					IMimePart part = view.Bodies[0].GetBestRepresentation(Array.Empty<string>());
					if (part?.ContentType?.Type == "image")
						return part;
				}
				else if (relativeUri.Scheme.Equals("cid", StringComparison.Ordinal)) {
					return view.GetMimePartByContentId(segment);
				}
			}
			return null;
		}

		protected abstract MailView GetMailView();
	}
}
