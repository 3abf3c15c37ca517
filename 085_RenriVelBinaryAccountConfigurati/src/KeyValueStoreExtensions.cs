/*
 * Extracts the store entries whose key parses as a Guid and whose value is a byte array, in the
 * shape the Deserializer constructor takes.
 */
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.BinaryAccountConfiguration
{
    public static class KeyValueStoreExtensions
    {
        public static KeyValuePair<Guid, byte[]>[] FilterBinaryData(this KeyValueStore kvStore)
        {
            return kvStore
                .GetAllValues()
                .Select(kv =>
                {
                    // Entries failing either check become a Guid.Empty/null pair, which the Where
                    // below removes. This also drops any real entry whose key is the empty Guid.
                    if (Guid.TryParse(kv.Key, out Guid key) && kv.Value is byte[] value)
                    {
                        return new KeyValuePair<Guid, byte[]>(key, value);
                    }
                    else
                    {
                        return new KeyValuePair<Guid, byte[]>(Guid.Empty, null);
                    }
                })
                .Where(kv => kv.Key != Guid.Empty && kv.Value is not null)
                .Select(kv => new KeyValuePair<Guid, byte[]>(kv.Key, kv.Value as byte[]))
                .ToArray();
        }
    }
}
