/*
 * Stores account configurations through the base JSON configuration collection with object proxies
 * enabled, and tags each removal as local or server-driven before the base removal runs.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Security;

namespace RenriVel;

public class AccountConfigurationCollection : JsonConfigurationCollection<IAccountConfiguration>
{
    #region Constructors
    public AccountConfigurationCollection(DataStore dataStore,
        IMasterPasswordManager masterPasswordManager,
        string tableName, IAccountJsonSerializerContext serializerContext,
        KeyValuePair<Guid,IAccountConfiguration>[]? rawAccountConfigurations = default)
        : base(dataStore, masterPasswordManager, tableName, serializerContext,
             rawAccountConfigurations, useObjectProxies: true)
    {
    }
    #endregion

    public override bool Remove(IAccountConfiguration item)
    {
        return this.Remove(item, false);
    }

    public bool Remove(IAccountConfiguration item, bool isDeletedFromSyncServer)
    {
        // A local removal (false) sets IsModifiedOnClient to true, while a removal already done on
        // the sync server sets it to false.
        item.IsModifiedOnClient = !isDeletedFromSyncServer;
        return base.Remove(item);
    }
}
