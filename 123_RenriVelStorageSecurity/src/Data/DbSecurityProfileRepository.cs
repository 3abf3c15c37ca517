namespace RenriVel.Storage.Security.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Text;

	using RenriVel.Storage.Data;

	/// <summary>
	/// Implementation of the security profile repository.
	/// </summary>
	public class DbSecurityProfileRepository :
		DbRepository<ISecurityProfileRepositoryItem>
	{
        readonly IDbCommand addCommand;
		/// <summary>
		/// Initializes a new instance of the <see cref="DbSecurityProfileRepository"/> class.
		/// </summary>
		/// <param name="dataStore">
		/// The data Store.
		/// </param>
		/// <param name="dbLocation">
		/// The db location.
		/// </param>
		public DbSecurityProfileRepository(DataStore dataStore, string dbLocation)
			: base(dataStore, dbLocation, "security_profiles.SecurityProfileItems", null, new[] { "security_profiles" }, System.Array.Empty<string>())
		{
            // The insert command is built and prepared once, here, and reused by every Store call
            // until Dispose.
            addCommand = this.databaseConnection.CreateCommand();
            
			addCommand.CommandText = "INSERT INTO security_profiles.SecurityProfileItems ("
											 + "   \"id\", "
											 + "\"uniqueId\", "
											 + "\"flags\", "
											 + "\"name\", "
											 + "\"encryptionAlgorithm\", "
											 + "\"encryptionAlgorithmKeyLength\", "
											 + "\"encryptionCertificateThumbprint\", "
											 + "   \"signatureAlgorithm\", "
											 + "\"signatureCertificateThumbprint\")"
											 + "\tVALUES "
											 + "   (@id,@uniqueId,@flags,@name,@encryptionAlgorithm,@encryptionAlgorithmKeyLength,@encryptionCertificateThumbprint, "
											 + "  @signatureAlgorithm,@signatureCertificateThumbprint);SELECT @id;";

		    this.addCommand.Prepare();

		}

		protected override void OnDisposing()
		{
			// addCommand belongs to this repository and is disposed here before the base class
			// releases its own resources.
			if (this.addCommand != null) this.addCommand.Dispose();
		    
            base.OnDisposing();
		}

	    #region Methods
		/// <summary>
		/// Integer columns come back as 64-bit values, so each is unboxed as long first and then
		/// narrowed. A NULL thumbprint becomes null, a NULL text column becomes an empty string,
		/// and a NULL key length becomes 0.
		/// </summary>
		public override int HighestSupportedVersion => 1;

		/// <summary>
		/// Profiles found in the cache are taken from there; the others are read by id and cached.
		/// An id with no row leaves its slot null.
		/// </summary>
		public override void FindByOids(IList<ulong> oids, ISecurityProfileRepositoryItem[] items)
		{
			this.ThrowIfDisposed();
			using (this.databaseLock.ReadLock())
			{
				this.ThrowIfDisposed();
				lock (this.objectCache)
				{
					for (int i = 0; i < oids.Count; i++)
					{
						if (this.objectCache.TryGetValue(oids[i], out items[i]))
						{
							continue;
						}
						using (IDbCommand command = this.databaseConnection.CreateCommand())
						{
							command.CommandText = "SELECT \"id\", \"uniqueId\", \"flags\", \"name\", \"encryptionAlgorithm\", \"encryptionAlgorithmKeyLength\", " +
								"\"encryptionCertificateThumbprint\", \"signatureAlgorithm\", \"signatureCertificateThumbprint\" FROM security_profiles.SecurityProfileItems WHERE id=@id";
							AddParameter(command, "@id", oids[i]);
							using (IDataReader reader = command.ExecuteReader())
							{
								items[i] = reader.Read() ? this.Load(reader) : null;
							}
						}
						if (items[i] != null)
						{
							this.objectCache[oids[i]] = items[i];
						}
					}
				}
			}
		}

		private ISecurityProfileRepositoryItem Load(IDataReader reader)
		{
			var item = new SecurityProfileRepositoryItem(
				(ulong)(long)reader["id"],
                    reader.GetGuid(reader.GetOrdinal("uniqueId")),
                    (SecurityProfileObjectFlags)(int)(long)reader["flags"],
					(reader["name"] is DBNull) ? string.Empty : (string)reader["name"],
					(reader["encryptionAlgorithm"] is DBNull) ? string.Empty : (string)reader["encryptionAlgorithm"],
					(reader["encryptionAlgorithmKeyLength"] is DBNull) ? 0 : (int)(long)reader["encryptionAlgorithmKeyLength"],
					(reader["encryptionCertificateThumbprint"] is DBNull) ? null : (string)reader["encryptionCertificateThumbprint"],
					(reader["signatureAlgorithm"] is DBNull) ? string.Empty : (string)reader["signatureAlgorithm"],
					(reader["signatureCertificateThumbprint"] is DBNull) ? null : (string)reader["signatureCertificateThumbprint"]);

		    return item;
		}

        /// <summary>
        /// Inserts the profile under a newly drawn primary key and returns a fresh item carrying
        /// that key. The item passed in keeps its old Oid.
        /// </summary>
        protected override ISecurityProfileRepositoryItem Store(ISecurityProfileRepositoryItem profile)
        {
            var oid = GetPrimaryKey();

            AddParameter(
                this.addCommand, 
                "@id", 
                oid);

            AddParameter(
                this.addCommand,
                "@uniqueId",
                profile.UniqueId);

            AddParameter(
                this.addCommand, 
                "@flags", 
                (long)profile.Flags);
            
            AddParameter(
                this.addCommand, 
                "@name", 
                profile.Name);
            
            AddParameter(
                this.addCommand, 
                "@encryptionAlgorithm", 
                profile.EncryptionAlgorithm);
            
            AddParameter(
                this.addCommand, 
                "@encryptionAlgorithmKeyLength", 
                (long)profile.EncryptionAlgorithmKeyLength);
            
            AddParameter(
                this.addCommand,
                "@encryptionCertificateThumbprint", 
                profile.EncryptionCertificateThumbprint);

            AddParameter(
                this.addCommand,
                "@signatureAlgorithm", 
                profile.SignatureAlgorithm);

            AddParameter(
                this.addCommand,
                "@signatureCertificateThumbprint", 
                profile.SignatureCertificateThumbprint);

            // The trailing SELECT @id echoes back the key that was bound above, so insertId equals
            // oid.
            var insertId = (long)this.addCommand.ExecuteScalar();

            // The prepared addCommand is shared across calls, so its parameters must be cleared
            // before the next Store binds them again.
            this.addCommand.ClearParams();

            return new SecurityProfileRepositoryItem(
                (ulong)insertId,
                profile.UniqueId,
                profile.Flags,
                profile.Name,
				profile.EncryptionAlgorithm,
				profile.EncryptionAlgorithmKeyLength,
				profile.EncryptionCertificateThumbprint,
				profile.SignatureAlgorithm,
				profile.SignatureCertificateThumbprint);
        }

        /// <summary>
        /// Each item gets its own UPDATE that sets only the named columns, matched on the item's
        /// Oid.
        /// </summary>
        protected override void Update(IEnumerable<ISecurityProfileRepositoryItem> securityProfileItems, IEnumerable<string> propertyNames)
        {
       
            foreach (SecurityProfileRepositoryItem item in securityProfileItems)
		    {
		        using (var command = this.databaseConnection.CreateCommand())
		        {
                var builder = new StringBuilder();

                foreach (var propertyName in propertyNames)
                {
                    var variableName = "@" + propertyName;
                    // The column text is appended before the switch, but an unlisted name throws
                    // before the command runs. Only the cases below ever reach the database.
                    builder.AppendFormat("{0}={1},", propertyName, variableName);

                    switch (propertyName) { 
						case "flags":
							AddParameter(
								command,
								variableName,
								(long)item.Flags);
						    break;
                        case "name":
                            AddParameter(
                                command,
                                variableName,
                                item.Name);
						    break;
						case "encryptionAlgorithm":
							AddParameter(
								command,
								variableName,
								item.EncryptionAlgorithm);
							break;
						case "encryptionAlgorithmKeyLength":
							AddParameter(
								command,
								variableName,
								(long)item.EncryptionAlgorithmKeyLength);
							break;
                        case "encryptionCertificateThumbprint":
							AddParameter(
								command,
								variableName,
								item.EncryptionCertificateThumbprint);
							break;
						case "signatureAlgorithm":
							AddParameter(
								command,
								variableName,
								item.SignatureAlgorithm);
							break;
						case "signatureCertificateThumbprint":
							AddParameter(
								command,
								variableName,
								item.SignatureCertificateThumbprint);
							break;
						
                        default:

                            // This includes "id" and "uniqueId", so neither column can be changed
                            // through Update.
                            throw new NotSupportedException();
                    }
                    
		        }

		        // Drops the trailing comma, turning "name=@name,flags=@flags," into
		        // "name=@name,flags=@flags". If propertyNames is empty, Length - 1 is -1 and
		        // Remove throws.
		        builder.Remove(builder.Length - 1, 1);

                command.CommandText = string.Format("UPDATE " + this.indexTable + " SET {0} WHERE id=@id", builder.ToString());

                AddParameter(
                    command,
                    "@id",
                    item.Oid);

                command.ExecuteNonQuery();
		        }
		    }
		}
		#endregion
	}
}
