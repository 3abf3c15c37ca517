/*
 * Wraps a stored template item so that each property reads from and writes to that item, and each
 * setter also sends the one changed field to the repository once the item has a positive Oid.
 * Colors are kept as ARGB integers and converted to and from Color on every access. Attachments
 * are exposed as AttachmentComposer objects built afresh from the stored items and split by
 * whether they carry a content id. The extension methods turn a template either into JavaScript
 * that applies its stylesheet, body style and body HTML to a loaded document, or into a standalone
 * HTML page.
 */
using RenriVel.Attachments;
using RenriVel.Storage.Data;
using RenriVel.Storage.Template.Data;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace RenriVel.UI.Mail
{
	public partial class Template
	{
		/// <summary>
		/// Bit flags that are combined with OR: All (7) is Background | Foreground | Font (1 | 2 |
		/// 4), and GetBodyStylesWithoutBackground passes Foreground | Font (6).
		/// </summary>
		[Flags]
		public enum TemplateStyleType
		{
			None = 0,
			Background = 1,
			Foreground = 2,
			Font = 4,
			All = 7
		}

		public string Name
		{
			get
			{
				return DataObject.Name;
			}
			set
			{
				DataObject.Name = value;

				// Write-back happens only for items with a positive Oid and an attached
				// repository. Otherwise the change stays on the data object. The string names the
				// single field to update.
				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "name");
			}
		}

		public string Body
		{
			get
			{
				return DataObject.Body;
			}
			set
			{
				DataObject.Body = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "body");
			}
		}

		public bool AllowEdit
		{
			get
			{
				return DataObject.AllowEdit;
			}
			set
			{
				DataObject.AllowEdit = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "allowEdit");
			}
		}

		public string Styles
		{
			get
			{
				return DataObject.Styles;
			}
			set
			{
				DataObject.Styles = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "styles");
			}
		}

		public string To
		{
			get
			{
				return DataObject.To;
			}
			set
			{
				DataObject.To = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "addr_to");
			}
		}

		public string Cc
		{
			get
			{
				return DataObject.Cc;
			}
			set
			{
				DataObject.Cc = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "addr_cc");
			}
		}

		public string Bcc
		{
			get
			{
				return DataObject.Bcc;
			}
			set
			{
				DataObject.Bcc = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "addr_bcc");
			}
		}

		public string Subject
		{
			get
			{
				return DataObject.Subject;
			}
			set
			{
				DataObject.Subject = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "subject");
			}
		}

		public string FontFamily
		{
			get
			{
				return DataObject.FontFamily;
			}
			set
			{
				DataObject.FontFamily = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "fontFamily");
			}
		}

		public int FontSize
		{
			get
			{
				return DataObject.FontSize;
			}
			set
			{
				DataObject.FontSize = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "fontSize");
			}
		}

		public bool FontIsBold
		{
			get
			{
				return DataObject.FontIsBold;
			}
			set
			{
				DataObject.FontIsBold = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "fontIsBold");
			}
		}

		public bool FontIsItalic
		{
			get
			{
				return DataObject.FontIsItalic;
			}
			set
			{
				DataObject.FontIsItalic = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "fontIsItalic");
			}
		}

		public Color? TextColor
		{
			get
			{
				if (DataObject.TextColor == null)
					return null;

				// The stored value is the full ARGB integer, so alpha survives the round trip
				// through ToArgb and FromArgb.
				return Color.FromArgb(DataObject.TextColor.Value);
			}
			set
			{
				// Assigning null clears the stored color instead of storing a default color.
				DataObject.TextColor = (value == null) ? null : value.Value.ToArgb();

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "textColor");
			}
		}

		public Color? BackgroundColor
		{
			get
			{
				if (DataObject.BackgroundColor == null)
					return null;

				return Color.FromArgb(DataObject.BackgroundColor.Value);
			}
			set
			{
				DataObject.BackgroundColor = (value == null) ? (int?)null : value.Value.ToArgb();

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "backgroundColor");
			}
		}

		public string? BackgroundImage
		{
			get
			{
				return DataObject.BackgroundImage;
			}
			set
			{
				DataObject.BackgroundImage = value;

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "backgroundImage");
			}
		}

		public Guid UniqueId
		{
			get
			{
				return DataObject.UniqueId;
			}
		}

		public IEnumerable<IAttachment> AllAttachments
		{
			get
			{
				// The sequence is lazy, so each enumeration reads DataObject.Attachments again and
				// builds new composers. ContentId is copied so inline images keep their cid
				// reference.
				return DataObject.Attachments.Select(a => new AttachmentComposer(AttachmentType.Standard, a.FileName, string.Empty, a.Content, null, a.ContentType)
				{
					ContentId = a.ContentId
				});
			}
			set
			{
				// ToList reads the incoming sequence completely before the stored list is
				// replaced. A lazy value derived from AllAttachments, such as a Concat of it,
				// therefore still sees the old attachments. The new items take the current Oid.
				DataObject.Attachments = value.Select(a => new TemplateAttachmentRepositoryItem(DataObject.Oid, a.Filename, a.Size, a.ContentStream, a.ContentId, a.ContentType)).ToList();

				if (DataObject.Oid > 0)
					Repository?.ModifyItem(DataObject, "attachments");
			}
		}

		public IEnumerable<IAttachment> UserAttachments
		{
			get
			{
				// Only attachments without a content id are included. ContentId is not set on
				// these composers.
				return DataObject.Attachments.Where(a => a.ContentId == null).Select(a => new AttachmentComposer(AttachmentType.Standard, a.FileName, string.Empty, a.Content, null, a.ContentType));
			}
		}

		public IEnumerable<IAttachment> ContentAttachments
		{
			get
			{
				// Only attachments with a content id are included, which are the ones the body or
				// background can reference by cid.
				return DataObject.Attachments.Where(a => a.ContentId != null).Select(a => new AttachmentComposer(AttachmentType.Standard, a.FileName, string.Empty, a.Content, null, a.ContentType)
				{
					ContentId = a.ContentId
				});
			}
		}

		/// <summary>
		/// Builds a new stored item with a fresh Guid and no repository, so the setters only change
		/// the in-memory item. Colors are converted to ARGB here in the same way the setters do.
		/// </summary>
		public Template(string name, bool allowEdit, string body, string styles,
			string to, string cc, string bcc, string subject, string fontFamily,
			int fontSize, bool fontIsBold, bool fontIsItalic, Color? textColor,
			Color? backgroundColor, string? backgroundImage,
			IEnumerable<IAttachment> attachments)
		{
			DataObject = new TemplateRepositoryItem(Guid.NewGuid(), name, allowEdit, body, styles, subject,
				fontFamily, fontSize, fontIsBold, fontIsItalic, textColor == null ? null : textColor.Value.ToArgb(),
				backgroundColor == null ? null : backgroundColor.Value.ToArgb(), backgroundImage, to, cc, bcc,
				attachments.Select(a => new TemplateAttachmentRepositoryItem(a.Filename, a.Size, a.ContentStream, a.ContentId, a.ContentType)));
		}

		/// <summary>
		/// With no repository attached, InRepository is false and changes are never written back.
		/// </summary>
		public Template(ITemplateRepositoryItem repositoryItem)
		{
			this.DataObject = repositoryItem;
		}

		public Template(IRepository<ITemplateRepositoryItem> repository, ITemplateRepositoryItem repositoryItem) 
			: this(repositoryItem)
		{
			this.Repository = repository;
		}

		public override string ToString()
		{
			return Name;
		}

		public string GetBodyStyles()
		{
			return GetBodyStyles(TemplateStyleType.All);
		}

		public string GetBodyStylesWithoutBackground()
		{
			return GetBodyStyles(TemplateStyleType.Foreground | TemplateStyleType.Font);
		}

		public string GetBodyBackgroundStyles()
		{
			return GetBodyStyles(TemplateStyleType.Background);
		}

		/// <summary>
		/// Reports only whether a repository reference is attached, not whether the item has been
		/// stored.
		/// </summary>
		public bool InRepository
		{
			get
			{
				return Repository != null;
			}
		}

		internal IRepository<ITemplateRepositoryItem>? Repository { get; set; }

		internal ITemplateRepositoryItem DataObject { get; set; }
	}

	public static partial class TemplateExtensions
	{
		/// <summary>
		/// The trailing empty string expression statement makes the script's last evaluated value
		/// an empty string rather than the result of the preceding assignment.
		/// </summary>
		public static string GetApplyAllScript(this Template template)
		{
			var sb = new StringBuilder();

			template.AppendApplyAllScript(sb);

			sb.AppendLine("'';");

			return sb.ToString();
		}

		public static void AppendApplyAllScript(this Template template, StringBuilder jsBuilder)
		{
			template.AppendApplyStylesScript(jsBuilder);

			// A blank body leaves the document's current body content in place.
			if (!string.IsNullOrWhiteSpace(template.Body))
			{
				jsBuilder.Append("document.body.innerHTML = '");
				// The body is encoded to sit inside the single-quoted literal opened on the line
				// before.
				HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.Body!, false);
				jsBuilder.AppendLine("';");
			}
		}

		public static string GetApplyStylesScript(this Template template)
		{
			var sb = new StringBuilder();

			template.AppendApplyStylesScript(sb);

			sb.Append("'';");

			return sb.ToString();
		}

		public static string GetApplyStylesScript(this Template template, Template.TemplateStyleType styleType)
		{
			var sb = new StringBuilder();

			template.AppendApplyStylesScript(sb, styleType);

			sb.Append("'';");

			return sb.ToString();
		}

		public static void AppendApplyStylesScript(this Template template, StringBuilder jsBuilder)
		{
			if (!string.IsNullOrWhiteSpace(template.Styles))
			{
				// The block scopes the const, so this snippet can be joined with other generated
				// script without a name clash.
				jsBuilder.Append(@"{
						const style = document.createElement('style');
						style.innerHTML = `");
				HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.Styles!, false);
				jsBuilder.AppendLine(@"`;
						document.head.appendChild(style);
					}");
			}

			// Assigning a string to document.body.style replaces all inline body styles at once,
			// unlike setting single properties.
			jsBuilder.Append("document.body.style = '");
			HtmlOperations.JsUtils.AppendJavaScriptStringEncodeNoXmlEmbed(jsBuilder, template.GetBodyStyles(), false);
			jsBuilder.AppendLine("';");
		}

		/// <summary>
		/// This is a plain static helper, not an extension. It touches only the color property: it
		/// sets it when a color is given and removes it when null, leaving the other inline body
		/// styles as they are.
		/// </summary>
		public static void AppendApplyForegroundScript(StringBuilder jsBuilder, Color? textColor)
		{
			if (textColor != null)
				jsBuilder.AppendLine("document.body.style.color = '", textColor.Value.ToHtml(), "';");
			else
				jsBuilder.AppendLine("document.body.style.removeProperty('color');");
		}

		/// <summary>
		/// Only the body style attribute is escaped. Styles and Body are inserted into the markup
		/// as they are.
		/// </summary>
		public static string ToHtml(this Template template)
		{
			return @$"<html>
	<head>
		<style type=""text/css"">
			{template.Styles}
		</style>
	</head>
	<body style=""{RenriVel.HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(template.GetBodyStyles())}"">
		{template.Body}
	</body>
</html>";
		}
	}
}
