/*
 * Caches the joined members of each channel so that counting and paging through them costs one
 * server request per channel. Every public method except Dispose takes the single-slot semaphore,
 * so the dictionary and its lists are used by one caller at a time. The private loader relies on
 * its callers already holding that semaphore. A channel's list is fetched on first use and kept
 * until Clear, while kick and join updates change only lists that are already cached. Paged reads
 * turn each profile into a contact through the contact synchronizer.
 */
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Protocols.Matrix;

class ChannelMembersCache(MatrixAccount account, ContactSynchronizer contactSynchronizer) : IDisposable
{
    private readonly MatrixAccount account = account;
    private readonly ContactSynchronizer contactSynchronizer = contactSynchronizer;
    private readonly SemaphoreSlim semaphore = new(1, 1);
    /// <summary>
    /// Keyed by channel id; an entry exists only after a successful fetch, so a missing key means
    /// the channel is not loaded yet.
    /// </summary>
    private Dictionary<string, List<UserProfile>> roomMembers = [];

    public async Task<int> GetChannelMembersCount(string channelId, CancellationToken cancellationToken)
    {
        await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            List<UserProfile> members = await GetOrSyncMembers(channelId, cancellationToken).ConfigureAwait(false);
            return members.Count;
        }
        finally
        {
            semaphore.Release();
        }
    }

    public async Task<ChatPage<IContact>> GetChannelMembers(string channelId, int offset, int pageSize, CancellationToken cancellationToken)
    {
        await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            List<UserProfile> members = await GetOrSyncMembers(channelId, cancellationToken).ConfigureAwait(false);
            List<IContact> contacts = new(pageSize);
            IEnumerable<UserProfile> user = members.Skip(offset).Take(pageSize);
            foreach (UserProfile join in user)
            {
                ContactItem contact = await contactSynchronizer.GetOrCreateContact(join.UserId, join.DisplayName, join.AvatarUrl, cancellationToken).ConfigureAwait(false);
                contacts.Add(contact);
            }

            // With 25 members, offset 20 and pageSize 10, five contacts are returned and
            // nextOffset 30 is not below 25, so the next offset is null, which marks the last
            // page.
            int nextOffset = offset + pageSize;
            return new ChatPage<IContact>(contacts, nextOffset < members.Count ? nextOffset : null);
        }
        finally
        {
            semaphore.Release();
        }
    }

    private async Task<List<UserProfile>> GetOrSyncMembers(string channelId, CancellationToken cancellationToken)
    {
        if (roomMembers.TryGetValue(channelId, out List<UserProfile>? members))
        {
            return members;
        }

        RoomMembersResponse response = await account.ChatClient.GetChannelMembers(channelId, cancellationToken).ConfigureAwait(false);
        foreach (KeyValuePair<string, UserProfile> item in response.Joined)
        {
            // Here the user id is known only as the dictionary key, so it is written into each
            // profile, because KickMember's match and GetOrCreateContact read it from the profile.
            item.Value.UserId = item.Key;
        }

        members = [.. response.Joined.Values];
        roomMembers[channelId] = members;
        return members;
    }

    public async Task KickMember(string channelId, string userId, CancellationToken cancellationToken)
    {
        await semaphore.WaitAsync(cancellationToken);
        try
        {
            // An uncached channel is left alone, since its first read fetches the member list from
            // the server.
            if (roomMembers.TryGetValue(channelId, out List<UserProfile>? members))
            {
                members.RemoveAll(u => u.UserId == userId);
            }
        }
        finally
        {
            semaphore.Release();
        }
    }

    public async Task JoinMember(string channelId, UserProfile user, CancellationToken cancellationToken)
    {
        await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (roomMembers.TryGetValue(channelId, out List<UserProfile>? members))
            {
                members.Add(user);
            }
        }
        finally
        {
            semaphore.Release();
        }
    }

    public void Clear()
    {
        // Blocks synchronously instead of awaiting, so the call waits until any fetch that holds
        // the semaphore has finished.
        semaphore.Wait();
        roomMembers.Clear();
        semaphore.Release();
    }

    public void Dispose()
    {
        semaphore.Dispose();
        roomMembers.Clear();
    }
}
