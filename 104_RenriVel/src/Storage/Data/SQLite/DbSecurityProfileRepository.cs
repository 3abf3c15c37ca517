/*
 * Maps security profiles to rows of the SecurityProfileItems table in the security_index database.
 * The constructor prepares one INSERT command that Store fills, runs and clears on each call. Load
 * rebuilds an item from a reader row, and Update builds a fresh UPDATE per item that names only
 * the requested columns. Ids, flags and certificate ids are unsigned or enum values in memory but
 * are written and read as signed 64-bit integers, so every path casts through Int64.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using RenriVel.Db;
using RenriVel.UI.Controls;
namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Provides repository of the security profile.
	/// </summary>
	class DbSecurityProfileRepository:DbRepository<ISecurityProfileRepositoryItem>, ISecurityProfileRepository
	{
		/// <summary>
		/// Created once and shared by every Store call, so its parameters must be cleared after
		/// each execution.
		/// </summary>
		readonly IDbCommand addCommand;
		
		/// <summary>
		/// Creates the repository.
		/// </summary>
		/// <param name="compactor">Data compactor.</param>
		public DbSecurityProfileRepository(Compactor compactor):base(compactor, "security_index.SecurityProfileItems", new string[]{"security_index"})
		{
			addCommand = databaseConnection.CreateCommand();
			
			// The trailing SELECT @id makes ExecuteScalar return the id that was just inserted.
			addCommand.CommandText = "INSERT INTO security_index.SecurityProfileItems (   " +
				"\"id\", \"flags\", \"name\", \"encryptionAlgorithm\", \"encryptionAlgorithmKeyLength\", \"encryptionCertificate\",    " +
				"\"signatureAlgorithm\", \"signatureCertificate\")" + "\tVALUES    " +
				"(@id,@flags,@name,@encryptionAlgorithm,@encryptionAlgorithmKeyLength,@encryptionCertificate,   "+
				"@signatureAlgorithm,@signatureCertificate);SELECT @id;";
			
			addCommand.Prepare();
		}
		
		/// <summary>
		/// Disposes the repository.
		/// </summary>
		/// <param name="disposing">Indicates if we are disposing.</param>
		protected override void Dispose(bool disposing)
		{
			if (addCommand != null) addCommand.Dispose();
			
			// Runs after the command is disposed, so the connection that created it is released
			// last.
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Loads the object from storage.
		/// </summary>
		/// <param name="reader">IDataReader to load the object from.</param>
		/// <returns>Object.</returns>
		protected override ISecurityProfileRepositoryItem Load(IDataReader reader)
		{
			// Each value is unboxed as Int64 before narrowing, because casting a boxed Int64
			// straight to int or UInt64 fails. Null name or algorithm columns become empty strings
			// and a null key length becomes 0; id, flags and both certificate columns have no
			// DBNull check, so a null there makes the cast throw.
			return new DbSecurityProfileRepositoryItem((UInt64)(Int64)reader["id"], this, (SecurityProfileObjectFlags)(int)(Int64)reader["flags"],
				reader["name"] is DBNull ? string.Empty : (string)reader["name"],
				reader["encryptionAlgorithm"] is DBNull ? string.Empty : (string)reader["encryptionAlgorithm"],
				reader["encryptionAlgorithmKeyLength"] is DBNull ? 0 : (int)(Int64)reader["encryptionAlgorithmKeyLength"],
				(UInt64)(Int64)reader["encryptionCertificate"],
				reader["signatureAlgorithm"] is DBNull ? string.Empty : (string)reader["signatureAlgorithm"],
				(UInt64)(Int64)reader["signatureCertificate"]);
		}

		/// <summary>
		/// Creates new item in the storage.
		/// </summary>
		/// <param name="profile">Item to create.</param>
		/// <returns>Created item.</returns>
		protected override ISecurityProfileRepositoryItem Store(ISecurityProfileRepositoryItem profile)
		{
			// The key comes from GetPrimaryKey rather than the item's own Oid, which is 0 for
			// items built without one.
			Database.AddParameter(addCommand, "@id", GetPrimaryKey());
			
			Database.AddParameter(addCommand, "@flags", (Int64)(int)profile.Flags);
			
			Database.AddParameter(addCommand, "@name", profile.Name);
			
			Database.AddParameter(addCommand, "@encryptionAlgorithm", profile.EncryptionAlgorithm);
			
			Database.AddParameter(addCommand, "@encryptionAlgorithmKeyLength", (Int64)profile.EncryptionAlgorithmKeyLength);
			
			Database.AddParameter(addCommand, "@encryptionCertificate", (Int64)profile.EncryptionCertificate);
			
			Database.AddParameter(addCommand, "@signatureAlgorithm", profile.SignatureAlgorithm);
			
			Database.AddParameter(addCommand, "@signatureCertificate", (Int64)profile.SignatureCertificate);
			
			// Reads back the @id value selected after the insert and casts it from Int64 to the
			// unsigned oid.
			UInt64 oid = (UInt64)(Int64)addCommand.ExecuteScalar();

			// Without this, the next Store would add a second set of parameters with the same
			// names to the shared command.
			Database.ClearParameters(addCommand);
			
			// The returned item carries the new oid, while the profile that was passed in keeps
			// its old one.
			DbSecurityProfileRepositoryItem dbItem = new DbSecurityProfileRepositoryItem(oid, this, profile);
			
			return dbItem;
		}

		/// <summary>
		/// Updates the specified properties, if they exist in the item.
		/// </summary>
		/// <param name="securityProfileItems">Items to update.</param>
		/// <param name="propertyNames">List of the names of the properties to update.</param>
		protected override void Update(IEnumerable<ISecurityProfileRepositoryItem> securityProfileItems, IEnumerable<string> propertyNames)
		{
			foreach (DbSecurityProfileRepositoryItem item in securityProfileItems)
			{
				using (IDbCommand command = databaseConnection.CreateCommand())
				{
					StringBuilder propertiesToUpdate = new StringBuilder();

					// Each name becomes a column=@column pair. For example, {"name", "flags"}
					// gives "name=@name,flags=@flags,", and the trailing comma is trimmed below.
					foreach (string propertyName in propertyNames)
					{
						string parameterName = "@" + propertyName;
						
						propertiesToUpdate.AppendFormat("{0}={1},", propertyName, parameterName);
						switch (propertyName)
						{
							case "flags":
								Database.AddParameter(command, parameterName, (Int64)(int)item.Flags);
								break;
							
							case "name":
								Database.AddParameter(command, parameterName, item.Name);
								break;
							
							case "encryptionAlgorithm":
								Database.AddParameter(command, parameterName, item.EncryptionAlgorithm);
								break;
							
							case "encryptionAlgorithmKeyLength":
								Database.AddParameter(command, parameterName, (Int64)item.EncryptionAlgorithmKeyLength);
								break;
							
							case "encryptionCertificate":
								Database.AddParameter(command, parameterName, (Int64)item.EncryptionCertificate);
								break;
							
							case "signatureAlgorithm":
								Database.AddParameter(command, parameterName, item.SignatureAlgorithm);
								break;
							
							case "signatureCertificate":
								Database.AddParameter(command, parameterName, (Int64)item.SignatureCertificate);
								break;
							
							// Any name outside these seven columns throws, so callers must pass
							// exact column names.
							default:
								throw new NotImplementedException("TODO_STORAGE");
						}
					}
					
					//remove last comma
					propertiesToUpdate.Remove(propertiesToUpdate.Length-1, 1);

					// An empty property list leaves nothing to trim, so the Remove call above
					// throws before this command is built.
					command.CommandText = string.Format("UPDATE " + indexTable + " SET {0} WHERE id=@id", propertiesToUpdate.ToString());

					Database.AddParameter(command, "@id", item.Oid);

					command.ExecuteNonQuery();
				}
			}
		}
	}
}
