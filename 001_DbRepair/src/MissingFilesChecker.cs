/*
 * Scans an account directory for data files that are missing from a group whose other files are
 * present, and moves every .dat file aside when that happens. The four groups cover mail, tasks,
 * events and folders. A group with none of its files present counts as fine; only a partial group
 * triggers the move.
 */
using System;
using System.Linq;
using RenriVel.Storage.Data;
using RenriVel.DbRepair;
using System.IO;

namespace DbRepair
{
    public class MissingFilesChecker
    {
        readonly DataStore dataStore;

        public MissingFilesChecker(DataStore dataStore)
        {
            this.dataStore = dataStore;
        }

        public void CheckMissingFiles()
        {
            // Hands the per-directory check to PerAccountExecutor with the data store's location
            // as the root.
            PerAccountExecutor.Execute(this.dataStore.Location, CheckMissingFiles);
        }

        int CheckMissingFiles(string accountDirectory)
        {
            string[] mailFiles = new string[] { "mail_index.dat", "mail_data.dat", "mail_fti.dat", "conversations.dat" };
            string[] taskFiles = new string[] { "task_index.dat", "task_data.dat" };
            string[] eventFiles = new string[] { "event_index.dat", "event_data.dat" };
            string[] folderFiles = new string[] { "folders.dat" };

            string[][] strsMessageSetFiles = new string[][] { mailFiles, taskFiles, eventFiles, folderFiles };

            bool hasMissingFile = false;

            foreach (string[] strsFiles in strsMessageSetFiles)
            {
                int iMissing = strsFiles.Count(f => !File.Exists(Path.Combine(accountDirectory, f)));

                // For example, if 2 of the 4 mail files are absent, iMissing is 2, which is
                // neither 0 nor 4, so the directory is flagged.
                if (iMissing != strsFiles.Length  &&     // not all missing; later missing files are ok
                    iMissing > 0)
                {
                    hasMissingFile = true;
                    break;
                }
            }

            // hasMissingFile is true, move the remaining files away
            if (hasMissingFile)
            {
                // Every .dat file is renamed here, including ones outside the four groups.
                foreach (string file in Directory.GetFiles(accountDirectory, "*.dat"))
                {
                    string fnBackup = Path.Combine(accountDirectory, file) + ".bak";

                    // Uses ".bak" first, then tries ".bak0", ".bak1" and so on while the name is
                    // already taken.
                    for (int i = 0; i < 100; ++i)
                    {
                        if (!File.Exists(fnBackup))
                            break;
                        fnBackup = Path.Combine(accountDirectory, file) + ".bak" + i.ToString();
                    }

                    File.Move(Path.Combine(accountDirectory, file), fnBackup);
                }
            }

            return 0;
        }


    }
}
