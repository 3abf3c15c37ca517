/*
 * Reads rules from the "Rules" table of a version-6 store. Column positions are resolved once at
 * construction, and each row becomes a RuleRepositoryItem with fixed defaults for null columns. A
 * bound account's numeric id is translated to a Guid through IdToGuidMap.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using System;
using System.Data;
using System.Text;

namespace RenriVel.Importers.Version6.Storage
{
  class DbRuleRepository : DbRepository<IRuleRepositoryItem>
  {
    /// <summary>
    /// Translates the old numeric account ids into the Guids used by RuleRepositoryItem.
    /// </summary>
    private readonly IdToGuidMap idToGuidMap;

    /// <summary>
    /// Column positions cached by the constructor, so Load can read by index.
    /// </summary>
    private readonly int ordinalId;
    private readonly int ordinalName;
    private readonly int ordinalOrder;
    private readonly int ordinalActive;
    private readonly int ordinalInvocation;
    private readonly int ordinalScope;
    private readonly int ordinalType;
    private readonly int ordinalBoundAccount;
    private readonly int ordinalCode;
    private readonly int ordinalComposeRuleXml;

    public DbRuleRepository(DataStore dataStore, IdToGuidMap idToGuidMap)
      : base(dataStore, "", "Rules", new string[] { "main" })
    {
      this.idToGuidMap = idToGuidMap;
      // Runs the query only to read the schema; the reader is never advanced. The rule type is
      // read from the "composedRule" column.
      using (var command = databaseConnection.CreateCommand())
      {
        command.CommandText = "SELECT * FROM \"Rules\";";
        using (var reader = command.ExecuteReader())
        {
          ordinalId = reader.GetOrdinal("id");
          ordinalName = reader.GetOrdinal("name");
          ordinalOrder = reader.GetOrdinal("order");
          ordinalActive = reader.GetOrdinal("active");
          ordinalInvocation = reader.GetOrdinal("invocation");
          ordinalScope = reader.GetOrdinal("scope");
          ordinalType = reader.GetOrdinal("composedRule");
          ordinalBoundAccount = reader.GetOrdinal("boundAccount");
          ordinalCode = reader.GetOrdinal("code");
          ordinalComposeRuleXml = reader.GetOrdinal("composeRuleXml");
        }
      }
    }

    /// <summary>
    /// Null columns become these defaults: name empty, order 0, active false, invocation 0, scope
    /// 2, type 0, and a null account, code and XML. The bound account is read as Int32 and widened.
    /// For example, a stored 7 becomes GetGuid(7UL).
    /// </summary>
    protected override IRuleRepositoryItem Load(System.Data.IDataReader reader)
    {
      return new RuleRepositoryItem((ulong)reader.GetInt64(ordinalId),
        reader.IsDBNull(ordinalName) ? string.Empty : reader.GetString(ordinalName),
        reader.IsDBNull(ordinalOrder) ? 0 : reader.GetInt32(ordinalOrder), !reader.IsDBNull(ordinalActive) && reader.GetBoolean(ordinalActive),
        (RuleInvocation)(reader.IsDBNull(ordinalInvocation) ? 0 : reader.GetInt32(ordinalInvocation)),
        (RuleScope)(reader.IsDBNull(ordinalScope) ? 2 : reader.GetInt32(ordinalScope)),
        (RuleType)(reader.IsDBNull(ordinalType) ? 0 : reader.GetInt32(ordinalType)),
        reader.IsDBNull(ordinalBoundAccount) ? null as Guid? : idToGuidMap.GetGuid((ulong)reader.GetInt32(ordinalBoundAccount)),
        reader.IsDBNull(ordinalCode) ? null : reader.GetString(ordinalCode),
        reader.IsDBNull(ordinalComposeRuleXml) ? null : reader.GetString(ordinalComposeRuleXml));
    }
  }
}
