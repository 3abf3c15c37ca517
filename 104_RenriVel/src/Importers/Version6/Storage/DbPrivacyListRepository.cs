/*
 * Reads privacy lists from a version-6 database. Load turns each list row into a
 * PrivacyListRepositoryItem and fills its items by running a prepared child query keyed on the
 * list's id. Each item is returned paired with its row id.
 */
using RenriVel.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace RenriVel.Import.Version6.Storage
{
  class DbPrivacyListRepository : DbRepositoryV6<IPrivacyListRepositoryItem>
  {
    /// <summary>
    /// Prepared once and reused for every list. Access goes through a lock on the command, and its
    /// parameters are cleared after each use.
    /// </summary>
    readonly IDbCommand loadPrivacyItemsCommand;

    public DbPrivacyListRepository(DataStore dataStore)
      : base(dataStore, "", "privacylists.privacyLists", new string[] { "privacylists" })
    {
      this.loadPrivacyItemsCommand = databaseConnection.CreateCommand();
      loadPrivacyItemsCommand.CommandText = "SELECT \"id\", \"type\", \"resourceIdentifier\", \"flags\" from privacylists.privacyItems where \"privacyListId\"=@privacyListId";
      loadPrivacyItemsCommand.Prepare();
    }


    protected override void OnDisposing()
    {
      if (loadPrivacyItemsCommand != null)
        loadPrivacyItemsCommand.Dispose();
      base.OnDisposing();
    }

    /// <summary>
    /// Integer columns come back as Int64 and are cast down. Flags are narrowed to Int32 before
    /// becoming the enum.
    /// </summary>
    protected override IPrivacyListRepositoryItem Load(IDataReader reader)
    {
      UInt64 privacyListId = (UInt64)(Int64)reader["id"];

      return new PrivacyListRepositoryItem(privacyListId,
        (string)reader["name"],
        (PrivacyListFlags)(Int32)(Int64)reader["flags"],
        new ImmutableValueCollection<PrivacyItem>(LoadPrivacyItems(privacyListId)));
    }

    /// <summary>
    /// Maps each PrivacyItem to its row id. If two rows produce PrivacyItem values that compare
    /// equal, Dictionary.Add throws.
    /// </summary>
    public Dictionary<PrivacyItem, UInt64> LoadPrivacyItems(UInt64 parentId)
    {
      Dictionary<PrivacyItem, UInt64> privacyItems = new Dictionary<PrivacyItem, UInt64>();

      // Holds the database read lock, then locks the shared command so that concurrent callers do
      // not mix their parameters.
      using (databaseLock.ReadLock())
      {
        lock (this.loadPrivacyItemsCommand)
        {
          try
          {
            AddParameter(loadPrivacyItemsCommand, "@privacyListId", parentId);

            using (IDataReader reader = loadPrivacyItemsCommand.ExecuteReader())
            {
              while (reader.Read())
              {
                 privacyItems.Add(new PrivacyItem(ParsePrivacyItemType(reader["type"] as string),
                 (string)reader["resourceIdentifier"],
                 (PrivacyItemFlags)(Int32)(Int64)reader["flags"]), (UInt64)(Int64)reader["id"]);
              }
            }
          }
          finally
          {
            // Runs even when the query throws, so the next call does not find a stale
            // @privacyListId.
            loadPrivacyItemsCommand.ClearParams();
          }
        }
      }

      return privacyItems;
    }

    /// <summary>
    /// Any type other than "uin" or "group", including null, maps to Subscription.
    /// </summary>
    static PrivacyItemType ParsePrivacyItemType(string type)
    {
      switch (type)
      {
        case "uin":
          return PrivacyItemType.UIN;

        case "group":
          return PrivacyItemType.Group;

        default:
          return PrivacyItemType.Subscription;
      }
    }
  }
}
