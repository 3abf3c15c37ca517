/*
 * In-memory template record that holds each ITemplateRepositoryItem value as a plain property. The
 * full constructor assigns every value. The oid-less constructor passes oid 0, and the internal
 * constructor copies another item, so Copy produces a duplicate with oid 0 but the same UniqueId.
 * Body and Styles are virtual, so a subclass can supply them on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Template.Data
{
	public class TemplateRepositoryItem : RepositoryItem, ITemplateRepositoryItem
	{
		/// <summary>
		/// DataSource defaults to Local and the sync payload version to null when callers omit
		/// them.
		/// </summary>
		public TemplateRepositoryItem(ulong oid, Guid uniqueId, string name, int priority, bool allowEdit, string? body, string? styles,
			string subject, string fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string? backgroundImage,
			string to, string cc, string bcc, VersionId version, IEnumerable<ITemplateAttachmentRepositoryItem> attachments, DataSource dataSource = DataSource.Local,
			int? emSyncPayloadFormatVersion = null) : base(oid)
		{
			UniqueId = uniqueId;
			Name = name;
			Priority = priority;
			AllowEdit = allowEdit;
			// The null-forgiving operator lets a null body or styles reach the virtual setters.
			// The database item's override treats that null as "not yet loaded".
			Body = body!;
			Styles = styles!;
			To = to;
			Cc = cc;
			Bcc = bcc;
			Subject = subject;
			FontFamily = fontFamily;
			FontSize = fontSize;
			FontIsBold = fontIsBold;
			FontIsItalic = fontIsItalic;
			TextColor = textColor;
			BackgroundColor = backgroundColor;
			BackgroundImage = backgroundImage;
			Attachments = attachments;
			Version = version;
			EmSyncPayloadFormatVersion = emSyncPayloadFormatVersion;
			DataSource = dataSource;
		}

		public TemplateRepositoryItem(Guid uniqueId, string name, int priority, bool allowEdit, string? body, string? styles,
			string subject, string fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string? backgroundImage,
			string to, string cc, string bcc, VersionId version, IEnumerable<ITemplateAttachmentRepositoryItem> attachments, DataSource dataSource = DataSource.Local,
			int? emSyncPayloadFormatVersion = null) : this(0, uniqueId, name, priority, allowEdit, body, styles, subject, fontFamily, fontSize, 
			fontIsBold, fontIsItalic, textColor, backgroundColor, backgroundImage, to, cc, bcc, version, attachments, dataSource, emSyncPayloadFormatVersion)
		{
		}

		/// <summary>
		/// Every property of the source is read here, so a lazily loaded source fetches its body
		/// and styles at this point. ToList takes a snapshot of the attachment sequence into a new
		/// list that holds the same attachment objects.
		/// </summary>
		internal TemplateRepositoryItem(ulong oid, ITemplateRepositoryItem item) : this(oid, item.UniqueId, item.Name, item.Priority, item.AllowEdit, item.Body, item.Styles,
			item.Subject, item.FontFamily, item.FontSize, item.FontIsBold, item.FontIsItalic, item.TextColor, item.BackgroundColor, item.BackgroundImage,
			item.To, item.Cc, item.Bcc, item.Version, item.Attachments.ToList(), item.DataSource, item.EmSyncPayloadFormatVersion)
		{
			// This flag is set separately because no constructor parameter carries it; the other
			// constructors leave it false.
			IsModifiedOnClient = item.IsModifiedOnClient;
		}

		/// <summary>
		/// UniqueId is only assigned in the constructor, so a copy keeps the source's identity even
		/// though its oid is reset.
		/// </summary>
		public Guid UniqueId { get; private set; }
		public string Name { get; set; }
		public bool AllowEdit { get; set; }
		public virtual string Body { get; set; }
		public virtual string Styles { get; set; }
		public string To { get; set; }
		public string Cc { get; set; }
		public string Bcc { get; set; }
		public string Subject { get; set; }
		public string FontFamily { get; set; }
		public int FontSize { get; set; }
		public bool FontIsBold { get; set; }
		public bool FontIsItalic { get; set; }
		public int? TextColor { get; set; }
		public int? BackgroundColor { get; set; }
		public string? BackgroundImage { get; set; }
		public int Priority { get; set; }
		public IEnumerable<ITemplateAttachmentRepositoryItem> Attachments { get; set; }
		public VersionId Version { get; set; }
		public int? EmSyncPayloadFormatVersion { get; set; }
		public DataSource DataSource { get; set; }
		public bool IsModifiedOnClient { get; set; }

		/// <summary>
		/// Sends oid 0 and this item to the internal copy constructor, so the duplicate's
		/// attachments are a new list of the same attachment objects.
		/// </summary>
		public override IRepositoryItem Copy()
			=> new TemplateRepositoryItem(0, this);
	}
}
