using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Thrown when a sequence turned into a dictionary holds one key twice.
/// </summary>
internal class DuplicateKeyException<TKey> : Exception
{
    public DuplicateKeyException(TKey key)
        : base("Duplicate key " + key)
    {
        Key = key;
    }

    public TKey Key { get; }
}

internal static class DictionaryValidationExtensions
{
    /// <summary>
    /// Like ToDictionary, but a repeated key throws <see cref="DuplicateKeyException{TKey}"/> that names the key.
    /// </summary>
    public static Dictionary<TKey, TSource> ToDictionaryWithValidation<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        where TKey : notnull
    {
        var result = new Dictionary<TKey, TSource>();
        foreach (var element in source)
        {
            var key = keySelector(element);
            if (result.ContainsKey(key))
                throw new DuplicateKeyException<TKey>(key);
            result.Add(key, element);
        }
        return result;
    }
}
