/*
 * Keeps a selected folder's view current when it is not being updated through IDLE. Folders that
 * cannot be selected, are marked deleted, or are still pending creation are skipped, and the
 * pending activate command is cleared. Otherwise a server-specific poll is sent, but only when the
 * command is forced or the connection does not use IDLE.
 */
using System.Threading;
using RenriVel.Commands;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Imap.Base;
using RenriVel.Messages;

namespace RenriVel.Imap
{
	internal partial class Synchronizer
	{
		private class NoopCommand : ImapCommand
		{
			private bool forced;

			public NoopCommand(Synchronizer synchronizer, FolderInfo folderInfo, bool forced)
				: base(synchronizer, folderInfo)
			{
				this.forced = forced;
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(FolderInfo.Folder.dataObject.Flags & (FolderFlags.NoSelect | FolderFlags.Deleted)) != 0)
				{
                    Interlocked.Exchange(ref FolderInfo.activateFolderCommand, null);
					
					return;
				}

				try
				{
					using (ConnectionContext context = new ConnectionContext(Account, Folder))
					{
						if (forced || !context.UseIdle)
						{
							// On Gimap servers with CONDSTORE and a known noopModSeq, only labels
							// and flags changed since that mod-sequence are fetched. With
							// LastSeenUid 120 and noopModSeq 5000 this sends "UID FETCH 1:120
							// (X-GM-LABELS FLAGS) (CHANGEDSINCE 5000)". The baseline then advances
							// to the highest stored item mod-sequence.
							if (context.ServerType == ImapServerType.Gimap &&
								context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CondStore) &&
								FolderInfo.noopModSeq != 0)
							{
								using (Command command = new Command("UID FETCH", string.Concat("1:", FolderInfo.LastSeenUid),
									"(X-GM-LABELS FLAGS)", string.Format("(CHANGEDSINCE {0})", FolderInfo.noopModSeq)))
								{
									context.Connection.RunCommand(command);
									FolderInfo.noopModSeq = FolderInfo.HighestItemModSeq;
								}
							}
							else if (context.ServerType == ImapServerType.GoDaddy)
							{
								// For this server type a UID fetch from the last stored UID up to
								// "*" is used in place of NOOP, which makes the server report any
								// newer messages.
								using (Command command = new Command("UID FETCH", string.Concat(FolderInfo.LastSeenUid, ":*"), "(UID)"))
								{
									context.Connection.RunCommand(command);
								}
							}
							else
							{
								using (Command command = new Command("NOOP"))
								{
									context.Connection.RunCommand(command);
								}
							}
						}
					}
				}
				catch(FolderOpenException)
				{
					// A failure to open the folder is ignored only when the folder has been marked
					// deleted in the meantime; otherwise it is rethrown.
					if ((Folder.dataObject.Flags & FolderFlags.Deleted) == 0)
						throw;
				}
			}
		}
	}
}
