/*
 * Resolves an address to a contact once and keeps the result in the dictionary it extends.
 * LookupContactAsync shares one background task per address. That task tries device contacts when
 * the app may read them, otherwise it uses FindContact over account contacts. It then records the
 * result, even null, with TryAdd.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Mobile.Utils;
using RenriVel.Storage.Application.Contact;

#nullable enable

namespace RenriVel.Mobile.UI;

/// <summary>
/// Caches contact metadata for displaying user-level information in item lists.
/// </summary>
public class ContactCache : ConcurrentDictionary<string, ContactCacheEntry>
{
    /// <summary>
    /// Keyed case-insensitively, so "A@x" and "a@x" share one task. Entries stay after the task
    /// completes, so later calls get the finished task back.
    /// </summary>
    readonly Dictionary<string, Task<IContact?>> pendingLookupTasks = new(StringComparer.OrdinalIgnoreCase);

    public ContactCache() { }

    public ContactCache(IEqualityComparer<string> comparer) : base(comparer) { }

    public Task<IContact?> LookupContactAsync(string address)
    {
        // The lock makes the check and the insert one step, so concurrent callers for one address
        // start only one lookup.
        lock (pendingLookupTasks)
        {
            if (!pendingLookupTasks.TryGetValue(address, out var addressTask))
            {
                pendingLookupTasks[address] = addressTask = Task.Run(async () =>
                {
                    IContact? entry = null;

                    if (App.CanReadDeviceContacts && (await App.PlatformUtils.FindContactAsync(address, App.AvatarManager.FilesCache, App.AvatarManager.AvatarSize).ConfigureAwait(false) is { } deviceContact))
                    {
                        entry = deviceContact.AsContact();
                    }
                    else
                    {
                        entry = FindContact(address);
                    }

                    // TryAdd leaves any existing entry for the address untouched.
                    TryAdd(address, new ContactCacheEntry
                    {
                        Contact = entry
                    });

                    return entry;
                });
            }

            return addressTask;
        }
    }

    IContact? FindContact(string email)
    {
        ContactItem? best = null;

        // OrderBy on a bool puts false first, so contacts with a caption come first, and among
        // those, the ones with an avatar.
        foreach (var contact in App.AccountManager.FindContactByEmail(email).OrderBy(ci => ci.BaseCaption == null).ThenBy(ci => ci.Avatar == null))
        {
            if (best is null)
            {
                best = contact;
            }
            else
            {
                // contact with more IMs is better
                if (contact.InstantMessengers.Count > best.InstantMessengers.Count)
                {
                    // Only a strictly higher count replaces best, so on a tie the earlier,
                    // better-sorted contact wins. With no matches the method returns null.
                    best = contact;
                }
            }
        }

        return best;
    }
}

public class ContactCacheEntry
{
    /// <summary>
    /// Placeholder with no contact and HasAvatar null, the default of bool?.
    /// </summary>
    public static ContactCacheEntry Empty = new()
    {
        Contact = null,
        HasAvatar = default
    };

    public IContact? Contact { get; set; }

    public bool? HasAvatar { get; set; }
}
