/*
 * Queues a prefetch of message content of the given PrefetchType for one folder. The items to
 * fetch come either from a query or from an explicit list. Each constructor sets only its own
 * source, so exactly one of queryToPrefetch and itemsToPrefetch is non-null.
 */
using System.Collections.Generic;
using RenriVel.Abstraction.Logic.Downloader;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Deliver;
using RenriVel.Email.Providers.Protocols;
using RenriVel.Email.Services;
using RenriVel.Logic.Downloader;
using RenriVel.Mail;
using RenriVel.Messages;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI;
using RenriVel.Vcard;
using RenriVel.Imap.Base;

namespace RenriVel.Imap
{
	partial class Synchronizer
	{
		private sealed partial class PrefetchCommand : ImapCommand, IInterruptibleCommand
		{
			private readonly Queue<IMailRepositoryItem> itemsToPrefetch;
			private readonly QueryDefinition queryToPrefetch;
			private readonly PrefetchType prefetchType;
			private readonly bool ignoreDeleted;

			public PrefetchCommand(Synchronizer synchronizer, FolderInfo folderInfo, QueryDefinition queryToPrefetch,
				PrefetchType prefetchType, bool ignoreDeleted)
				: base(synchronizer, folderInfo)
			{
				this.queryToPrefetch = queryToPrefetch;
				this.prefetchType = prefetchType;
				this.ignoreDeleted = ignoreDeleted;
			}

			public PrefetchCommand(Synchronizer synchronizer, FolderInfo folderInfo, IEnumerable<IMailRepositoryItem> items,
				PrefetchType prefetchType, bool ignoreDeleted)
				: base(synchronizer, folderInfo)
			{
				// The items are copied into a queue when the command is created, so later changes
				// to the caller's sequence do not affect what is prefetched.
				itemsToPrefetch = new Queue<IMailRepositoryItem>(items);
				this.prefetchType = prefetchType;
				this.ignoreDeleted = ignoreDeleted;
			}
		}
	}
}
