/*
 * Persists certificate items in SQLite as a CertificateItems row plus child rows in
 * CertificateEmails, SerialNumbers and UploadStatus, keyed by parentId. Store writes the main row
 * and then each child; Load rebuilds an item from main-row values by running one child query per
 * table. FindByOids serves up to 20 ids from objectCache and fetches the missing ones in a single
 * batched query. Update applies named property changes per item inside a transaction, RemoveOids
 * deletes child rows alongside the base removal, and FindCallback turns child-table conditions
 * into id subqueries. Cached commands are released in OnDisposingGeneratedCode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using RenriVel.Collections;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Certificate.Data
{
	public partial class DbCertificateRepository : DbRepository<ICertificateRepositoryItem>
	{
		private SqliteCommand loadOidsCommand;

		public DbCertificateRepository(DataStore dataStore, string dbLocation)
			: base(dataStore, dbLocation, "CertificateItems", null, new[] { "certificates"}, System.Array.Empty<string>())
		{
		}

		/// <summary>
		/// Replaces NULL columns with empty values: an empty byte array, empty strings, and
		/// DateTime.MinValue for missing dates. It then runs the email, serial number and upload
		/// status queries for this id, so every loaded item costs three child queries.
		/// </summary>
		private ICertificateRepositoryItem Load(ulong id, CertificateObjectFlags flags,
			byte[] certificate, string subject, string issuer, string thumbprint,
			string friendlyName, System.DateTime? notBefore, System.DateTime? notAfter, string password)
		{
			return new CertificateRepositoryItem(id, flags, certificate ?? System.Array.Empty<byte>(),
				LoadEmails(id), LoadSerialNumbers(id), subject ?? string.Empty,
				issuer ?? string.Empty, thumbprint ?? string.Empty, friendlyName ?? string.Empty,
				notBefore ?? System.DateTime.MinValue, notAfter ?? System.DateTime.MinValue,
				password ?? string.Empty, new ImmutableValueCollection<CertificateUploadStatus>(LoadUploadStatus(id)));
		}

		/// <summary>
		/// Maps each upload status value to its UploadStatus row id; if an equal key appears again,
		/// the later row id wins. The reader must be disposed, because until then it holds the
		/// select command's lock.
		/// </summary>
		private Dictionary<CertificateUploadStatus, ulong> LoadUploadStatus(ulong parentId)
		{
			var uploadStatus = new Dictionary<CertificateUploadStatus, ulong>();
			SelectUploadStatus(parentId).ForEachAndDispose(row =>
			{
				uploadStatus[new CertificateUploadStatus(row.Provider, row.Uploaded, row.Verified)] = row.Id;
			});
			return uploadStatus;
		}

		public ICollection<string> LoadEmails(ulong parentId)
		{
			return SelectEmails(parentId).ToListAndDispose();
		}

		public ICollection<string> LoadSerialNumbers(ulong parentId)
		{
			return SelectSerialNumbers(parentId).ToListAndDispose();
		}

		/// <summary>
		/// Takes a fresh id from GetPrimaryKey, inserts the main row, then one row per email and
		/// one per serial number. The returned copy carries the new id and an empty upload status
		/// collection, whatever statuses the input held.
		/// </summary>
		protected override ICertificateRepositoryItem Store(ICertificateRepositoryItem certificate)
		{
			var id = GetPrimaryKey();
			Add(id, certificate.Subject, certificate.Issuer, certificate.Thumbprint,
				certificate.FriendlyName, certificate.NotBefore, certificate.NotAfter,
				certificate.Flags, certificate.SerializedCertificate);
			foreach (string email in certificate.Emails)
			{
				AddEmail(id, email);
			}
			foreach (string serialNumber in certificate.SerialNumbers)
			{
				AddSerialNumber(id, serialNumber);
			}
			return new CertificateRepositoryItem(id, certificate.Flags, certificate.SerializedCertificate,
				certificate.Emails, certificate.SerialNumbers, certificate.Subject,
				certificate.Issuer, certificate.Thumbprint, certificate.FriendlyName, certificate.NotBefore,
				certificate.NotAfter, certificate.EncryptedPassword, new ImmutableValueCollection<CertificateUploadStatus>(
					new Dictionary<CertificateUploadStatus, ulong>()));
		}

		protected void StoreEmail(ulong parentId, string email)
		{
			AddEmail(parentId, email);
		}

		protected void StoreSerialNumber(ulong parentId, string serialNumber)
		{
			AddSerialNumber(parentId, serialNumber);
		}

		/// <summary>
		/// Opens one transaction per item and applies each requested property. An unrecognized
		/// property name throws NotSupportedException before Commit, so that item's changes are not
		/// committed, while items already processed stay committed.
		/// </summary>
		protected override void Update(IEnumerable<ICertificateRepositoryItem> certificateItems, IEnumerable<string> propertyNames)
		{
			using (databaseConnection.CreateCommand())
			{
				foreach (var certificateItem in certificateItems)
				{
					using var transaction = databaseConnection.BeginTransaction(true);
					foreach (var propertyName in propertyNames)
					{
						switch (propertyName)
						{
							// The collection's Commit receives two callbacks: one deletes
							// UploadStatus rows by id, and the other inserts new values under this
							// item's Oid.
							case "uploadStatus":
								((ImmutableValueCollection<CertificateUploadStatus>)certificateItem.UploadStatus).Commit(
									ids => RemoveDependentItems("UploadStatus", ids),
									value => StoreUploadStatus(certificateItem.Oid, value));
								break;
							case "flags":
								UpdateCertificateFlags(transaction, certificateItem.Oid, certificateItem.Flags);
								break;
							case "password":
								UpdateCertificatePassword(transaction, certificateItem.Oid, certificateItem.EncryptedPassword);
								break;
							default:
								throw new System.NotSupportedException();
						}
					}
					transaction.Commit();
				}
			}
		}

		private ulong StoreUploadStatus(ulong parentId, CertificateUploadStatus value)
		{
			return AddUploadStatus(parentId, value.ProviderName, value.Uploaded, value.Verified);
		}

		/// <summary>
		/// After the base removal, deletes the same ids' rows from all three child tables in one
		/// batch. oidList is spliced directly into the SQL, so "3,7" yields parentId IN (3,7).
		/// </summary>
		protected override void RemoveOids(object senderContext, string oidList)
		{
			base.RemoveOids(senderContext, oidList);

			using var command = databaseConnection.CreateCommand();
			command.CommandText = "DELETE FROM CertificateEmails WHERE parentId IN (" + oidList + ");" +
				"DELETE FROM SerialNumbers WHERE parentId IN (" + oidList + ");" +
				"DELETE FROM UploadStatus WHERE parentId IN (" + oidList + ");";
			command.ExecuteScalar();
		}

		/// <summary>
		/// Conditions on child data become an id subquery on the child table, with the column name,
		/// operator and operand taken from the query object. Any other condition falls through to
		/// the base implementation.
		/// </summary>
		protected override RewrittenCondition FindCallback(QueryCondition query, QueryContext context)
		{
			if (query is SerialNumberQuery serialQuery)
			{
				return (RewrittenCondition)($"\"id\" IN (SELECT \"parentId\" FROM SerialNumbers WHERE " +
					$"\"{serialQuery.Name}\"{GetQueryOperator(serialQuery)}{GetQueryOperand(serialQuery)})");
			}
			else if (query is EmailQuery emailQuery)
			{
				return (RewrittenCondition)($"\"id\" IN (SELECT \"parentId\" FROM CertificateEmails WHERE " +
					$"\"{emailQuery.Name}\"{GetQueryOperator(emailQuery)}{GetQueryOperand(emailQuery)})");
			}
			else if (query is UploadedUnverifiedQuery)
			{
				// Matches items whose flags include bit value 64 and that have at least one
				// UploadStatus row with uploaded set and verified NULL.
				return (RewrittenCondition)("(\"flags\" & 64) AND \"id\" IN (SELECT \"parentId\" FROM UploadStatus WHERE \"uploaded\" IS NOT NULL AND \"verified\" IS NULL)");
			}

			return base.FindCallback(query, context);
		}

		static DbCertificateRepository()
		{
			ValidateIntegrity();
		}

		static void ValidateIntegrity()
		{
		}

		public override int HighestSupportedVersion => 6;

		/// <summary>
		/// Fills items[i] for oids[i]. It accepts at most 20 ids and an items array at least that
		/// long; otherwise it throws NotSupportedException. Ids found neither in the cache nor in
		/// the table leave their slot null.
		/// </summary>
		public sealed override void FindByOids(IList<ulong> oids, ICertificateRepositoryItem[] items)
		{
			ThrowIfDisposed();
			int count = oids.Count;
			if (count > 20 || items.Length < count)
			{
				throw new System.NotSupportedException();
			}
			bool notFoundItems = false;
			lock (objectCache)
			{
				for (int index = 0; index < count; ++index)
				{
					notFoundItems |= !objectCache.TryGetValue(oids[index], out items[index]);
				}
			}
			if (notFoundItems)
			{
				// Reached only on a cache miss. The read lock is taken before the objectCache
				// lock, and disposal is checked again because it may have happened while waiting.
				using (databaseLock.ReadLock())
				{
					ThrowIfDisposed();
					lock (objectCache)
					{
						if (loadOidsCommand == null)
						{
							loadOidsCommand = databaseConnection.CreateCommand();
							loadOidsCommand.CommandText = "SELECT \"id\", \"flags\", \"certificate\", " +
								"\"subject\", \"issuer\", \"thumbprint\", \"friendlyName\", \"notBefore\", \"notAfter\", \"password\" " +
								$"FROM {indexTable} WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, " +
								"@id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
							for (int index = 1; index <= 20; ++index)
							{
								loadOidsCommand.AddParameter($"@id{index}", 0);
							}
						}
						oidsToIndex.Clear();
						int count2 = 0;
						for (int index = 0; index < count; ++index)
						{
							if (items[index] == null)
							{
								// Rechecked because another caller may have loaded this id between
								// the first cache pass and acquiring the locks.
								objectCache.TryGetValue(oids[index], out items[index]);
								if (items[index] == null)
								{
									((SqliteParameter)loadOidsCommand.Parameters[count2++]).Value = oids[index];
									// Records which output slot each queried id fills. If the same
									// id appears twice, it is bound twice, but only the later
									// position receives the loaded item.
									oidsToIndex[oids[index]] = index;
								}
							}
						}
						if (count2 != 0)
						{
							// Overwrites values left from an earlier call. For example, with 3
							// missing ids, parameters 3 through 19 become -1, so stale ids are not
							// loaded again.
							for (int index = count2; index < 20; ++index)
							{
								((SqliteParameter)loadOidsCommand.Parameters[index]).Value = -1;
							}
							loadOidsCommand.Transaction = null;
							using (var dataReader = loadOidsCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									long oid = dataReader.GetInt64(0);
									int flags = dataReader.GetInt32(1);
									// Column indexes here must match the SELECT list built above.
									// Dates are tick counts read back as UTC.
									byte[] certificate = dataReader.IsDBNull(2) ? null : (byte[])dataReader.GetValue(2);
									string subject = dataReader.IsDBNull(3) ? null : dataReader.GetString(3);
									string issuer = dataReader.IsDBNull(4) ? null : dataReader.GetString(4);
									string thumbprint = dataReader.IsDBNull(5) ? null : dataReader.GetString(5);
									string friendlyName = dataReader.IsDBNull(6) ? null : dataReader.GetString(6);
									DateTime? notBefore = dataReader.IsDBNull(7) ? null : new DateTime(dataReader.GetInt64(7),
										DateTimeKind.Utc);
									DateTime? notAfter = dataReader.IsDBNull(8) ? null : new DateTime(dataReader.GetInt64(8),
										DateTimeKind.Utc);
									string password = dataReader.IsDBNull(9) ? null : dataReader.GetString(9);
									var certificateItem = Load((ulong)oid, (CertificateObjectFlags)flags, certificate,
										subject, issuer, thumbprint, friendlyName, notBefore, notAfter, password);
									int index = oidsToIndex[certificateItem.Oid];
									items[index] = certificateItem;
									// Caching the loaded item lets the next call for this id be
									// answered by the first lock-only pass.
									objectCache[certificateItem.Oid] = certificateItem;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each cached command is created lazily on first use, so any of them may still be null
		/// here.
		/// </summary>
		protected override void OnDisposingGeneratedCode()
		{
			base.OnDisposingGeneratedCode();
			loadOidsCommand?.Dispose();
			__AddCommand0?.Dispose();
			__AddEmailCommand0?.Dispose();
			__SelectEmailsCommand0?.Dispose();
			__AddSerialNumberCommand0?.Dispose();
			__SelectSerialNumbersCommand0?.Dispose();
			__AddUploadStatusCommand0?.Dispose();
			__SelectUploadStatusCommand0?.Dispose();
			__UpdateCertificateFlagsCommand0?.Dispose();
			__UpdateCertificatePasswordCommand0?.Dispose();
		}

		/// <summary>
		/// Holds one UploadStatus row in the column order the typed reader reads it: id, provider,
		/// uploaded, verified.
		/// </summary>
		private record UploadStatusRow(ulong Id, string Provider, DateTime Uploaded, DateTime? Verified);
	}
}
