/*
 * Stores scratch-pad items in one SQLite table, Scratchpad. Each row is keyed by id and holds a
 * scratch type, sub type, optional account, item type, a ulong and an optional string. The
 * constructor prepares the insert and delete-all commands and reads the column ordinals once, and
 * Load relies on those ordinals for every reader it gets. GetItems builds a filtered SELECT from
 * whichever filters are set and turns each row back into an item through Load.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Mac.Spotlight;

public class ScratchPadRepository : DbRepository< IScratchPadItem >
{
  private const string mainFilename = "scratchpad";
  private const string mainTableName = "Scratchpad";
  private IDbCommand addCommand;
  private IDbCommand deleteAllCommand;
  /// <summary>
  /// These column positions come from one SELECT *. They hold only while every reader given to Load
  /// also comes from SELECT * on this table, as the command from GetItemsCommand does.
  /// </summary>
  private readonly int ordinalId;
  private readonly int ordinalScratchType;
  private readonly int ordinalSubType;
  private readonly int ordinalAccountId;
  private readonly int ordinalItemType;
  private readonly int ordinalUlongValue;
  private readonly int ordinalStringValue;
  
  public override int HighestSupportedVersion => 1;
  
  public ScratchPadRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext) : base(dataStore, dbLocation, mainTableName, singleFileDatabaseContext, [mainFilename])
  { 
    deleteAllCommand = databaseConnection.CreateCommand();
    deleteAllCommand.CommandText = "DELETE FROM Scratchpad;";
    deleteAllCommand.Prepare();
    addCommand = databaseConnection.CreateCommand();
    // The trailing SELECT @id makes the scalar result the id that was inserted, so Store can
    // return the key whether it was given or newly generated.
    addCommand.CommandText = "INSERT INTO Scratchpad (id, scratchType, subType, accountId, itemType, ulongValue, stringValue)\r\n\t\t\t\tVALUES (@id, @scratchType, @subType, @accountId, @itemType, @ulongValue, @stringValue);\r\n\t\t\t\tSELECT @id;";
    addCommand.Prepare();
    using SqliteCommand sqliteCommand = databaseConnection.CreateCommand();
    sqliteCommand.CommandText = "SELECT * FROM Scratchpad;";
    using SqliteDataReader reader = sqliteCommand.ExecuteReader();
    ordinalId = reader.GetOrdinal("id");
    ordinalScratchType = reader.GetOrdinal("scratchType");
    ordinalSubType = reader.GetOrdinal("subType");
    ordinalAccountId = reader.GetOrdinal("accountId");
    ordinalItemType = reader.GetOrdinal("itemType");
    ordinalUlongValue = reader.GetOrdinal("ulongValue");
    ordinalStringValue = reader.GetOrdinal("stringValue");
  }
  
  public void Clear()
  {
    using (databaseConnection.BeginTransaction())
      deleteAllCommand.ExecuteNonQuery();
  }
  
  protected override void OnDisposing()
  { 
    addCommand.Dispose();
    deleteAllCommand.Dispose();
    base.OnDisposing();
  }
  
  /// <summary>
  /// The ulong columns are read as Int64 and cast. NULL account and string values become null,
  /// while the other columns are read without a null check.
  /// </summary>
  protected override IScratchPadItem Load(IDataReader reader) => new ScratchPadItem((ulong)reader.GetInt64(ordinalId)){ ScratchType = (ScratchType)reader.GetInt32(ordinalScratchType), SubType = (SubType)reader.GetInt32(ordinalSubType), AccountId = reader.IsDBNull(ordinalAccountId) ? null : reader.GetString(ordinalAccountId), ItemType = (ItemType)reader.GetInt32(ordinalItemType), UlongValue = (ulong)reader.GetInt64(ordinalUlongValue), StringValue = reader.IsDBNull(ordinalStringValue) ? null : reader.GetString(ordinalStringValue) };
  
  protected override IScratchPadItem Store(IScratchPadItem item)
  { 
    // An Oid of 0 marks an item not yet stored, so a fresh key comes from GetPrimaryKey; any other
    // Oid is inserted as given.
    AddParameter((IDbCommand) addCommand, "@id", item.Oid == 0UL ? GetPrimaryKey() : (object) item.Oid);
    AddParameter((IDbCommand) addCommand, "@scratchType", (object) item.ScratchType);
    AddParameter((IDbCommand) addCommand, "@subType", (object) item.SubType);
    AddParameter((IDbCommand) addCommand, "@accountId", (object) item.AccountId);
    AddParameter((IDbCommand) addCommand, "@itemType", (object) item.ItemType);
    AddParameter((IDbCommand) addCommand, "@ulongValue", (object) item.UlongValue);
    AddParameter((IDbCommand) addCommand, "@stringValue", (object) item.StringValue);
    // Returns a new item that carries the stored id rather than the argument, so callers should
    // keep the returned instance.
    return new ScratchPadItem((ulong)(long) addCommand.ExecuteScalarClearParams()) {ScratchType = item.ScratchType, SubType = item.SubType, AccountId = item.AccountId, ItemType = item.ItemType, UlongValue = item.UlongValue, StringValue = item.StringValue};
  }
  
  /// <summary>
  /// Writes only ulongValue and stringValue, whatever propertyNames lists, and matches rows by Oid.
  /// Each item gets its own command, and an Oid with no matching row changes nothing.
  /// </summary>
  protected override void Update(IEnumerable< IScratchPadItem > items, IEnumerable< string > propertyNames)
  {
    foreach (IScratchPadItem scratchPadItem in items)
    {
      using (SqliteCommand command = databaseConnection.CreateCommand())
      {
        command.CommandText = "UPDATE Scratchpad SET ulongValue = @ulongValue, stringValue = @stringValue WHERE id = @oid";
        AddParameter((IDbCommand) command, "@oid", (object) scratchPadItem.Oid);
        AddParameter((IDbCommand) command, "@ulongValue", (object) scratchPadItem.UlongValue);
        AddParameter((IDbCommand) command, "@stringValue", (object) scratchPadItem.StringValue);
        command.ExecuteNonQuery();
      }
    }
  }
  
  /// <summary>
  /// Filters left null are not applied, so a null accountId returns rows for every account as well
  /// as rows with no account.
  /// </summary>
  public List< IScratchPadItem > GetItems(ScratchType scratchType, string accountId = null, ItemType? itemType = null, SubType? subType = null, int maxCount = 50)
  {
    using (IDbCommand itemsCommand = this.GetItemsCommand(new ScratchType?(scratchType), accountId, itemType, subType, maxCount))
    {
      List<IScratchPadItem> items = new List<IScratchPadItem>();
      using (IDataReader reader = itemsCommand.ExecuteReader())
      {
        while (reader.Read())
          items.Add(this.Load(reader));
      }
      return items;
    }
  }

  #nullable enable
  protected IDbCommand GetItemsCommand(ScratchType? scratchType, string accountId, ItemType? itemType = null, SubType? subType = null, int maxCount = 50)
  {
    int num = 0;
    StringBuilder stringBuilder = new StringBuilder("SELECT * FROM Scratchpad");
    SqliteCommand command = databaseConnection.CreateCommand();
    AddWhere(command, ref num, stringBuilder, "scratchType", scratchType);
    AddWhere(command, ref num, stringBuilder, "subType", subType);
    AddWhere(command, ref num, stringBuilder, "accountId", accountId);
    AddWhere(command, ref num, stringBuilder, "itemType", itemType);
    stringBuilder.Append(";");
    command.CommandText = stringBuilder.ToString();
    command.Prepare();
    return command;
  }

  private static void AddWhere(IDbCommand cmd, ref int where, StringBuilder text, string fieldName, string value)
  {
    if (value == null)
      return;
    // num counts the conditions already added, so the first filter that is set opens with WHERE
    // and each later one with AND. Parameter names mirror the column names.
    string str = (where++ == 0 ? "WHERE" : "AND");
    text.Append($" {str} {fieldName} = @{fieldName}");
    AddParameter(cmd, "@" + fieldName, (object) value);
  }

  /// <summary>
  /// Same rule as the string overload, used for the nullable enum filters.
  /// </summary>
  private static void AddWhere<T>(IDbCommand cmd, ref int where, StringBuilder text, string fieldName, T? nullable) where T : struct
  {
    if (!nullable.HasValue)
      return;
    string str = (where++ == 0 ? "WHERE" : "AND");
    text.Append($" {str} {fieldName} = @{fieldName}");
    AddParameter(cmd, "@" + fieldName, (object) nullable.Value);
  }
}
