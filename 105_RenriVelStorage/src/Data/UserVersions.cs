/*
 * Stores one integer version per repository name in a UserVersions table on the given SQLite
 * connection, creating the table if it is missing. The constructor builds an upsert and a select
 * command once and keeps them; Set and Get only change parameter values on these shared commands
 * before running them. Dispose releases the two commands but leaves the connection to its owner.
 */
#nullable enable
using System;
using System.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Data;

public class UserVersions : IDisposable
{
    /// <summary>
    /// IF NOT EXISTS lets the constructor run on a file that already holds the table.
    /// </summary>
    private const string CreateSql = "CREATE TABLE IF NOT EXISTS UserVersions(repositoryName TEXT PRIMARY KEY, userVersion INTEGER);";

    /// <summary>
    /// Inserts a new row, or on a repeated name overwrites the stored version, so each name keeps
    /// at most one row.
    /// </summary>
    private const string UpsertSql = "INSERT INTO UserVersions(repositoryName, userVersion) " +
        "VALUES(@RepositoryName, @UserVersion) ON CONFLICT(repositoryName) DO UPDATE SET userVersion=@UserVersion;";

    private const string SelectSql = "SELECT userVersion from UserVersions WHERE repositoryName=@RepositoryName;";

    private readonly IDbCommand upsert;
    private readonly IDbCommand select;

    public UserVersions(SqliteConnection connection)
    {
        using var command = connection.CreateCommand();
        command.CommandText = CreateSql;
        command.ExecuteNonQuery();
        
        upsert = BuildUpsertCommand(connection);
        select = BuildSelectCommand(connection);
    }

    public void Set(string repositoryName, int userVersion)
    {
        ((IDataParameter)upsert.Parameters["@RepositoryName"]).Value = repositoryName;
        ((IDataParameter)upsert.Parameters["@UserVersion"]).Value = userVersion;
        upsert.ExecuteNonQuery();
    }

    public int Get(string repositoryName)
    {
        ((IDataParameter)select.Parameters["@RepositoryName"]).Value = repositoryName;
        var value = select.ExecuteScalar();
        // A name with no row makes ExecuteScalar return null, read as version 0; SQLite hands
        // integers back as long, hence the cast to long before int.
        return value != null ? (int)(long)value : 0;
    }

    public void Dispose()
    {
        // Only the prepared commands are disposed; the connection was passed in and is not closed
        // here.
        upsert.Dispose();
        select.Dispose();
    }
    
    private static IDbCommand BuildUpsertCommand(IDbConnection con)
    {
        var cmd = con.CreateCommand();
        cmd.CommandText = UpsertSql;
        cmd.Prepare();

        var repositoryNameParameter = cmd.CreateParameter();
        repositoryNameParameter.ParameterName = "@RepositoryName";
        // Parameters are created once here, and Set and Get only fill in their Value on each call.
        repositoryNameParameter.DbType = DbType.String;

        var userVersionParameter = cmd.CreateParameter();
        userVersionParameter.ParameterName = "@UserVersion";
        userVersionParameter.DbType = DbType.Int32;

        cmd.Parameters.Add(repositoryNameParameter);
        cmd.Parameters.Add(userVersionParameter);

        return cmd;
    }

    private static IDbCommand BuildSelectCommand(IDbConnection con)
    {
        var cmd = con.CreateCommand();
        cmd.CommandText = SelectSql;
        cmd.Prepare();

        var repositoryNameParameter = cmd.CreateParameter();
        repositoryNameParameter.ParameterName = "@RepositoryName";
        repositoryNameParameter.DbType = DbType.String;

        cmd.Parameters.Add(repositoryNameParameter);

        return cmd;
    }
}
