/*
 * Holds the per-folder state the IMAP synchronizer keeps between commands. Server-reported values
 * such as UIDVALIDITY, UIDNEXT and permanent flags live only in memory. The Cached* values are
 * stored in the folder's data object and written back through the folder repository on every set.
 * A lazily built map from server UID to local item oid lets responses be matched to stored
 * messages. Separate lock objects guard the map, searches, downloads and commands, so callers must
 * take the matching lock before touching the related public fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RenriVel.Collections;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Messages;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;

namespace RenriVel.Imap
{
	internal partial class Synchronizer
	{
		private class FolderInfo
		{
			private ImapAccount account;
			private Folder folder;

			public volatile bool SynchronizedContent;

			/// <summary>
			/// Commands are kept in public fields so that other commands can read or replace them,
			/// and some are swapped atomically elsewhere with Interlocked.
			/// </summary>
			public SynchronizeMessagesCommand synchronizeCommand;
			public SynchronizeMessagesCommand activeSynchronizeCommand;

			private uint? uidValidity;
			private volatile uint uidNext;
			public ulong receivedModSeq;
			public ulong noopModSeq;
			private volatile MailFlags permanentFlags;

			public object downloadCommandsLock = new object();
			public Dictionary<string, WeakReference> downloadCommands = new Dictionary<string, WeakReference>();

			public CreateFolderCommand createFolderCommand;
			public DeleteFolderCommand deleteFolderCommand;
			public RenameFolderCommand renameFolderCommand;

			public SynchronizeFoldersCommand synchronizeFoldersCommand;
			public ActivateFolderCommand activateFolderCommand;
			
			public bool foldersSynchronized; 

			public int activationCount;

			/// <summary>
			/// Built on first read of UidToOid under messagesLock and kept until the object is
			/// discarded.
			/// </summary>
			private Dictionary<uint, ulong> uidToOid;
			/// <summary>
			/// Left null for folders without the Mail type, so callers must check it before use.
			/// </summary>
			public List<uint> idToUid;

			public uint messageCount;
			public bool hasNewMessages;

			public bool inSelect;
			public object folderLock = new object();

			public object messagesLock = new object();

			public SequenceSet searchResult;
			public object searchLock = new object();

			public object commandsLock = new object();

			public int isActivated;

			public Dictionary<ulong, MailFlags> oldFlags;
			public List<KeyValuePair<ulong, MailFlags>> newFlags;
			public List<ulong> clearCategories;
			public IMailRepositoryItem prefetchItem;

			public FolderInfo(ImapAccount account, Folder folder)
			{
				this.account = account;
				this.folder = folder;

				if ((folder.Type & FolderType.Mail) != 0)
				{
					idToUid = new List<uint>();
				}
			}

			public Folder Folder
			{
				get
				{
					return folder;
				}
			}

			/// <summary>
			/// Setting a value equal to the stored flags skips the repository write.
			/// </summary>
			public SynchronizeActions Actions
			{
				get
				{
					return (SynchronizeActions)folder.dataObject.SynchronizationFlags;
				}

				set
				{
					if ((long)folder.dataObject.SynchronizationFlags != (int)value)
					{
						folder.dataObject.SynchronizationFlags = (ulong)value;
						RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "syncFlags");
					}
				}
			}

			public uint? UidValidity
			{
				get
				{
					return uidValidity;
				}
				set
				{
					uidValidity = value;
				}
			}

			public uint UidNext
			{
				get
				{
					return uidNext;
				}

				set
				{
					uidNext = value;
				}
			}

			public MailFlags PermanentFlags
			{
				get
				{
					return permanentFlags;
				}
				set
				{
					permanentFlags = value;
				}
			}

			/// <summary>
			/// A missing property reads as 0, the same value ResetCache writes. The stored object
			/// is unboxed as long before narrowing, so it must have been saved as a long, as the
			/// setter does.
			/// </summary>
			public uint CachedUidValidity
			{
				get
				{
					object value;
					if (folder.dataObject.Properties.TryGetValue("uidValidity", out value))
					{
						return (uint)(long)value;
					}

					return 0;
				}
				set
				{
					folder.dataObject.Properties["uidValidity"] = (long)value;
					RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "properties");
				}
			}

			public uint CachedUidNext
			{
				get
				{
					object value;
					if (folder.dataObject.Properties.TryGetValue("uidNext", out value))
					{
						return (uint)(long)value;
					}

					return 0;
				}
				set
				{
					folder.dataObject.Properties["uidNext"] = (long)value;
					RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "properties");
				}
			}

			public uint CachedLowestSyncedUid
			{
                get
                {
                    object value;
                    if (folder.dataObject.Properties.TryGetValue("lowestSyncedUid", out value))
                    {
                        return (uint)(long)value;
                    }

                    return 0;
                }
                set
                {
                    folder.dataObject.Properties["lowestSyncedUid"] = (long)value;
                    RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "properties");
                }
            }

			/// <summary>
			/// The highest mod-sequence is kept in ContentVersionId instead of the property bag,
			/// and any non-long value reads as 0.
			/// </summary>
			public ulong CachedHighestModSeq
			{
				get
				{
					if (!(folder.dataObject.ContentVersionId is long))
					{
						return 0;
					}

					return (ulong)(long)folder.dataObject.ContentVersionId;
				}
				set
				{
					folder.dataObject.ContentVersionId = (long)value;
					RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "contentVersionId");
				}
			}

			/// <summary>
			/// Asks the repository for the largest stored uniqueId in this folder's query, rather
			/// than using the server's UIDNEXT.
			/// </summary>
			public uint LastSeenUid
			{
				get
				{
					return (uint)ItemRepository.GetMax("uniqueId", folder.Query);
				}
			}

			public uint HighestItemModSeq
			{
				get
				{
					return (uint)ItemRepository.GetMax("versionId", folder.Query);
				}
			}

			public IDictionary<uint, ulong> UidToOid
			{
				get
				{
					lock (messagesLock)
					{
						if (uidToOid == null)
						{
							uidToOid = new Dictionary<uint, ulong>();
							IMailRepository repository = RepositoryFactory.MailRepository;
							// Selects this folder's items that have a server UID and a syncFolder
							// of 0, which is the same set that ResetCache deletes.
							var query = new BooleanQuery(true,
									new FieldQuery("folder", folder.dataObject.Oid),
									new FieldQuery("syncFolder", (uint)0),
									new NotQuery(new FieldQuery("uniqueId", (string)null))
									);

							var items = repository.FindOids(query, CancellationToken.None,
								new SortField("uniqueId", SortField.SortOrder.Ascending));

							// Rows come back sorted by ascending UID, so the first oid seen for
							// each UID is kept and any later oid with the same UID is queued for
							// removal. For example, UIDs 7, 7, 9 map 7 and 9 and remove the second
							// row for 7.
							List<ulong> duplicates = new List<ulong>();

							foreach (var item in items)
							{
								// The first key of each row is read as the UID, boxed as a long.
								var uid = (uint)(long)item.Keys[0];

								if (uidToOid.ContainsKey(uid))
								{
									duplicates.Add(item.Oid);
								}
								else
								{
									uidToOid.Add(uid, item.Oid);
								}
							}
							if (duplicates.Count > 0)
							{
								IEnumerable<IMailRepositoryItem> items2 = ItemRepository.Find(
									new QueryDefinition(new IntegerListQuery("id", duplicates)));

								RepositoryFactory.MailRepository.Remove(items2);
							}
						}

						return uidToOid;
					}
				}
			}

			public IMailRepository ItemRepository
			{
				get
				{
					return RepositoryFactory.MailRepository;
				}
			}

			/// <summary>
			/// Zeroes the persisted UIDNEXT, mod-sequence and lowest-synced UID, then deletes every
			/// stored item in the folder that carries a server UID. The next synchronization then
			/// starts from an empty local copy.
			/// </summary>
			public void ResetCache()
			{
				CachedUidNext = 0;
				CachedHighestModSeq = 0;
				CachedLowestSyncedUid = 0;

				ItemRepository.Remove(new List<IMailRepositoryItem>(
					ItemRepository.Find(new QueryDefinition(
					new BooleanQuery(true,
						new FieldQuery("folder", folder.dataObject.Oid),
						new NotQuery(new FieldQuery("uniqueId", (string)null, FieldQuery.QueryMatchType.Equal)),
						new FieldQuery("syncFolder", (uint)0)
					)))));
			}

			public ConnectionContext CreateConnectionContext()
			{
				return new ConnectionContext(account, folder);
			}

			/// <summary>
			/// Clears searchResult and then reads it after RunCommand, so the result must be
			/// assigned while the command runs. searchLock makes sure two searches on this folder
			/// cannot overwrite each other's result. Returns null on a non-OK status or an empty
			/// set.
			/// </summary>
			public SequenceSet SearchToUidSet(string searchKey)
			{
				lock (searchLock)
				{
					using (ConnectionContext context = CreateConnectionContext())
					{
						BasicResponse response;
						searchResult = null;

						// With ESEARCH the server is asked for RETURN (ALL), so it replies with a
						// compact sequence set instead of a plain list of UIDs.
						if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.ESearch))
						{
							response = context.Connection.RunCommand(new Command("UID SEARCH", "RETURN", "(ALL)", searchKey));
						}
						else
						{
							response = context.Connection.RunCommand(new Command("UID SEARCH", searchKey));
						}

						if (response.Status == "OK" && searchResult != null && !string.IsNullOrEmpty(
							searchResult.ImapSequence))
						{
							return searchResult;
						}
					}

					return null;
				}
			}

			/// <summary>
			/// Goes through UidToOid, so the first call may build the whole map; returns null when
			/// the UID is unknown locally.
			/// </summary>
			public IMailRepositoryItem FindItemByUid(uint uid)
			{
				ulong oid;

				if (UidToOid.TryGetValue(uid, out oid))
				{
					return ItemRepository.FindByOid(oid);
				}

				return null;
			}

			/// <summary>
			/// A folder with no "myrights" property counts as fully permitted. Otherwise the single
			/// right character must appear in the stored string, so rights "lrs" allow 'r' but
			/// refuse 'w'.
			/// </summary>
			public bool HasAccessRights(char requiredRight)
			{
				object value;
				return !Folder.dataObject.Properties.TryGetValue("myrights", out value) ||
					((string)value).IndexOf(requiredRight) != -1;
			}

			public void VerifyAccessRights(char requiredRight)
			{
				if (!HasAccessRights(requiredRight))
				{
					throw new MailExceptions.OperationException(RenriVel.Resources.Protocols.Imap.Synchronizer.InsufficientAccessRights);
				}
			}
		}
	}
}
