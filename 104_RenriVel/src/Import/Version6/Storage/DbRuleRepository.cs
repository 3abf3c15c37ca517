/*
 * Reads saved rules from the older database's "Rules" table so they can be imported. The
 * constructor runs one SELECT * to resolve each column's ordinal. Load then reads every row
 * through those ordinals when the base class's FindByOids fetches rows that are not already
 * cached. Stored account ids become Guids through the map given at construction. Writing is
 * refused by the read-only base class.
 */
using System.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;

namespace RenriVel.Import.Version6.Storage;

internal class DbRuleRepository : DbRepositoryV6<IRuleRepositoryItem>
{
    /// <summary>
    /// Translates the integer account ids stored in the boundAccount column into Guids. Load is the
    /// only place that reads it.
    /// </summary>
    private readonly IdToGuidMap idToGuidMap;
    /// <summary>
    /// Ordinals are resolved once and stay fixed, so every Load call assumes the same column layout
    /// as the constructor's query.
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
        : base(dataStore, "", "Rules", ["main"])
    {
        this.idToGuidMap = idToGuidMap;

        // The query is run only to read the result schema, and the reader is closed before any
        // rows are used; GetOrdinal fails during construction if a named column is absent.
        using (IDbCommand command = databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM \"Rules\";";
            using (IDataReader reader = command.ExecuteReader())
            {
                ordinalId = reader.GetOrdinal("id");
                ordinalName = reader.GetOrdinal("name");
                ordinalOrder = reader.GetOrdinal("order");
                ordinalActive = reader.GetOrdinal("active");
                ordinalInvocation = reader.GetOrdinal("invocation");
                ordinalScope = reader.GetOrdinal("scope");
                // The rule type comes from the composedRule column, and Load casts that integer to
                // RuleType.
                ordinalType = reader.GetOrdinal("composedRule");
                ordinalBoundAccount = reader.GetOrdinal("boundAccount");
                ordinalCode = reader.GetOrdinal("code");
                ordinalComposeRuleXml = reader.GetOrdinal("composeRuleXml");
            }
        }
    }

    protected override IRuleRepositoryItem Load(IDataReader reader)
    {
        // Null columns fall back to defaults: empty name and code, order 0, inactive, invocation
        // and type 0, and scope 2. The account and the compose XML stay null. The sieve code
        // version is 0, older than any current one, so the rule manager regenerates the code. The stored account
        // id is mapped to a Guid through idToGuidMap.
        var ruleRepositoryItem = new RuleRepositoryItem(
            (ulong)reader.GetInt64(this.ordinalId),
            reader.IsDBNull(this.ordinalName) ? string.Empty : reader.GetString(this.ordinalName),
            reader.IsDBNull(this.ordinalOrder) ? 0 : reader.GetInt32(this.ordinalOrder),
            !reader.IsDBNull(this.ordinalActive) && reader.GetBoolean(this.ordinalActive),
            (RuleInvocation)(reader.IsDBNull(this.ordinalInvocation) ? 0 : reader.GetInt32(this.ordinalInvocation)),
            (RuleScope)(reader.IsDBNull(this.ordinalScope) ? 2 : reader.GetInt32(this.ordinalScope)),
            (RuleType)(reader.IsDBNull(this.ordinalType) ? 0 : reader.GetInt32(this.ordinalType)),
            reader.IsDBNull(this.ordinalBoundAccount) ? null : this.idToGuidMap.GetGuid((ulong)reader.GetInt32(this.ordinalBoundAccount)),
            reader.IsDBNull(this.ordinalCode) ? string.Empty : reader.GetString(this.ordinalCode),
            reader.IsDBNull(this.ordinalComposeRuleXml) ? null : reader.GetString(this.ordinalComposeRuleXml),
            0
        );

        return ruleRepositoryItem;
    }
}
