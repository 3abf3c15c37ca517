/*
 * Contract for an import job run on a BackgroundWorker, exposing a display name and whether data
 * landed in local folders.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;

namespace RenriVel.Importers
{
    internal interface IImporterJob
    {
        void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e);
        String Name { get; }

	    bool ImportedToLocalFolders { get; }
    }
}
