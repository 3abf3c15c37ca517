/*
 * Repairs the item repositories of each account folder found under the data store location. Each
 * account's mail, calendar, contact and note kinds are taken from which index files exist in its
 * directory. The per-account change counts are passed back through PerAccountExecutor.Execute as
 * the result of Check.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using RenriVel.Mail.Classification;

namespace RenriVel.DbRepair
{
    public class ConsistencyChecker
    {
        private readonly DataStore dataStore;
        private readonly IMailClassifier mailClassifier;

        public ConsistencyChecker(DataStore dataStore, IMailClassifier mailClassifier)
        {
            this.dataStore = dataStore;
            this.mailClassifier = mailClassifier;
        }

        public long Check(RepairMode mode, CancellationToken token)
        {
            return PerAccountExecutor.Execute(dataStore.Location, (string p) => CheckConsistencyForAccount(p, mode, token));
        }

        private long CheckConsistencyForAccount(string accountDirectory, RepairMode mode, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // Starts from the default (no kinds). For example, a directory holding only
            // mail_index.dat and note_index.dat yields Mail | Note.
            AccountType accountType = default;
            if (File.Exists(Path.Combine(accountDirectory, "mail_index.dat")))
            {
                accountType |= AccountType.Mail;
            }

            if (File.Exists(Path.Combine(accountDirectory, "event_index.dat")))
            {
                accountType |= AccountType.Calendar;
            }

            if (File.Exists(Path.Combine(accountDirectory, "contact_index.dat")))
            {
                accountType |= AccountType.Contact;
            }

            if (File.Exists(Path.Combine(accountDirectory, "note_index.dat")))
            {
                accountType |= AccountType.Note;
            }

            // The repositories are created and disposed per account, so no repository outlives its
            // own repair call.
            using (var itemRepositories = new ItemRepositories(dataStore, mailClassifier, null, accountDirectory,
                accountType, null, null))
            {
                return itemRepositories.Repair(mode, token);
            }
        }
    }
}
