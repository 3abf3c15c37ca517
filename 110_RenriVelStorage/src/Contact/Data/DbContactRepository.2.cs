/*
 * Writes single contact fields into the SQLite tables ContactItems, NameIndex and CommentIndex,
 * one UPDATE per method, each run inside a transaction the caller passes in. Every method follows
 * the same pattern. On its first call it builds a SqliteCommand, binds the parameters, prepares it
 * and caches it in its own field. Later calls reuse that command, rebinding only the transaction
 * and the parameter values by index. Each cached command has its own lock object, which serializes
 * callers of that one update while leaving the other updates free to run.
 */
using System.Data;
using RenriVel.Contact;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Contact.Data
{
	/// <summary>
	/// Provides a service for working with contact items in a database.
	/// </summary>
	public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem>
	{
		#region Sql commands

		/// <summary>
		/// Overwrites six name columns of one NameIndex row, found by rowid, in a single statement.
		/// The constructor calls below add the parameters in the order id, firstName, middleName,
		/// lastName, displayName, nickName, prefix. That order fixes the indexes 0 to 6 that later
		/// calls write to.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NameIndex\" SET \"firstName\"=@firstName, \"middleName\"=@middleName, \"lastName\"=@lastName, \"displayName\"=@displayName, \"nickName\"=@nickName, \"prefix\"=@prefix WHERE rowid=@id")]
		void UpdateNameIndex(IDbTransaction transaction, ulong id, string firstName, string middleName, string lastName, string displayName, string nickName, string prefix)
		{
			// Set by either branch below before it is executed, so it always refers to the one
			// cached command for this update.
			SqliteCommand cmd;

			// All callers share the one cached command, so binding and executing must happen under
			// the same lock. If the lock were released between them, another thread could
			// overwrite Transaction or a parameter value before ExecuteNonQuery ran.
			lock (__UpdateNameIndexCommand0Lock)
			{
				// The null check is done inside the lock, so two threads racing on the first call
				// cannot each build and cache a separate command.
				if (__UpdateNameIndexCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NameIndex\" SET \"firstName\"=@firstName, \"middleName\"=@middleName, \"lastName\"=@lastName, \"displayName\"=@displayName, \"nickName\"=@nickName, \"prefix\"=@prefix WHERE rowid=@id";
					// The cast throws InvalidCastException if the transaction comes from another
					// ADO.NET provider. The else branch assigns it again on every call because the
					// cached command would otherwise keep the previous call's transaction.
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@firstName", firstName) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@middleName", middleName) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@lastName", lastName) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@displayName", displayName) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@nickName", nickName) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@prefix", prefix) { IsNullable = false });
					// Compiles the statement once, so later calls only swap values instead of
					// parsing the SQL again.
					cmd.Prepare();
					// The command is cached only after Prepare returns. If creating or preparing
					// it throws, the field stays null and the next call tries again from the
					// start.
					__UpdateNameIndexCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateNameIndexCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					// These indexes depend on the order of the Add calls above. For example, a
					// second call with id 7 and prefix "Dr" sets Parameters[0] to 7 and
					// Parameters[6] to "Dr". Inserting a new parameter anywhere but at the end of
					// that list would shift every index here.
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = firstName;
					cmd.Parameters[2].Value = middleName;
					cmd.Parameters[3].Value = lastName;
					cmd.Parameters[4].Value = displayName;
					cmd.Parameters[5].Value = nickName;
					cmd.Parameters[6].Value = prefix;
				}

				// The affected-row count is discarded, so an id with no matching row leaves the
				// table unchanged and raises no error.
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Matches the ContactItems row by its id column, whereas the NameIndex methods match by
		/// rowid. Parameter 0 is the id and parameter 1 is fileAs, both for the first build and for
		/// rebinding.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"fileAs\"=@fileAs WHERE id=@id")]
		void UpdateContactFileAs(IDbTransaction transaction, ulong id, string fileAs)
		{
			SqliteCommand cmd;

			lock (__UpdateContactFileAsCommand0Lock)
			{
				if (__UpdateContactFileAsCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"fileAs\"=@fileAs WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					// The value placeholder comes second in the SQL but is added second here as
					// well, so the positional rebinding below lines up with it.
					cmd.Parameters.Add(new SqliteParameter("@fileAs", fileAs) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactFileAsCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactFileAsCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = fileAs;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes the same fileAs column name as UpdateContactFileAs, but into NameIndex. Nothing
		/// here ties the two updates together. Keeping both tables in step rests on calling both
		/// methods with the same transaction.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NameIndex\" SET \"fileAs\"=@fileAs WHERE rowid=@id")]
		void UpdateNameIndexFileAs(IDbTransaction transaction, ulong id, string fileAs)
		{
			SqliteCommand cmd;

			lock (__UpdateNameIndexFileAsCommand0Lock)
			{
				if (__UpdateNameIndexFileAsCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NameIndex\" SET \"fileAs\"=@fileAs WHERE rowid=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@fileAs", fileAs) { IsNullable = false });
					cmd.Prepare();
					// This field and its lock belong to this update alone, so a thread running it
					// never waits on a thread running, for example, UpdateContactFileAs.
					__UpdateNameIndexFileAsCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateNameIndexFileAsCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = fileAs;
				}

				cmd.ExecuteNonQuery();
			}
		}

		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"listSubscribe\"=@value WHERE id=@id")]
		void UpdateContactListSubscribe(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactListSubscribeCommand0Lock)
			{
				if (__UpdateContactListSubscribeCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"listSubscribe\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactListSubscribeCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactListSubscribeCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Same shape as UpdateContactListSubscribe, but targets the listUnsubscribe column. It has
		/// its own cached command and lock.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"listUnsubscribe\"=@value WHERE id=@id")]
		void UpdateContactListUnsubscribe(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactListUnsubscribeCommand0Lock)
			{
				if (__UpdateContactListUnsubscribeCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"listUnsubscribe\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactListUnsubscribeCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactListUnsubscribeCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Sets listHelp on the ContactItems row with the given id. Index 0 is the id and index 1
		/// is the value.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"listHelp\"=@value WHERE id=@id")]
		void UpdateContactListHelp(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactListHelpCommand0Lock)
			{
				if (__UpdateContactListHelpCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"listHelp\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactListHelpCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactListHelpCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Stores the comment text exactly as given in ContactItems. The separate plain-text copy
		/// is written only by UpdateCommentIndex.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"comment\"=@comment WHERE id=@id")]
		void UpdateContactComment(IDbTransaction transaction, ulong id, string comment)
		{
			SqliteCommand cmd;

			lock (__UpdateContactCommentCommand0Lock)
			{
				if (__UpdateContactCommentCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"comment\"=@comment WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@comment", comment) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactCommentCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactCommentCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = comment;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Keyed by ROWID and writes the unquoted column plainTextComment. No conversion happens
		/// here: the caller must already pass plain text and call this alongside
		/// UpdateContactComment to keep the two stores matching.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"CommentIndex\" SET plainTextComment=@plainTextComment WHERE ROWID=@id")]
		void UpdateCommentIndex(IDbTransaction transaction, ulong id, string plainTextComment)
		{
			SqliteCommand cmd;

			lock (__UpdateCommentIndexCommand0Lock)
			{
				if (__UpdateCommentIndexCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"CommentIndex\" SET plainTextComment=@plainTextComment WHERE ROWID=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@plainTextComment", plainTextComment) { IsNullable = false });
					cmd.Prepare();
					__UpdateCommentIndexCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateCommentIndexCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = plainTextComment;
				}

				// Runs in whatever transaction was bound above. Rolling that transaction back also
				// undoes this write.
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Sets the description column of the ContactItems row whose id column equals id.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"description\"=@description WHERE id=@id")]
		void UpdateContactDescription(IDbTransaction transaction, ulong id, string description)
		{
			SqliteCommand cmd;

			lock (__UpdateContactDescriptionCommand0Lock)
			{
				if (__UpdateContactDescriptionCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"description\"=@description WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@description", description) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactDescriptionCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactDescriptionCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = description;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// NameIndex half of the organization pair, matched by rowid. UpdateContactOrganization
		/// writes the same value into ContactItems.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NameIndex\" SET \"organization\"=@organization WHERE rowid=@id")]
		void UpdateNameIndexOrganization(IDbTransaction transaction, ulong id, string organization)
		{
			SqliteCommand cmd;

			lock (__UpdateNameIndexOrganizationCommand0Lock)
			{
				if (__UpdateNameIndexOrganizationCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NameIndex\" SET \"organization\"=@organization WHERE rowid=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@organization", organization) { IsNullable = false });
					cmd.Prepare();
					__UpdateNameIndexOrganizationCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateNameIndexOrganizationCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = organization;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// ContactItems half of the organization pair, matched by the id column rather than rowid.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"organization\"=@organization WHERE id=@id")]
		void UpdateContactOrganization(IDbTransaction transaction, ulong id, string organization)
		{
			SqliteCommand cmd;

			lock (__UpdateContactOrganizationCommand0Lock)
			{
				if (__UpdateContactOrganizationCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"organization\"=@organization WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@organization", organization) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactOrganizationCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactOrganizationCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = organization;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// ContactItems half of the title pair. For example, a later call with id 42 and title
		/// "Manager" rebinds Parameters[0] to 42 and Parameters[1] to "Manager" before executing.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"title\"=@title WHERE id=@id")]
		void UpdateContactTitle(IDbTransaction transaction, ulong id, string title)
		{
			SqliteCommand cmd;

			lock (__UpdateContactTitleCommand0Lock)
			{
				if (__UpdateContactTitleCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"title\"=@title WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@title", title) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactTitleCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactTitleCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = title;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// NameIndex half of the title pair, matched by rowid. It is separate from
		/// UpdateContactTitle and must be called with the same id and transaction to keep the two
		/// tables in agreement.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NameIndex\" SET \"title\"=@title WHERE rowid=@id")]
		void UpdateNameIndexTitle(IDbTransaction transaction, ulong id, string title)
		{
			SqliteCommand cmd;

			lock (__UpdateNameIndexTitleCommand0Lock)
			{
				if (__UpdateNameIndexTitleCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NameIndex\" SET \"title\"=@title WHERE rowid=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@title", title) { IsNullable = false });
					cmd.Prepare();
					__UpdateNameIndexTitleCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateNameIndexTitleCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = title;
				}

				cmd.ExecuteNonQuery();
			}
		}

		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"assistantsName\"=@value WHERE id=@id")]
		void UpdateContactAssistantsName(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactAssistantsNameCommand0Lock)
			{
				if (__UpdateContactAssistantsNameCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"assistantsName\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactAssistantsNameCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactAssistantsNameCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes assistantsPhone. The value is bound as a string, so any phone formatting is
		/// stored exactly as passed.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"assistantsPhone\"=@value WHERE id=@id")]
		void UpdateContactAssistantsPhone(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactAssistantsPhoneCommand0Lock)
			{
				if (__UpdateContactAssistantsPhoneCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"assistantsPhone\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactAssistantsPhoneCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactAssistantsPhoneCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes managersName on ContactItems, matched by the id column.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"managersName\"=@value WHERE id=@id")]
		void UpdateContactManagersName(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactManagersNameCommand0Lock)
			{
				if (__UpdateContactManagersNameCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"managersName\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactManagersNameCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactManagersNameCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes managersPhone as the given string. Like every method here, it reuses its cached
		/// command after the first call and ignores how many rows changed.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"ContactItems\" SET \"managersPhone\"=@value WHERE id=@id")]
		void UpdateContactManagersPhone(IDbTransaction transaction, ulong id, string value)
		{
			SqliteCommand cmd;

			lock (__UpdateContactManagersPhoneCommand0Lock)
			{
				if (__UpdateContactManagersPhoneCommand0 is null)
				{
					cmd = databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"ContactItems\" SET \"managersPhone\"=@value WHERE id=@id";
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
					cmd.Parameters.Add(new SqliteParameter("@value", value) { IsNullable = false });
					cmd.Prepare();
					__UpdateContactManagersPhoneCommand0 = cmd;
				}
				else
				{
					cmd = __UpdateContactManagersPhoneCommand0;
					cmd.Transaction = ((SqliteTransaction)transaction);
					cmd.Parameters[0].Value = id;
					cmd.Parameters[1].Value = value;
				}

				// Runs under the lock, so the next caller cannot rebind this command until this
				// statement finishes.
				cmd.ExecuteNonQuery();
			}
		}

		#endregion
	}
}
