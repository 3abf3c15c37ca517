/*
 * Holds the per-run state of the command that synchronizes one folder's items: its synchronizer
 * and folder, the folder type, DAV options, and counters of uploaded, deleted, obsolete,
 * downloaded and response items.
 */
using System;
using System.Security.Cryptography;
using RenriVel.Application;
using RenriVel.Accounts;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.Commands;
using RenriVel.Properties;
using RenriVel.Security.Cryptography;
using RenriVel.Storage.Container;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Folder = RenriVel.Storage.Application.Folder;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;

namespace RenriVel.CalDav
{
    partial class Synchronizer
    {
        private partial class SynchronizeItemsCommand : Command
        {
            private Synchronizer synchronizer;
            private FolderInfo folderInfo;
            private WorkerStatus status;
            private FolderType resoureType;
            private DavOptions davOptions;
            private int uploadedItems;
            private int deletedItems;
            private int obsoleteItems;
            private int downloadedItems;
            private int responseItems;

            /// <summary>
            /// Only the synchronizer, folder and a copy of the folder type are set here; status,
            /// DAV options and the counters start at their defaults.
            /// </summary>
            public SynchronizeItemsCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
                this.resoureType = folderInfo.Folder.Type;
            }
        }
    }
}
