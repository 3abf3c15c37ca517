/*
 * Reads mail from an older SQLite store spread over attached databases: mail_index, mail_fti and
 * mail_data, with folders and category_index read-only. For each message it rebuilds the envelope,
 * addresses, categories and MIME part tree, and every write throws NotSupportedException. The
 * constructor prepares the address and part queries and resolves column ordinals once. Load reads
 * one MailItems row, collects its addresses and calls LoadMimePart to build the part tree,
 * recording whether each part's header and body blobs exist. LoadMimePartContent fills a given
 * DbMimePart's header and content streams from those blobs, preferring the full-text index copy
 * for unencoded text/plain parts.
 */
using System;
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Mail;
using System.IO;
using RenriVel.Contact;
using RenriVel.Categories;
using RenriVel.Streams;
using static RenriVel.Mail.MailComposer;
using RenriVel.Accounts;
using RenriVel.Storage.Schedule;
using MailAddressType = RenriVel.Storage.Mail.MailAddressType;
using MailDownloadState = RenriVel.Storage.Mail.MailDownloadState;

namespace RenriVel.Import.Version6.Storage
{
	class DbMailRepository : DbItemRepository<IMailRepositoryItem>
	{
		/// <summary>
		/// Quotes an SQL identifier (a column name) of the old database.
		/// </summary>
		private static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

		/// <summary>
		/// Opens the blob of the row read-only; false when the row holds none (a null value or no
		/// row).
		/// </summary>
		private bool TryCreateBlobStream(string databaseName, string tableName, string columnName, long rowId, out Stream stream)
		{
			try
			{
				// Opening the blob is the whole test: callers only check the result and close the
				// stream, so no data is read here. Any SqliteException, not only a missing value,
				// is mapped to false.
				stream = new Microsoft.Data.Sqlite.SqliteBlob((Microsoft.Data.Sqlite.SqliteConnection)databaseConnection, databaseName, tableName, columnName, rowId, true);
				return true;
			}
			catch (Microsoft.Data.Sqlite.SqliteException)
			{
				stream = null;
				return false;
			}
		}

		/// <summary>
		/// Orders part names such as TEXT, 1, 1.2 and 2.1.3 so that a parent sorts before its
		/// children and siblings sort by number. Components are compared left to right, and at the
		/// first difference TEXT comes first; otherwise the numeric difference decides. For
		/// example, "1.10" against "1.2" compares 10 with 2 and returns 8, so 1.2 sorts first,
		/// while plain string order would put 1.10 first. A component that is neither TEXT nor an
		/// integer makes int.Parse throw FormatException.
		/// </summary>
		class PartNameComparer : IComparer<string>
		{
			public int Compare(string x, string y)
			{
				string[] sourcePath = x.Split(new char[] { '.' });
				string[] destinationPath = y.Split(new char[] { '.' });

				int i;
				for (i = 0; i < Math.Min(sourcePath.Length, destinationPath.Length); i++)
				{
					// If there is non matching path component...
					if (sourcePath[i] != destinationPath[i])
					{
						// TEXT is always closest to 'root'
						if (sourcePath[i] == "TEXT")
						{
							return -1;
						}

						if (destinationPath[i] == "TEXT")
						{
							return 1;
						}

						return int.Parse(sourcePath[i]) - int.Parse(destinationPath[i]);
					}
				}

				// e.g. 6.1.1 > 6.1
				if (i < sourcePath.Length)
				{
					return 1;
				}
				// e.g. 6.1 < 6.1.1
				else if (i < destinationPath.Length)
				{
					return -1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Passed to the base as the category parent type, so category lookups match only relations
		/// stored for mail items.
		/// </summary>
		private const ulong MailCategoryParentType = 4096;

		private readonly IDbCommand loadAddressesCommand;
		private readonly IDbCommand findAddressesCommand;
		private readonly IDbCommand loadPartCommand;
		private readonly IDbCommand loadPartFtiCommand;
		private readonly IDbCommand loadPartContentCommand;

		/// <summary>
		/// Column positions are resolved once in the constructor, so Load can use typed getters by
		/// index instead of looking up names for every row.
		/// </summary>
		private readonly int ordinalId;
		private readonly int ordinalDate;
		private readonly int ordinalSubject;
		private readonly int ordinalInReplyTo;
		private readonly int ordinalMessageId;
		private readonly int ordinalImportance;
		private readonly int ordinalAccount;
		private readonly int ordinalFlags;
		private readonly int ordinalType;
		private readonly int ordinalSize;
		private readonly int ordinalOperationsPerformed;
		private readonly int ordinalEditTime;
		private readonly int ordinalFolder;
		private readonly int ordinalUniqueId;
		private readonly int ordinalVersionId;
		private readonly int ordinalSynchronizationFlags;
		private readonly int ordinalOldFolderId;
		private readonly int ordinalReceivedDate;
		private readonly int ordinalReplyDate;
		private readonly int ordinalForwardDate;
		private readonly int ordinalReferences;
		private readonly int ordinalDownloadState;
		/// <summary>
		/// These three ordinals index the result of loadAddressesCommand, not MailItems.
		/// </summary>
		private readonly int ordinalAddressesType;
		private readonly int ordinalAddressesDisplayName;
		private readonly int ordinalAddressesAddress;

		/// <summary>
		/// When false, a mail that has a uniqueId gets no blob probing for its parts and is
		/// reported as fully downloaded (see Load).
		/// </summary>
		private readonly bool loadContent;

		public DbMailRepository(
			DataStore dataStore,
			bool loadContent) :
			base(
				dataStore,
				"",
				MailCategoryParentType,
				"mail_index.MailItems",
				new string[]
				{
					"mail_index",
					"mail_fti",
					"mail_data"
				},
				new string[]
				{
					"folders",
					"category_index"
				})
		{
			this.loadContent = loadContent;

			loadAddressesCommand = this.databaseConnection.CreateCommand();
			// Returns one message's addresses ordered by position. Load depends on this order when
			// it collects several To, Cc or Bcc addresses.
			loadAddressesCommand.CommandText =
				"SELECT " +
					Quote("type") + ", " +
					Quote("displayName") + ", " +
					Quote("address") +
				" FROM mail_index.MailAddresses" +
				" WHERE " + Quote("parentId") + "=@parentId " +
				"ORDER BY " + Quote("position") + " ASC";
			loadAddressesCommand.Prepare();

			findAddressesCommand = this.databaseConnection.CreateCommand();
			findAddressesCommand.CommandText =
				"SELECT " +
					Quote("type") + ", " +
					Quote("displayName") + ", " +
					Quote("address") +
				" FROM mail_index.MailAddresses" +
				" WHERE " + Quote("displayName") + " LIKE @displayName" +
				" GROUP BY " + Quote("address") +
				" ORDER BY " + Quote("id") + " DESC";
			findAddressesCommand.Prepare();

			loadPartCommand = this.databaseConnection.CreateCommand();
			// Returns every part row of one message. rowid is selected so that each row's header
			// and body blobs can be opened directly by row.
			loadPartCommand.CommandText =
				"SELECT " +
					Quote("id") + ", " +
					Quote("partName") + ", " +
					Quote("contentType") + ", " +
					Quote("contentId") + ", " +
					Quote("contentDescription") + ", " +
					Quote("contentTransferEncoding") + ", " +
					Quote("contentMD5") + ", " +
					Quote("contentDisposition") + ", " +
					Quote("contentLanguage") + ", " +
					Quote("contentLocation") + ", " +
					Quote("contentLength") + ", " +
					Quote("synchronizationKey") + ", " +
					Quote("rowid") +
				" FROM mail_data.LocalMailContents" +
				" WHERE id=@id";
			loadPartCommand.Prepare();

			loadPartFtiCommand = this.databaseConnection.CreateCommand();
			// Finds the full-text index row that holds a part's text, keyed by message id and part
			// name.
			loadPartFtiCommand.CommandText =
				"SELECT rowid FROM mail_fti.LocalMailsIndex3_content" +
				" WHERE c0id=@id AND c1partName=@partName";
			loadPartFtiCommand.Prepare();

			loadPartContentCommand = this.databaseConnection.CreateCommand();
			loadPartContentCommand.CommandText =
				"SELECT rowid FROM mail_data.LocalMailContents" +
				" WHERE id=@id AND partName=@partName";
			loadPartContentCommand.Prepare();

			// Run only to read column positions from the result; no rows are read. A missing
			// column makes GetOrdinal throw, so a schema mismatch fails here at construction.
			using (IDbCommand command = this.databaseConnection.CreateCommand())
			{
				command.CommandText = "SELECT * FROM mail_index.MailItems;";

				using (IDataReader typeReader = command.ExecuteReader())
				{
					ordinalId = typeReader.GetOrdinal("id");
					ordinalDate = typeReader.GetOrdinal("date");
					ordinalSubject = typeReader.GetOrdinal("subject");
					ordinalInReplyTo = typeReader.GetOrdinal("inReplyTo");
					ordinalMessageId = typeReader.GetOrdinal("messageId");
					ordinalImportance = typeReader.GetOrdinal("importance");
					ordinalAccount = typeReader.GetOrdinal("account");
					ordinalFlags = typeReader.GetOrdinal("flags");
					ordinalType = typeReader.GetOrdinal("type");
					ordinalSize = typeReader.GetOrdinal("size");
					ordinalOperationsPerformed = typeReader.GetOrdinal("operationsPerformed");
					ordinalEditTime = typeReader.GetOrdinal("editTime");
					ordinalFolder = typeReader.GetOrdinal("folder");
					ordinalUniqueId = typeReader.GetOrdinal("uniqueId");
					ordinalVersionId = typeReader.GetOrdinal("versionId");
					ordinalSynchronizationFlags = typeReader.GetOrdinal("syncFlags");
					ordinalOldFolderId = typeReader.GetOrdinal("syncFolder");
					ordinalReceivedDate = typeReader.GetOrdinal("receivedDate");
					ordinalReplyDate = typeReader.GetOrdinal("replyDate");
					ordinalForwardDate = typeReader.GetOrdinal("forwardDate");
					ordinalReferences = typeReader.GetOrdinal("references");
					ordinalDownloadState = typeReader.GetOrdinal("downloadState");
				}
			}

			// Parent id 0 serves only to let the prepared command run and expose its column
			// positions.
			AddParameter(loadAddressesCommand, "@parentId", 0);

			using (IDataReader addressReader = loadAddressesCommand.ExecuteReader())
			{
				ordinalAddressesType = addressReader.GetOrdinal("type");
				ordinalAddressesDisplayName = addressReader.GetOrdinal("displayName");
				ordinalAddressesAddress = addressReader.GetOrdinal("address");
			}
		}

		protected override void OnDisposing()
		{
			if (loadAddressesCommand != null)
				loadAddressesCommand.Dispose();

			if (findAddressesCommand != null)
				findAddressesCommand.Dispose();

			if (loadPartCommand != null)
				loadPartCommand.Dispose();

			if (loadPartFtiCommand != null)
				loadPartFtiCommand.Dispose();

			if (loadPartContentCommand != null)
				loadPartContentCommand.Dispose();

			if (findAddressesCommand != null)
				findAddressesCommand.Dispose();

			base.OnDisposing();
		}

		/// <summary>
		/// Fills mimePart.header and mimePart.content from the stored blobs of the part identified
		/// by message id and part name. It holds the database read lock and the command's lock
		/// throughout. When no row matches, it does nothing. The finally block clears the
		/// parameters so that a failed read leaves nothing on the shared command.
		/// </summary>
		public void LoadMimePartContent(DbMimePart mimePart)
		{
			using (databaseLock.ReadLock())
			lock (loadPartContentCommand)
			{
				try
				{
					AddParameter(loadPartContentCommand, "@id", mimePart.messageId);
					AddParameter(loadPartContentCommand, "@partName", mimePart.partName);

					using (IDataReader reader = loadPartContentCommand.ExecuteReader())
					{
						// No matching part row: header and content are left as they were.
						if (!reader.Read())
							return;

						long rowId = (long)reader["rowid"];

						if (mimePart.IsHeaderDownloaded)
						{
							using (Stream stream = new Microsoft.Data.Sqlite.SqliteBlob((Microsoft.Data.Sqlite.SqliteConnection)databaseConnection, "mail_data", "LocalMailContents", "partHeader", rowId, true))
							{
								// The buffer is sized to the blob's length before the copy.
								ScatteredMemoryStream headerStream = new ScatteredMemoryStream((int)stream.Length);

								StreamHelper.CopyStream(stream, headerStream);

								mimePart.header = headerStream;
							}
						}

						if (mimePart.IsContentDownloaded)
						{
							// Unencoded text/plain bodies come from the full-text index copy when
							// one exists. That copy is read as UTF-8 and rewritten in the part's
							// declared charset, so the resulting bytes match the charset the part
							// announces.
							if (mimePart.ContentType.MediaType.Equals("text/plain", StringComparison.OrdinalIgnoreCase) && !mimePart.contentIsEncoded)
							{
								AddParameter(loadPartFtiCommand, "@id", mimePart.messageId);
								AddParameter(loadPartFtiCommand, "@partName", mimePart.partName);

								object rowid = loadPartFtiCommand.ExecuteScalar();

								// loadPartFtiCommand is used only here, inside the
								// loadPartContentCommand lock. Its parameters are cleared right
								// after the scalar query so that the next call starts clean.
								loadPartFtiCommand.Parameters.Clear();

								// No index row gives a non-long result, and the code falls through
								// to the raw partBody blob below.
								if (rowid is long)
								{
									using (Stream stream = new Microsoft.Data.Sqlite.SqliteBlob((Microsoft.Data.Sqlite.SqliteConnection)databaseConnection, "mail_fti", "LocalMailsIndex3_content", "c2content", (long)rowid, true))
									{
										// The capacity uses the UTF-8 byte length, which may
										// differ from the re-encoded size.
										ScatteredMemoryStream contentStream = new ScatteredMemoryStream((int)stream.Length);

										StreamReader reader2 = new StreamReader(stream, System.Text.Encoding.UTF8);
										StreamWriter writer = new StreamWriter(contentStream, CharsetEncoding.GetEncoding(mimePart.ContentType.CharSet));

										char[] buffer = new char[8192];
										int bufferLength;

										while ((bufferLength = reader2.ReadBlock(buffer, 0, buffer.Length)) > 0)
										{
											writer.Write(buffer, 0, bufferLength);
										}

										// Flush pushes buffered characters into contentStream. The
										// writer is not disposed, which leaves contentStream open
										// for mimePart.
										writer.Flush();

										mimePart.content = contentStream;

										return;
									}
								}
							}

							// Reached for encoded parts, for parts that are not text/plain, and
							// when the index holds no row.
							using (Stream stream = new Microsoft.Data.Sqlite.SqliteBlob((Microsoft.Data.Sqlite.SqliteConnection)databaseConnection, "mail_data", "LocalMailContents", "partBody", rowId, true))
							{
								ScatteredMemoryStream contentStream = new ScatteredMemoryStream((int)stream.Length);

								StreamHelper.CopyStream(stream, contentStream);

								// Repair nonconforming "multipart" messages
								if (mimePart.ContentType.Type == "multipart")
								{
									// The CRLF is appended only to the loaded copy; the stored
									// blob is unchanged.
									contentStream.WriteByte((byte)'\r');
									contentStream.WriteByte((byte)'\n');
								}

								mimePart.content = contentStream;

								return;
							}
						}
					}
				}
				finally
				{
					loadPartContentCommand.Parameters.Clear();
				}
			}
		}

		/// <summary>
		/// Builds one message's part tree. It reads all part rows, sorts them with PartNameComparer
		/// so that parents come before children, then links each part to the part named by its own
		/// name minus the last component; names with no dot attach to TEXT. The first part in sort
		/// order is returned as the root. Example: parts TEXT, 1, 1.1 and 2 give 1 and 2 under
		/// TEXT, and 1.1 under 1.
		/// </summary>
		public DbMimePart LoadMimePart(ulong messageId, bool currentLoadContent)
		{
			using (databaseLock.ReadLock())
			{
				DbMimePart currentDbMimePart;

				SortedDictionary<string, DbMimePart> mimeParts = new SortedDictionary<string, DbMimePart>(new PartNameComparer());

				lock (loadPartCommand)
				{
					try
					{
						AddParameter(loadPartCommand, "@id", messageId);

						using (IDataReader reader = loadPartCommand.ExecuteReader())
						{
							while (reader.Read())
							{
								long contentTransferEncoding = (long)reader["contentTransferEncoding"];
								long rowId = (long)reader["rowid"];

								bool isHeaderDownloaded;
								bool isContentDownloaded;

								// With currentLoadContent false, no blobs are probed and both
								// flags stay false.
								if (currentLoadContent)
								{
									Stream stream;

									// This only tests whether each blob exists. The stream is
									// closed at once, and the content is read later by
									// LoadMimePartContent.
									if (isHeaderDownloaded = TryCreateBlobStream("mail_data", "LocalMailContents", "partHeader", rowId, out stream))
									{
										stream.Close();
									}

									if (isContentDownloaded = TryCreateBlobStream("mail_data", "LocalMailContents", "partBody", rowId, out stream))
									{
										stream.Close();
									}
								}
								else
								{
									isHeaderDownloaded = isContentDownloaded = false;
								}

								// contentTransferEncoding packs two values: the low 16 bits hold
								// the encoding, and bit 16 (0x10000) is passed as a boolean flag.
								// For example, 0x10003 gives encoding value 3 with the flag set. A
								// null contentDisposition gives null, and contentLanguage is split
								// on commas.
								currentDbMimePart = new DbMimePart(
									this,
									reader["partName"] as string,
									new ContentType((string)reader["contentType"]),
									reader["contentId"] as string,
									reader["contentDescription"] as string,
									(ContentTransferEncoding)(contentTransferEncoding & 0xFFFF),
									reader["contentMD5"] as string,
									reader["contentDisposition"] is DBNull ? null : new ContentDisposition((string)reader["contentDisposition"]),
									((string)reader["contentLanguage"]).Split(new char[] { ',' }),
									reader["contentLocation"] as string,
									reader["synchronizationKey"] as string,
									messageId,
									(contentTransferEncoding & 0x10000) != 0,
									Convert.ToInt64(reader["contentLength"]),
									isHeaderDownloaded,
									isContentDownloaded);
								// SortedDictionary.Add throws ArgumentException on a duplicate
								// key. Because keys are compared with PartNameComparer, two names
								// it rates equal also count as duplicates.
								mimeParts.Add((string)reader["partName"], currentDbMimePart);
							}
						}
					}
					finally
					{
						loadPartCommand.Parameters.Clear();
					}
				}

				using (IEnumerator<KeyValuePair<string, DbMimePart>> enumerator = mimeParts.GetEnumerator())
				{
					enumerator.MoveNext();

					// The first entry in comparer order becomes the root, and every later entry is
					// attached below it or below its descendants.
					currentDbMimePart = enumerator.Current.Value;

					while (enumerator.MoveNext())
					{
						// The parent name drops the last dot component, so 1.2.3 becomes 1.2; a
						// name with no dot is a child of TEXT.
						string parentPartName = enumerator.Current.Key;
						int lastDot = parentPartName.LastIndexOf('.');

						if (lastDot != -1)
						{
							parentPartName = parentPartName.Substring(0, lastDot);
						}
						else
						{
							parentPartName = "TEXT";
						}

						DbMimePart parentDbMimePart;

						// If the computed parent is missing, the whole tree is discarded and an
						// empty part is returned instead of a partial tree.
						if (!mimeParts.TryGetValue(parentPartName, out parentDbMimePart))
						{
							// Corrupted mime part.
							return new DbMimePart(this, MimePart.Empty);
						}

						parentDbMimePart.subParts.Add(enumerator.Current.Value);
						enumerator.Current.Value.parent = parentDbMimePart;
					}
				}

				return currentDbMimePart;
			}
		}

		/// <summary>
		/// Accepts ids stored without angle brackets by retrying with them added. If both parses
		/// fail, the result is whatever the second TryParse left in mId.
		/// </summary>
		private MessageId FixMessageId(string id)
		{
			MessageId mId;

			if (!MessageId.TryParse(id, out mId))
			{
				MessageId.TryParse("<" + id + ">", out mId);
			}

			return mId;
		}
		
		/// <summary>
		/// Builds one mail from the current MailItems row. It runs the address query for the row's
		/// id, sorts addresses by type, parses In-Reply-To and References, and decides whether part
		/// blobs are probed. It then loads the part tree and the category names.
		/// </summary>
		protected override IMailRepositoryItem Load(IDataReader reader)
		{
			MailAddress from = null;
			MailAddress replyTo = null;
			MailAddress sender = null;
			MailAddressCollection to = new MailAddressCollection();
			MailAddressCollection cc = new MailAddressCollection();
			MailAddressCollection bcc = new MailAddressCollection();
			MessageIdCollection inReplyTo;
			MessageIdCollection references;

			ulong id = (ulong)reader.GetInt64(ordinalId);

			AddParameter(loadAddressesCommand, "@parentId", id);

			using (IDataReader addressReader = loadAddressesCommand.ExecuteReader())
			{
				while (addressReader.Read())
				{
					// The stored type is a bit index turned into a flag value: stored 0 gives 1,
					// and stored 2 gives 4. Types not handled by the switch are ignored.
					MailAddressType type = (MailAddressType)(1 << addressReader.GetInt32(ordinalAddressesType));
					MailAddress address = new MailAddress(
						addressReader.GetString(ordinalAddressesDisplayName),
						addressReader.GetString(ordinalAddressesAddress));

					switch (type)
					{
						// For From, ReplyTo and Sender, a later row overwrites an earlier one. To,
						// Cc and Bcc keep every address, in position order.
						case MailAddressType.From:
							from = address;
							break;
						case MailAddressType.ReplyTo:
							replyTo = address;
							break;
						case MailAddressType.Sender:
							sender = address;
							break;
						case MailAddressType.To:
							to.Add(address);
							break;
						case MailAddressType.Cc:
							cc.Add(address);
							break;
						case MailAddressType.Bcc:
							bcc.Add(address);
							break;
					}
				}
			}

			loadAddressesCommand.Parameters.Clear();

			// A mail without any one of the From, ReplyTo or Sender rows is rejected with
			// InvalidDataException.
			if (from == null || replyTo == null || sender == null)
				throw new InvalidDataException();

			if (reader.IsDBNull(ordinalInReplyTo))
			{
				inReplyTo = new MessageIdCollection();
			}
			else
			{
				// The TryParse result is not checked, so an unparsable value leaves whatever
				// TryParse put in inReplyTo; the same holds for references below.
				MessageIdCollection.TryParse(reader.GetString(ordinalInReplyTo), out inReplyTo);
			}

			if (reader.IsDBNull(ordinalReferences))
			{
				references = new MessageIdCollection();
			}
			else
			{
				MessageIdCollection.TryParse(reader.GetString(ordinalReferences), out references);
			}

			// Blobs are probed when loadContent is set or the mail has no uniqueId; otherwise the
			// stored download state is skipped and FullyDownloaded is reported. Example: with
			// loadContent false and a non-null uniqueId, there is no probing and the state is
			// FullyDownloaded.
			bool currentLoadContent = loadContent || reader.IsDBNull(ordinalUniqueId);
			MailDownloadState mailDownloadState = currentLoadContent ? (MailDownloadState)reader.GetInt64(ordinalDownloadState) : MailDownloadState.FullyDownloaded;

			// Stored dates are marked UTC without conversion. Null reply and forward dates become
			// DateTime.MinValue, and receivedDate is passed in two argument positions.
			return new MailRepositoryItem(
				id,
				new MailEnvelope(
					DateTime.SpecifyKind(reader.GetDateTime(ordinalDate), DateTimeKind.Utc),
					reader.GetString(ordinalSubject),
					from,
					replyTo,
					sender,
					to,
					cc,
					bcc,
					inReplyTo,
					references,
					reader.IsDBNull(ordinalMessageId) ? new MessageId((string)null) : FixMessageId(reader.GetString(ordinalMessageId)),
					(MailImportance)reader.GetInt64(ordinalImportance)),
				LoadMimePart(id, currentLoadContent),
				(MailFlags)reader.GetInt64(ordinalFlags),
				reader.GetInt64(ordinalSize),
				reader.GetInt64(ordinalOperationsPerformed),
				new TimeSpan(reader.GetInt64(ordinalEditTime)),
				reader.GetString(ordinalAccount),
				(ulong)reader.GetInt64(ordinalFolder),
				reader.IsDBNull(ordinalUniqueId) ? null : (string)reader.GetValue(ordinalUniqueId),
				reader.IsDBNull(ordinalVersionId) ? null : (string)reader.GetValue(ordinalVersionId),
				(ulong)reader.GetInt64(ordinalSynchronizationFlags),
				(ulong)reader.GetInt64(ordinalOldFolderId),
				DateTime.SpecifyKind(reader.GetDateTime(ordinalReceivedDate), DateTimeKind.Utc),
				reader.IsDBNull(ordinalReplyDate) ? DateTime.MinValue : DateTime.SpecifyKind(reader.GetDateTime(ordinalReplyDate), DateTimeKind.Utc),
				reader.IsDBNull(ordinalForwardDate) ? DateTime.MinValue : DateTime.SpecifyKind(reader.GetDateTime(ordinalForwardDate), DateTimeKind.Utc),
				mailDownloadState,
				null,
				DateTime.MinValue,
				LoadCategoryNames(id),
				DateTime.SpecifyKind(reader.GetDateTime(ordinalReceivedDate), DateTimeKind.Utc),
				RenriVel.Mail.Classification.MailClassification.None);
		}

		protected override IMailRepositoryItem Store(IMailRepositoryItem mail)
		{
			throw new NotSupportedException();
		}

		protected override void Update(IEnumerable<IMailRepositoryItem> mailItems, IEnumerable<string> propertyNames)
		{
			throw new NotSupportedException();
		}

		protected override void RemoveOids(object senderContext, string oidList)
		{
			throw new NotSupportedException();
		}
	}
}
