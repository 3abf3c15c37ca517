/*
 * Wraps one snippet repository item. Each settable property writes to DataObject and records its
 * field name inside a BeginUpdate/EndUpdate bracket. Brackets nest by count. The outermost
 * BeginUpdate snapshots the item and starts a set of modified fields. The matching EndUpdate sends
 * the collected names to the repository through ModifyItem, but only when something changed and
 * the item's Oid is nonzero, and then clears the state. A lock guards the counter and the field
 * set. Static helpers render styles and body as an HTML page and parse an HTML stream into a new,
 * detached Snippet.
 */
using RenriVel.HtmlOperations;
using RenriVel.Objects;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Sync;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ISnippetRepository = RenriVel.Storage.Data.IRepository<RenriVel.Storage.Snippet.Data.ISnippetRepositoryItem>;

namespace RenriVel.Storage.Application.Snippet
{
	public class Snippet : IUpdatableObject, IEmSyncEntity
	{
		/// <summary>
		/// When null, the snippet is detached: setters still change DataObject, but nothing is
		/// persisted.
		/// </summary>
		internal ISnippetRepository? Repository { get; set; }
		internal ISnippetRepositoryItem DataObject { get; set; }

		/// <summary>
		/// Nesting depth of BeginUpdate calls; only the outermost level opens and closes the field
		/// set.
		/// </summary>
		protected int updateCount;
		protected HashSet<string>? modifiedProperties;
		/// <summary>
		/// Copy taken at the outermost BeginUpdate and dropped at EndUpdate.
		/// </summary>
		protected ISnippetRepositoryItem? oldDataObject;

		public string Name
		{
			get { return DataObject.Name; }
			set
			{
				// An unchanged value skips the bracket, so no field name is recorded and no
				// repository write happens.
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
			get { return DataObject.Priority; }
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

		public string? Body
		{
			get { return DataObject.Body; }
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
			get { return DataObject.AllowEdit; }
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

		public string? Styles
		{
			get { return DataObject.Styles; }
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


		public Guid UniqueId
		{
			get { return DataObject.UniqueId; }
		}


		public SnippetType Type
		{
			get { return DataObject.Type; }
		}

		public string? Account
		{
			get { return DataObject.Account; }
		}

		public string? Alias
		{
			get { return DataObject.Alias; }
		}

		public string? ServerId
		{
			get { return DataObject.ServerId; }
		}

		public string? ServerName { get; private set; }

		public VersionId Version
		{
			get { return DataObject.Version; }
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
			get { return DataObject.DataSource; }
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

		/// <summary>
		/// Creates a fresh version 7 Guid as the unique id.
		/// </summary>
		public Snippet(SnippetType type, string name, int priority, bool allowEdit,
			string body, string styles,
			string? account = null, string? alias = null, string? serverName = null, string? serverId = null,
			long version = 0,
			DataSource dataSource = DataSource.Local)
			: this(Guid.CreateVersion7(), type, name, priority, allowEdit, body, styles, account, alias,
				serverName, serverId, version, dataSource)
		{
		}

		protected System.Threading.Lock instanceLock = new System.Threading.Lock();

		public Snippet(Guid guid,
			SnippetType type,
			string name,
			int priority,
			bool allowEdit,
			string body,
			string styles,
			string? account = null,
			string? alias = null,
			string? serverName = null, string? serverId = null,
			long version = 0,
			DataSource dataSource = DataSource.Local)
		{
			DataObject = new SnippetRepositoryItem(
				guid,
				type,
				name,
				priority,
				allowEdit,
				body,
				styles,
				account,
				alias,
				serverId,
				version,
				dataSource
			);
			ServerName = serverName;
		}

		/// <summary>
		/// Built without a repository, so edits stay local until one is attached.
		/// </summary>
		public Snippet(ISnippetRepositoryItem repositoryItem)
		{
			DataObject = repositoryItem;
		}

		public Snippet(ISnippetRepository repository, ISnippetRepositoryItem repositoryItem)
		{
			Repository = repository;
			DataObject = repositoryItem;
		}

		public void UpdateFrom(Snippet source, bool isUpdatedFromSyncServer = false)
		{
			// One outer bracket makes all four assignments produce a single ModifyItem call.
			// Priority and the identity fields are not copied.
			BeginUpdate();
			Name = source.Name;
			Body = source.Body;
			AllowEdit = source.AllowEdit;
			Styles = source.Styles;
			if (isUpdatedFromSyncServer)
			{
				IsModifiedOnClient = false;
				// Recorded explicitly so the field is in the set even when the flag was already
				// false and the setter skipped its bracket.
				UpdateField("isModifiedOnClient");
			}

			EndUpdate();
		}

		public override bool Equals(object? obj)
		{
			if (obj is Snippet snippet)
			{
				// Identity is the UniqueId, which keeps it consistent with GetHashCode.
				return snippet.UniqueId == this.UniqueId;
			}

			// Falls back to reference equality, which is false for any non-Snippet.
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return UniqueId.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}

		public string? ToHtml()
		{
			return ToHtml(Styles, Body);
		}

		public void WriteHtml(TextWriter writer)
		{
			WriteHtml(writer, Styles, Body);
		}

		/// <summary>
		/// The tab runs indent the styles and body lines to match the surrounding markup.
		/// </summary>
		public static void WriteHtml(TextWriter writer, string? styles, string? body)
		{
			writer.WriteLine(
					"""
					<html>
						<head>
							<style type="text/css">
					""");
			writer.Write(new string('\t', 3));
			writer.WriteLine(styles);
			writer.WriteLine(
					"""
							</style>
						</head>
						<body>
					"""
				);
			writer.Write(new string('\t', 2));
			writer.WriteLine(body);
			writer.Write(
					"""
						</body>
					</html>
					"""
				);
		}

		/// <summary>
		/// Null styles or body are formatted as empty text.
		/// </summary>
		public static string ToHtml(string? styles, string? body)
		{
			return string.Format(
				"""
			<html>
				<head>
					<style type="text/css">
						{0}
					</style>
				</head>
				<body>
					{1}
				</body>
			</html>
			""",
			styles, body);
		}

		/// <summary>
		/// Style fragments are trimmed and joined with newlines. Element and end-element fragments
		/// are re-emitted as div start and end tags, and marked handled only when IsTagDefined.
		/// </summary>
		public static Snippet? FromStream(Stream stream, SnippetType type)
		{
			var body = string.Empty;
			var styles = string.Empty;

			using (var composer = new RenriVel.Utils.HtmlComposer(stream))
			{
				composer.WriteBodyOnly = true;
				while (composer.Read())
				{
					if (composer.FragmentType == RenriVel.Utils.HtmlFragmentType.Style)
					{
						if (!string.IsNullOrEmpty(styles))
						{
							styles += Environment.NewLine;
						}

						styles += composer.ReadCurrentStyle()?.Trim();
						composer.Handled = true;
					}
					else if (composer.FragmentType == RenriVel.Utils.HtmlFragmentType.Element)
					{
						composer.HtmlWriter.WriteStartElement("div");
						if (composer.IsTagDefined)
						{
							composer.Handled = true;
						}
					}
					else if (composer.FragmentType == RenriVel.Utils.HtmlFragmentType.EndElement)
					{
						composer.HtmlWriter.WriteEndElement();
						if (composer.IsTagDefined)
						{
							composer.Handled = true;
						}
					}
				}

				body = composer.GetComposedHtml();
				// Strips one outer div. For example, "<div>Hi</div>" (13 chars) becomes
				// Substring(5, 2), which is "Hi".
				if (body.StartsWith("<div>") && body.EndsWith("</div>"))
				{
					body = body.Substring(5, body.Length - 5 - 6);
				}
			}

			// The new snippet has an empty name, priority 0, edit allowed, and no repository.
			return new Snippet(type, "", 0, true, body, styles);
		}

		public bool InRepository => (Repository != null);

		public long SyncServerVersion
		{
			get
			{
				return (long?)Version ?? 0;
			}
			set
			{
				Version = value;
			}
		}

		public int? EmSyncPayloadFormatVersion
		{
			get { return DataObject.EmSyncPayloadFormatVersion; }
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

		/// <summary>
		/// The sync id is the UniqueId text.
		/// </summary>
		public string? SyncServerId => UniqueId.ToString();

		public bool IsModifiedOnClient
		{
			get { return DataObject.IsModifiedOnClient; }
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

		/// <summary>
		/// Throws outside a bracket, because the field set exists only between the outermost
		/// BeginUpdate and its EndUpdate.
		/// </summary>
		protected internal void UpdateField(params string[] fieldNames)
		{
			using (instanceLock.EnterScope())
			{
				if (modifiedProperties != null)
				{
					modifiedProperties.UnionWith(fieldNames);
				}
				else
				{
					throw new InvalidOperationException(Resources.Storage.Application.Contact.CannotChangeFieldOutside);
				}
			}
		}

		public void BeginUpdate()
		{
			using (instanceLock.EnterScope())
			{
				// Only the first level snapshots the item and creates the field set.
				if (++updateCount == 1)
				{
					modifiedProperties = new HashSet<string>();
					oldDataObject = (ISnippetRepositoryItem)DataObject.Copy();
				}
			}
		}

		public bool EndUpdate()
		{
			using (instanceLock.EnterScope())
			{
				// An inner EndUpdate only decrements and returns false; only the outermost one
				// returns true.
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
					// An item that is not an item in repo should have 0 Oid.
					if (modifiedProperties != null && modifiedProperties.Count > 0 &&
						DataObject.Oid != 0)
					{
						Repository?.ModifyItem(
							DataObject,
							modifiedProperties.ToList()
						);
					}
				}

				finally
				{
					// Runs even if ModifyItem throws, so the next BeginUpdate starts a fresh
					// bracket.
					updateCount--;
					oldDataObject = null;
					modifiedProperties = null;
				}

				return true;
			}
		}

		/// <summary>
		/// Calls to this are dropped unless the UPDATE_DEBUG symbol is defined.
		/// </summary>
		[Conditional("UPDATE_DEBUG")]
		private void logUpdateCount(string key, string stacktrace)
		{
			var str = string.Format(
				"{0} id: {1,4}, guid: {4,4}, count: {2,2} ## {3}",
				key, DataObject != null ? DataObject.Oid.ToString() : string.Empty,
				updateCount,
				stacktrace.Replace("\r\n", " ## "),
				UniqueId
				);
			Trace.WriteLine(str);
		}
	}
}
