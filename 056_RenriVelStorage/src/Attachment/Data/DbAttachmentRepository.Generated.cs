/*
 * Inserts one attachment row through a single prepared SQLite command that is built on first use
 * and reused afterwards. The content column is written as a zero-filled blob of the given size, so
 * the bytes can be streamed in afterwards through incremental blob access. A lock serialises
 * callers because they all share the one command and its parameter values.
 */
using Microsoft.Data.Sqlite;
using RenriVel.Attachments;
using RenriVel.Storage.Data;
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RenriVel.Storage.Attachment.Data;

public partial class DbAttachmentRepository : DbRepository<IAttachmentRepositoryItem>
{
    private const string AddCommandText = "INSERT INTO Attachments (\t\"id\",\"attachmentsItemId\",\"type\", \"attachmentType\", \"filename\",\"size\", \"description\", \"referenceUri\", \"content\", \"contentType\")\tVALUES \t(@id, @attachmentsItemId, @type, @attachmentType, @filename, @size, @description, @referenceUri, zeroblob(@size), @contentType);";

    /// <summary>
    /// Built lazily by FindByOids and disposed together with addCommand.
    /// </summary>
    private SqliteCommand loadOidsCommand = null!;

    private SqliteCommand addCommand;

    /// <summary>
    /// EnterScope returns a scope whose disposal at the end of the using block releases the lock.
    /// </summary>
    private readonly Lock addCommandLock = new();

    [ExecuteDbCommand(AddCommandText)]
    private void Add(ulong id, ulong attachmentsItemId, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string referenceUri, string contentType)
    {
        // The lock covers both setting the values and executing, so one caller's values cannot be
        // overwritten before its insert runs.
        using (addCommandLock.EnterScope())
        {
            if (addCommand != null)
            {
                // Parameters are set by position, so this order must match the order in which the
                // else branch adds them.
                addCommand.Parameters[0].Value = id;
                addCommand.Parameters[1].Value = attachmentsItemId;
                addCommand.Parameters[2].Value = (int)type;
                addCommand.Parameters[3].Value = (int)attachmentType;
                addCommand.Parameters[4].Value = filename;
                addCommand.Parameters[5].Value = size;
                addCommand.Parameters[6].Value = description;
                // A null referenceUri is stored as SQL NULL; it is the only parameter marked
                // nullable.
                addCommand.Parameters[7].Value = (object)referenceUri ?? DBNull.Value;
                addCommand.Parameters[8].Value = contentType;
            }
            else
            {
                var command = databaseConnection.CreateCommand();
                command.CommandText = AddCommandText;
                command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@attachmentsItemId", attachmentsItemId) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@type", (int)type) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@attachmentType", (int)attachmentType) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@filename", filename) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@size", size) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@description", description) { IsNullable = false });
                command.Parameters.Add(new SqliteParameter("@referenceUri", (object)referenceUri ?? DBNull.Value) { IsNullable = true });
                command.Parameters.Add(new SqliteParameter("@contentType", contentType) { IsNullable = false });
                command.Transaction = null;
                // Prepared once and cached in addCommand; later calls only change the parameter
                // values.
                command.Prepare();
                addCommand = command;
            }
            addCommand.ExecuteNonQuery();
        }
    }

}
