/*
 * Imports mail from The Bat!'s working directory into a destination folder. The constructor reads
 * that directory from the current user's registry, expanding environment variables, and throws
 * OperationException if the key is absent. ImportDataWorker walks the directory tree recursively:
 * each subdirectory becomes a mail subfolder, and each .tbb file is read through TheBatBaseFile
 * with its messages added in batches. Cancellation makes ImportFolder return false, which sets
 * e.Cancel. Any exception also sets e.Cancel and is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using Microsoft.Win32;
using LocalFolders = RenriVel.Storage.Application.LocalFolders;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Importers.TheBat
{
    internal class TheBatImport : IImporterJob
    {
        private string workingDirectory;
        private Folder destinationFolder;
	    private bool importedToLocalFolders;
	    private bool targetFolderIsInLocalFolders;

        public TheBatImport(Folder destinationFolder)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\RIT\The Bat!");
		    if (key == null)
		    {
				throw new OperationException(Resources.Importers.TheBat.CouldnTDetermineWhere);
		    }
            // A missing value falls back to an empty string.
            workingDirectory = Environment.ExpandEnvironmentVariables((string)key.GetValue("Working Directory", ""));
            this.destinationFolder = destinationFolder;
			targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(destinationFolder);
        }
        
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {

			    // The root call starts with an empty relative path, so progress text for nested
			    // folders reads like "/Inbox/Work".
			    e.Cancel = !ImportFolder(worker, 
									    this.workingDirectory, 
									    string.Empty,
                                        this.destinationFolder);
            }
            catch (Exception exception)
            {
                e.Cancel = true;

                MessageBox.Show(Resources.Importers.TheBat.AnErrorOccurredDuringThe + exception.Message, 
				    Resources.Importers.TheBat.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Progress 100 with the completed text is reported even after cancellation or an
            // error.
            worker.ReportProgress(100, Resources.UI.Forms.Completed);
        }

	    private bool ImportFolder(BackgroundWorker worker, string folder, string baseFolder, Folder mailFolder)
	    {
		    foreach (string subFolder in Directory.GetDirectories(folder))
		    {
			    string name = Path.GetFileName(subFolder);
                // The "$KNOWN$" directory becomes a folder named "Inbox - Known"; other
                // directories keep their names.
                Folder mailSubFolder = mailFolder.CreateFolder(FolderType.Mail, name == "$KNOWN$" ? "Inbox - Known" : name);

			    // The recursive result is ignored; cancellation inside a subfolder is caught by
			    // the CancellationPending check that follows.
			    ImportFolder(worker, subFolder, baseFolder + "/" + name, mailSubFolder);

                if (worker.CancellationPending) return false;
		    }

		    foreach (string file in Directory.GetFiles(folder, "*.tbb"))
		    {
			    string text = string.Format(Resources.Importers.TheBat.ImportingFolder0, baseFolder);
			    worker.ReportProgress(0, text);

			    using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
				{
					TheBatBaseFile baseFile = new TheBatBaseFile(stream);
                    List<MailItem> toBeAdded = new List<MailItem>();
					// s accumulates an estimate of bytes since the last flush, starting at 3080
					// and adding 48 plus each item's size. Once it reaches 1 MiB (1048576), the
					// batch is added, s is folded into r, and progress is reported as r*100
					// divided by the file length.
					long s = 3080;
					long r = 0;
					foreach (MailItem item in baseFile.Messages)
					{
                        toBeAdded.Add(item);
						s += 48 + item.Size;
						
						if (s >= 1024*1024)
						{
                            mailFolder.MailItems.AddRange(toBeAdded);
                            toBeAdded.Clear();
							r += s;
							s = 0;

							worker.ReportProgress((int)(r*100/stream.Length));
						}

                        // Returning here leaves any items still in toBeAdded unadded.
                        if (worker.CancellationPending) return false;
					}

                    // Adds the final partial batch; importedToLocalFolders is set here when the
                    // destination lies within local folders.
                    if (toBeAdded.Count > 0)
                    {
                        mailFolder.MailItems.AddRange(toBeAdded);
                        if (targetFolderIsInLocalFolders)
                            this.importedToLocalFolders = true;
                    }
				}

			    // Each file reports 100 when it finishes, before the next file's progress restarts
			    // at 0.
			    worker.ReportProgress(100);

                if (worker.CancellationPending) return false;
		    }
			
			return true;
	    }
	
		#region IImporterJob Members

		public string Name
		{
			get { return Resources.Importers.TheBat.ImportingFromFolder; }
		}

	    public bool ImportedToLocalFolders
	    {
	        get { return this.importedToLocalFolders; }
	    }

	    #endregion
    }
}
