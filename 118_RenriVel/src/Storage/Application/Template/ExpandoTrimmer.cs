/*
 * Wraps a repository item as an editable template whose property changes are grouped into batches
 * and reported to the repository as a list of changed field keys. Each setter compares against the
 * stored value, then brackets the write with BeginUpdate/EndUpdate and records a key via
 * UpdateField. Only the outermost EndUpdate calls ModifyItem, and only when a repository is
 * attached and the item has a nonzero Oid. This nesting lets UpdateFrom copy many fields in one
 * batch. The class also builds inline CSS from its font and color settings, exposes sync
 * bookkeeping, and is ordered by TemplateComparer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Objects;
using RenriVel.Storage.Data;
using RenriVel.Storage.Template.Data;
using RenriVel.Sync;

namespace RenriVel.Storage.Application.Template
{
	public partial class Template : IUpdatableObject, IEmSyncEntity
	{
		/// <summary>
		/// Held only inside BeginUpdate, UpdateField and EndUpdate, not while a setter writes
		/// DataObject.
		/// </summary>
		protected System.Threading.Lock instanceLock = new System.Threading.Lock();
		/// <summary>
		/// Nesting depth of open BeginUpdate calls; 0 means no batch is open.
		/// </summary>
		protected int updateCount = 0;
		/// <summary>
		/// Null outside a batch, and UpdateField throws while it is null, so every field write must
		/// sit between BeginUpdate and EndUpdate.
		/// </summary>
		protected HashSet<string> modifiedProperties;
		/// <summary>
		/// Snapshot taken by DataObject.Copy() at the outermost BeginUpdate and cleared when the
		/// batch closes.
		/// </summary>
		protected ITemplateRepositoryItem oldDataObject;

		/// <summary>
		/// Stays null for templates built from values or from a bare item; EndUpdate then commits
		/// nothing and InRepository is false.
		/// </summary>
		internal IRepository<ITemplateRepositoryItem> Repository { get; set; } = null;
		internal ITemplateRepositoryItem DataObject { get; set; }

		public string Name
		{
			get
			{
				return DataObject.Name;
			}
			set
			{
				// Comparing first means assigning an unchanged value opens no batch and marks no
				// field; the string passed to UpdateField is the key the repository receives.
				if (DataObject.Name != value)
				{
					BeginUpdate();
					DataObject.Name = value;
					UpdateField("name");
					EndUpdate();
				}
			}
		}
		public int Priority
		{
			get
			{
				return DataObject.Priority;
			}
			set
			{
				if (DataObject.Priority != value)
				{
					BeginUpdate();
					DataObject.Priority = value;
					UpdateField("priority");
					EndUpdate();
				}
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
				if (DataObject.Body != value)
				{
					BeginUpdate();
					DataObject.Body = value;
					UpdateField("body");
					EndUpdate();
				}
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
				if (DataObject.AllowEdit != value)
				{
					BeginUpdate();
					DataObject.AllowEdit = value;
					UpdateField("allowEdit");
					EndUpdate();
				}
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
				if (DataObject.Styles != value)
				{
					BeginUpdate();
					DataObject.Styles = value;
					UpdateField("styles");
					EndUpdate();
				}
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
				if (DataObject.To != value)
				{
					BeginUpdate();
					DataObject.To = value;
					// The field keys do not always match the property names: To, Cc and Bcc are
					// reported as "addr_to", "addr_cc" and "addr_bcc".
					UpdateField("addr_to");
					EndUpdate();
				}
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
				if (DataObject.Cc != value)
				{
					BeginUpdate();
					DataObject.Cc = value;
					UpdateField("addr_cc");
					EndUpdate();
				}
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
				if (DataObject.Bcc != value)
				{
					BeginUpdate();
					DataObject.Bcc = value;
					UpdateField("addr_bcc");
					EndUpdate();
				}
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
				if (DataObject.Subject != value)
				{
					BeginUpdate();
					DataObject.Subject = value;
					UpdateField("subject");
					EndUpdate();
				}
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
				if (DataObject.FontFamily != value)
				{
					BeginUpdate();
					DataObject.FontFamily = value;
					UpdateField("fontFamily");
					EndUpdate();
				}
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
				if (DataObject.FontSize != value)
				{
					BeginUpdate();
					DataObject.FontSize = value;
					UpdateField("fontSize");
					EndUpdate();
				}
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
				if (DataObject.FontIsBold != value)
				{
					BeginUpdate();
					DataObject.FontIsBold = value;
					UpdateField("fontIsBold");
					EndUpdate();
				}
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
				if (DataObject.FontIsItalic != value)
				{
					BeginUpdate();
					DataObject.FontIsItalic = value;
					UpdateField("fontIsItalic");
					EndUpdate();
				}
			}
		}
		public Color? TextColor
		{
			get
			{
				if (DataObject.TextColor.HasValue == false)
					return null;
				// FromArgb returns an unnamed Color, so reading back Color.Red gives a value that
				// is not Color-equal to Color.Red even though its ARGB matches.
				return Color.FromArgb(DataObject.TextColor.Value);
			}
			set
			{
				// Colors are stored as ARGB ints and compared as ints, so Color.Red and
				// Color.FromArgb(255, 255, 0, 0) count as the same value; null stays null.
				int? newTextColor = !value.HasValue ? null : value.Value.ToArgb();
				if (DataObject.TextColor != newTextColor)
				{
					BeginUpdate();
					DataObject.TextColor = newTextColor;
					UpdateField("textColor");
					EndUpdate();
				}
			}
		}
		public Color? BackgroundColor
		{
			get
			{
				if (DataObject.BackgroundColor.HasValue == false)
					return null;
				return Color.FromArgb(DataObject.BackgroundColor.Value);
			}
			set
			{
				int? newBackgroundColor = !value.HasValue ? null : value.Value.ToArgb();
				if (DataObject.BackgroundColor != newBackgroundColor)
				{
					BeginUpdate();
					DataObject.BackgroundColor = newBackgroundColor;
					UpdateField("backgroundColor");
					EndUpdate();
				}
			}
		}
		public string BackgroundImage
		{
			get
			{
				return DataObject.BackgroundImage;
			}
			set
			{
				if (DataObject.BackgroundImage != value)
				{
					BeginUpdate();
					DataObject.BackgroundImage = value;
					UpdateField("backgroundImage");
					EndUpdate();
				}
			}
		}

		public System.Guid UniqueId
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
				// Every read builds new AttachmentComposer objects from the stored items, carrying
				// over the ContentId.
				return DataObject.Attachments.Select(a => new AttachmentComposer(AttachmentType.Local, a.FileName, string.Empty, a.Content, null, a.ContentType) { ContentId = a.ContentId });
			}
			set
			{
				// Unlike the other setters there is no equality check: every assignment replaces
				// the whole list, stamps each item with the current Oid and marks "attachments".
				BeginUpdate();
				DataObject.Attachments = value.Select(a => new TemplateAttachmentRepositoryItem(DataObject.Oid, a.Filename, a.Size, a.ContentStream, a.ContentId, a.ContentType)).ToList();
				UpdateField("attachments");
				EndUpdate();
			}
		}
		public IEnumerable<IAttachment> UserAttachments
		{
			get
			{
				// Attachments without a ContentId are the user attachments; those with one are
				// ContentAttachments, so the two properties split AllAttachments between them.
				return DataObject.Attachments.Where(a => a.ContentId == null).Select(a => new AttachmentComposer(AttachmentType.Local, a.FileName, string.Empty, a.Content, null, a.ContentType));
			}
		}
		public IEnumerable<IAttachment> ContentAttachments
		{
			get
			{
				return DataObject.Attachments.Where(a => a.ContentId != null).Select(a => new AttachmentComposer(AttachmentType.Local, a.FileName, string.Empty, a.Content, null, a.ContentType) { ContentId = a.ContentId });
			}
		}
		public VersionId? Version
		{
			get
			{
				return DataObject.Version;
			}
			set
			{
				if (DataObject.Version != value)
				{
					BeginUpdate();
					DataObject.Version = value;
					UpdateField("version");
					EndUpdate();
				}
			}
		}
		public DataSource DataSource
		{
			get
			{
				return DataObject.DataSource;
			}
			set
			{
				if (DataObject.DataSource != value)
				{
					BeginUpdate();
					DataObject.DataSource = value;
					UpdateField("dataSource");
					EndUpdate();
				}
			}
		}
		public Template Clone()
		{
			// The clone gets a new UniqueId, priority 0, editing allowed and DataSource.Unknown, and
			// keeps the version, so it becomes a separate entity and not a copy of the stored row.
			return new Template(Name, 0, true, Body, Styles, To, Cc, Bcc, Subject, FontFamily, FontSize, FontIsBold, FontIsItalic, TextColor, BackgroundColor, BackgroundImage, ((long?)Version).GetValueOrDefault(), AllAttachments, DataSource.Unknown);
		}

		/// <summary>
		/// Generates a fresh time-ordered version 7 Guid as the UniqueId.
		/// </summary>
		public Template(string name, int priority, bool allowEdit, string body, string styles, string to, string cc, string bcc, string subject, string fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, Color? textColor, Color? backgroundColor, string backgroundImage, long version, IEnumerable<IAttachment> attachments, DataSource dataSource = DataSource.Unknown) : this(Guid.CreateVersion7(), name, priority, allowEdit, body, styles, to, cc, bcc, subject, fontFamily, fontSize, fontIsBold, fontIsItalic, textColor, backgroundColor, backgroundImage, version, attachments, dataSource)
		{
		}

		public Template(Guid uniqueId, string name, int priority, bool allowEdit, string body, string styles, string to, string cc, string bcc, string subject, string fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, Color? textColor, Color? backgroundColor, string backgroundImage, long version, IEnumerable<IAttachment> attachments, DataSource dataSource = DataSource.Unknown)
		{
			// The repository item takes its arguments in a different order from this constructor
			// (addresses after backgroundImage); no Repository is set, so changes to this instance
			// are not committed.
			DataObject = new TemplateRepositoryItem(uniqueId, name, priority, allowEdit, body, styles, subject, fontFamily, fontSize, fontIsBold, fontIsItalic, textColor?.ToArgb(), backgroundColor?.ToArgb(), backgroundImage, to, cc, bcc, version, attachments.Select(a => new TemplateAttachmentRepositoryItem(a.Filename, a.Size, a.ContentStream, a.ContentId, a.ContentType)), dataSource);
		}

		public Template(ITemplateRepositoryItem repositoryItem)
		{
			DataObject = repositoryItem;
		}

		public Template(IRepository<ITemplateRepositoryItem> repository, ITemplateRepositoryItem repositoryItem)
		{
			Repository = repository;
			DataObject = repositoryItem;
		}

		/// <summary>
		/// The outer BeginUpdate makes each setter's own Begin/End pair nested, so all changed
		/// fields reach the repository in one ModifyItem call; Priority, Version, DataSource and
		/// UniqueId are not copied.
		/// </summary>
		public void UpdateFrom(Template source, bool isUpdatedFromSyncServer = false)
		{
			BeginUpdate();

			Name = source.Name;
			FontFamily = source.FontFamily;
			FontSize = source.FontSize;
			FontIsBold = source.FontIsBold;
			FontIsItalic = source.FontIsItalic;
			BackgroundColor = source.BackgroundColor;
			BackgroundImage = source.BackgroundImage;
			Body = source.Body;
			TextColor = source.TextColor;
			Subject = source.Subject;
			AllowEdit = source.AllowEdit;
			Styles = source.Styles;
			To = source.To;
			Cc = source.Cc;
			Bcc = source.Bcc;
			AllAttachments = source.AllAttachments;

			if (isUpdatedFromSyncServer)
			{
				IsModifiedOnClient = false;
				// Marks the key even when the flag was already false and the setter skipped it, so
				// a sync update always writes the cleared flag.
				UpdateField("isModifiedOnClient");
			}

			EndUpdate();
		}
		public override string ToString()
		{
			return Name;
		}
		
		[Flags]
		public enum TemplateStyleType
		{
			None = 0,
			Background = 1,
			Foreground = 2,
			Font = 4,
			All = Background | Foreground | Font
		}
		public string GetBodyStyles()
		{
			return GetBodyStyles(TemplateStyleType.All);
		}
		public string GetBodyStylesWithoutBackground()
		{
			return GetBodyStyles(TemplateStyleType.Font | TemplateStyleType.Foreground);
		}
		public string GetBodyBackgroundStyles()
		{
			return GetBodyStyles(TemplateStyleType.Background);
		}

		/// <summary>
		/// The template's look as an inline CSS declaration list for the body, limited to the
		/// requested kinds of style; values the template does not set are left out.
		/// </summary>
		public string GetBodyStyles(TemplateStyleType styleType)
		{
			// Example: FontFamily "Arial", FontSize 11, bold, TextColor red and styleType All give
			// "font-family: Arial; font-size: 11pt; font-weight: bold; color: #FF0000"; a FontSize
			// of 0 or below is omitted.
			var styles = new List<string>();
			if ((styleType & TemplateStyleType.Font) != 0)
			{
				if (!string.IsNullOrEmpty(FontFamily))
					styles.Add("font-family: " + FontFamily);
				if (FontSize > 0)
					styles.Add("font-size: " + FontSize + "pt");
				if (FontIsBold)
					styles.Add("font-weight: bold");
				if (FontIsItalic)
					styles.Add("font-style: italic");
			}
			if ((styleType & TemplateStyleType.Foreground) != 0 && TextColor.HasValue)
				styles.Add("color: " + TextColor.Value.ToHtml());
			if ((styleType & TemplateStyleType.Background) != 0)
			{
				if (BackgroundColor.HasValue)
					styles.Add("background-color: " + BackgroundColor.Value.ToHtml());
				if (!string.IsNullOrEmpty(BackgroundImage))
					styles.Add("background-image: url('" + BackgroundImage + "')");
			}
			return string.Join("; ", styles);
		}

		public bool InRepository { get => Repository is not null; }

		#region IEmSyncEntity

		public long SyncServerVersion
		{
			// An unset Version is reported to sync as 0.
			get => Version ?? 0;
			set => Version = (VersionId)value;
		}

		public int? EmSyncPayloadFormatVersion
		{
			get => DataObject.EmSyncPayloadFormatVersion;
			set
			{
				if (DataObject.EmSyncPayloadFormatVersion != value)
				{
					BeginUpdate();
					DataObject.EmSyncPayloadFormatVersion = value;
					UpdateField("emSyncPayloadFormatVersion");
					EndUpdate();
				}
			}
		}

		public string SyncServerId => UniqueId.ToString();

		public bool IsModifiedOnClient
		{
			get => DataObject.IsModifiedOnClient;
			set
			{
				if (DataObject.IsModifiedOnClient != value)
				{
					BeginUpdate();
					DataObject.IsModifiedOnClient = value;
					UpdateField("isModifiedOnClient");
					EndUpdate();
				}
			}
		}

		#endregion IEmSyncEntity

		#region IUpdatableObject
		protected virtual ItemUpdateAction CreateItemUpdateAction(IEnumerable<string> fields) => new ItemUpdateAction(fields);

		protected internal void UpdateField(params string[] fieldNames)
		{
			// Throws when no batch is open, since modifiedProperties is then null.
			using var scope = instanceLock.EnterScope();

			if (modifiedProperties is not null)
			{
				modifiedProperties.UnionWith(fieldNames);
			}
			else
			{
				throw new InvalidOperationException(Resources.Storage.Application.Contact.CannotChangeFieldOutside);
			}
		}

		public void BeginUpdate()
		{
			using var scope = instanceLock.EnterScope();

			// Only the outermost call creates the change set and takes the snapshot; inner calls
			// just deepen the count.
			if (++updateCount == 1)
			{
				modifiedProperties = new HashSet<string>();
				oldDataObject = (ITemplateRepositoryItem)DataObject.Copy();
			}
		}
		public bool EndUpdate()
		{
			using var scope = instanceLock.EnterScope();

			// Inner EndUpdate calls only decrement and return false; true is returned only when
			// the outermost batch closes.
			if (updateCount > 1)
			{
				updateCount--;
				return false;
			}
			else if (updateCount < 1)
			{
				updateCount--;
				throw new InvalidOperationException();
			}

			try
			{
				// An Oid of 0 marks an item not yet stored, so nothing is sent for it.
				if (modifiedProperties?.Count > 0 && DataObject.Oid != 0 /* do not do updates for non-persisted entries */)
				{
					Repository?.ModifyItem(DataObject, modifiedProperties.ToList());
				}
			}
			finally
			{
				updateCount--;
				oldDataObject = null;
				modifiedProperties = null;
			}

			return true;
		}

		/// <summary>
		/// Calls to this method are compiled in only when the UPDATE_DEBUG symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("UPDATE_DEBUG")]
		void logUpdateCount(string key, string stacktrace)
		{
			System.Diagnostics.Trace.WriteLine(string.Format("{0} id: {1,4}, guid: {4,4}, count: {2,2} ## {3}", key, DataObject != null ? DataObject.Oid.ToString() : string.Empty, updateCount, stacktrace.Replace("\r\n", " ## "), UniqueId));
		}
		#endregion
	}
	public class TemplateComparer : IComparer<Template>
	{
		public static TemplateComparer Instance { get; } = new();
		/// <summary>
		/// Higher priority sorts first (priority 5 before 1), ties fall back to Name in the current
		/// culture, and a null template sorts before any non-null one.
		/// </summary>
		public int Compare(Template? x, Template? y)
		{
			if (x == y) return 0;
			if (x == null) return -1;
			if (y == null) return 1;
			if (x.Priority != y.Priority)
				return y.Priority.CompareTo(x.Priority);
			return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
		}
	}
}
