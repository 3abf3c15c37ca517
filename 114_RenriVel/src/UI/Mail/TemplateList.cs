/*
 * Presents the templates stored in a database repository as a collection. Enumeration and lookups
 * wrap each stored item in a new Template bound to that repository, so edits made through it are
 * written back. On construction it also upgrades stores whose initial database version is 1 to 4:
 * background image file paths and images in the body HTML are converted into attachments
 * referenced by cid. Live backup delegates to a backup tool built over the same repository.
 */
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Template;
using RenriVel.Storage.Template.Data;
using RenriVel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenriVel.UI.Mail
{
	public class TemplateList : ICollection<Template>, IDisposable, ILiveBackupCapable
	{
		private class TemplateComparer : IComparer<Template>
		{
			/// <summary>
			/// string.Compare orders a null name before any non-null name and compares the rest
			/// culture-sensitively.
			/// </summary>
			public int Compare(Template? x, Template? y) => string.Compare(x?.Name, y?.Name);
		}

		private readonly IRepository<ITemplateRepositoryItem> repository;

		public IEnumerable<Template> Sorted
		{
			get
			{
				// The result is a snapshot: it is built from one repository query and is not
				// updated by later changes.
				var list = new List<Template>(this);
				list.Sort(new TemplateComparer());

				return list;
			}
		}

		/// <summary>
		/// A null filter counts every stored template.
		/// </summary>
		public int Count => (int)repository.GetCount(null);

		public bool IsReadOnly => false;

		public TemplateList(DataStore dataStore, Func<string, string> filenameToMimeType)
		{
			var dbRepository = new DbTemplateRepository(dataStore, string.Empty);
			repository = dbRepository;

			// The cast throws if the repository does not implement IBackupCapableRepository.
			backupTool = new RepositoryBackupTool(new List<RenriVel.Storage.Backup.IBackupCapableRepository>
			{
				(RenriVel.Storage.Backup.IBackupCapableRepository)repository
			});

			// Only stores first created at versions 1 through 4 are migrated. A value of 0 skips
			// the migration.
			if (dbRepository.InitialDbVersion > 0 && dbRepository.InitialDbVersion < 5)
			{
				// Each enumerated template is bound to the repository, so the BackgroundImage,
				// Body and AllAttachments assignments below are persisted.
				foreach (var template in this)
				{
					var attachments = new List<IAttachment>();

					// Values that already start with cid: are left alone, so only file paths are
					// converted.
					if (!string.IsNullOrWhiteSpace(template.BackgroundImage) && !template.BackgroundImage.StartsWith("cid:"))
					{
						if (File.Exists(template.BackgroundImage))
						{
							// Any failure opening or reading the file leaves that template's
							// background image unchanged.
							try
							{
								using (var stream = File.OpenRead(template.BackgroundImage))
								{
									var filename = Path.GetFileName(template.BackgroundImage);
									var contentType = filenameToMimeType(filename);
									var id = MessageId.GenerateNewId();
									var attachment = new AttachmentComposer(AttachmentType.Standard, filename, string.Empty, stream, null, contentType)
									{
										ContentId = id
									};

									// The background now refers to the new attachment, e.g. "cid:"
									// followed by the generated id.
									template.BackgroundImage = "cid:" + attachment.ContentId;

									attachments.Add(attachment);
								}
							}
							catch
							{
							}
						}
					}

					var embeddedParts = new List<IMimePart>();
					// The rewriter adds each image it embeds to embeddedParts and returns the HTML
					// with references rewritten. Body is written back even when nothing changed.
					var rewriter = new HtmlImageEmbeddingRewriter(template.Body, embeddedParts, filenameToMimeType);
					template.Body = rewriter.RewriteHtml();

					// A missing filename, description or media type becomes an empty string.
					attachments.AddRange(embeddedParts.Select(mp => new AttachmentComposer(AttachmentType.Standard, mp.ContentDisposition?.FileName ?? string.Empty, mp.ContentDescription ?? string.Empty, mp.ContentStream, null, mp.ContentType.MediaType ?? string.Empty)
					{
						ContentId = mp.ContentId
					}));

					// Attachments are written only when something was added, and the Concat keeps
					// the existing ones.
					if (attachments.Count > 0)
						template.AllAttachments = template.AllAttachments.Concat(attachments);
				}
			}
		}

		public void Dispose()
		{
			repository.Dispose();
		}

		public IEnumerator<Template> GetEnumerator()
		{
			foreach (var item in repository.Find(new QueryDefinition(null)))
				yield return new Template(repository, item);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(Template template)
		{
			// The stored item returned by the repository replaces the template's DataObject, so
			// the Oid it was given is visible through the template.
			template.DataObject = repository.Add((object?)null, new[] { template.DataObject }).First();
		}

		public bool Remove(Template template)
		{
			// Returns true whatever the repository did with the item.
			repository.Remove((object?)null, new[] { template.DataObject });

			return true;
		}

		public Template? GetByUniqueId(Guid uniqueId)
		{
			// An empty Guid returns null without querying the repository.
			if (uniqueId == Guid.Empty)
				return null;

			var template = repository
				.Find(new QueryDefinition(new Storage.Template.Query.UniqueIdQuery(uniqueId)))
				.FirstOrDefault();

			return template == null ? null : new Template(repository, template);
		}

		public Template? GetByName(string name)
		{
			// If several templates share a name, only the first one returned is used.
			var template = repository
				.Find(new QueryDefinition(new Storage.Template.Query.NameQuery(name)))
				.FirstOrDefault();

			return template == null ? null : new Template(repository, template);
		}

		public bool TemplateExists(string name)
		{
			return GetByName(name) != null;
		}

		//
		// These cannot / do not need to be implemented
		//

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Contains(Template item)
		{
			throw new NotSupportedException();
		}

		public void CopyTo(Template[] array, int arrayIndex)
		{
			// Copies in repository enumeration order, starting at arrayIndex.
			foreach (var item in this)
				array[arrayIndex++] = item;
		}

		private readonly RepositoryBackupTool backupTool;

		public void DoLiveBackup(DataStore targetDataStore, System.Threading.CancellationToken token, Storage.Backup.TransferredSizeUpdated progressTracker)
		{
			this.backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
		}

		public long TotalSize => this.backupTool.TotalSize;

		/// <summary>
		/// Configures the base rewriter for templates: there is no compose prefix, there is no
		/// message to look up, and MIME types come from the function passed to TemplateList.
		/// </summary>
		private class HtmlImageEmbeddingRewriter : BaseHtmlImageEmbeddingRewriter
		{
			private readonly Func<string, string> filenameToMimeType;

			protected override string DummyComposePrefix => string.Empty;

			protected override IMailInfo? GetMessageInfo(string messageId) => null;

			protected override string MimeTypeFromFilename(string filename) => this.filenameToMimeType(filename);

			public HtmlImageEmbeddingRewriter(string html, ICollection<IMimePart> embeddedParts, Func<string, string> filenameToMimeType) : base(html, false, null, embeddedParts)
			{
				this.filenameToMimeType = filenameToMimeType;
			}
		}
	}
}
