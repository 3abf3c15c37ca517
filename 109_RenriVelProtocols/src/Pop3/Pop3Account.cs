/*
 * Keeps a per-account table of seen POP3 UIDs and their receive times, and queues receive commands
 * for the account. The constructor opens the table file under the data store and creates the
 * AccountUIDs table if needed. ReceiveAsync wires caller callbacks and cancellation into a new
 * Pop3ReceiveCommand, and queues it only if no other receive is pending. The completion handler
 * frees that pending slot. CheckUids and AddUid share the one connection and lock on it, so calls
 * from different threads run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using RenriVel.Protocols.Common;

using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Commands;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Contact;
using System.Threading;
using RenriVel.Storage.Attachment;

namespace RenriVel.Protocols.Pop3
{
    public sealed class Pop3Account :
        AccountBase,
        IReceiveAccount<MailItem>
    {
        private Pop3ReceiveCommand receiveCommand;

        internal Pop3Account(DataStore dataStore,
            IBindingAccount bindingAccount,
            Pop3AccountConfiguration config,
            IInteractionController controller)
            : base(bindingAccount, config, controller)
        {
            if (dataStore == null)
            {
                throw new ArgumentNullException("dataStore");
            }

            // The UID table lives at <data store location>/<account repository path>/uids.dat, so
            // each account has its own file.
            string accountPath = Path.Combine(dataStore.Location, this.GetAccountRepositoryPath());
            string uidBasePath = Path.Combine(accountPath, "uids.dat");

            uidDbConnection = dataStore.GetConnection(uidBasePath);

            using (IDbCommand cmd = uidDbConnection.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS \"AccountUIDs\" (\"uid\" VARCHAR(1024), \"received\" TIMESTAMP);";
                cmd.ExecuteNonQuery();
            }
        }

        public override void Dispose()
        {
            if (uidDbConnection != null)
            {
                // Nulling the field after closing makes a second Dispose call skip the close.
                uidDbConnection.Close();
                uidDbConnection = null;
            }

            base.Dispose();
        }

        protected override void GoOnlineInt()
        {
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
        }

        public void ReceiveAsync(Action<ItemEventArgs<MailItem>> receivedItem,
            Action<CompletionEventArgs> completed,
            CancellationToken cancellationToken)
        {
            RunIfOnline(delegate
            {
                // Credentials come from this account or from the binding account, depending on the
                // configured model (AccountBase.Credentials makes that choice).
                Credentials credentials = Credentials;

                // This local shadows the field of the same name; the field is only set through the
                // CompareExchange below.
                Pop3ReceiveCommand receiveCommand = new Pop3ReceiveCommand(this, credentials);

                if (receivedItem != null)
                {
                    receiveCommand.ReceivedMails += delegate (object s, ItemEventArgs<MailItem> e)
                    {
                        receivedItem(e);
                    };
                }

                if (completed != null)
                {
                    receiveCommand.Completed += delegate (object s, CompletionEventArgs e)
                    {
                        completed(e);
                    };
                }

                // Cancelling the token aborts this command; the registration is not kept or
                // disposed here.
                cancellationToken.Register(() =>
                {
                    receiveCommand.Abort();
                });

                // Subscribed after the caller's completed callback, so that callback runs while
                // the slot still holds this command, and a ReceiveAsync made from inside it is not
                // queued.
                receiveCommand.Completed += receiveCommand_Completed;

                // If another receive is still pending, this command is dropped without being
                // queued, and its callbacks never fire.
                if (Interlocked.CompareExchange(ref this.receiveCommand, receiveCommand, null) == null)
                {
                    Queue.AddCommand(receiveCommand);
                }
            }, null);
        }

        private void receiveCommand_Completed(object sender, CompletionEventArgs e)
        {
            // The slot is cleared only if it still holds the command that completed, so a newer
            // command stored there is left alone.
            Interlocked.CompareExchange(ref receiveCommand, null, (Pop3ReceiveCommand)sender);
        }

        public override AccountType AccountType
        {
            get { return AccountType.Mail; }
        }

        public Pop3AccountConfiguration POP3Configuration
        {
            get
            {
                return (Pop3AccountConfiguration)Configuration;
            }
        }

        public override string ToString()
        {
            return Configuration.AccountName;
        }

        private IDbConnection uidDbConnection;

        /// <summary>
        /// Returns the stored receive time for every UID the server still lists, and deletes stored
        /// UIDs it no longer lists; new server UIDs are not added here. Example: stored {a, b},
        /// server lists {b, c}: the result is {b: its time}, a is deleted, and c stays unknown
        /// until AddUid records it.
        /// </summary>
        public Dictionary<string, DateTime> CheckUids(IEnumerable<string> uidsList)
        {
            var connection = uidDbConnection;

            lock (connection)
            {
                Dictionary<string, DateTime> remoteUids = new Dictionary<string, DateTime>();

                using (var cmd = uidDbConnection.CreateCommand())
                {
                    // A temporary table holds the server's list so the select and delete below can
                    // compare against it in SQL; it is dropped at the end of the call.
                    cmd.CommandText = "CREATE TEMP TABLE \"RemoteUids\" (uid)";
                    cmd.ExecuteNonQuery();
                }

                using (var cmd = uidDbConnection.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO \"RemoteUids\" (uid) VALUES (@uid)";
                    IDbDataParameter param = cmd.CreateParameter();
                    param.ParameterName = "@uid";
                    cmd.Parameters.Add(param);

                    foreach (string uid in uidsList)
                    {
                        ((IDataParameter)param).Value = uid;
                        cmd.ExecuteNonQuery();
                    }
                }

                using (var cmd = uidDbConnection.CreateCommand())
                {
                    cmd.CommandText = "SELECT \"uid\", \"received\" FROM \"AccountUIDs\" WHERE \"uid\" IN (SELECT \"uid\" FROM \"RemoteUids\")";

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // AddUid stores UTC, but the reader's kind is not UTC, so it is set to
                            // UTC here. Dictionary.Add throws if the table holds the same UID
                            // twice.
                            remoteUids.Add(reader.GetString(0), DateTime.SpecifyKind(reader.GetDateTime(1), DateTimeKind.Utc));
                        }
                    }
                }

                // Remove all UIDs from the db that are no longer known to the server
                using (var cmd = uidDbConnection.CreateCommand())
                {
                    // Both statements run in one command: stale rows are removed, then the
                    // temporary table is dropped.
                    cmd.CommandText = "DELETE FROM \"AccountUIDs\" WHERE \"uid\" NOT IN (SELECT \"uid\" FROM \"RemoteUids\");DROP TABLE \"RemoteUids\";";
                    cmd.ExecuteNonQuery();
                }

                return remoteUids;
            }
        }

        /// <summary>
        /// Returns false only when the insert throws a DataException; any other exception reaches
        /// the caller.
        /// </summary>
        public bool AddUid(string uid, DateTime date)
        {
            var connection = uidDbConnection;

            lock (connection)
            {
                try
                {
                    using (var cmd = uidDbConnection.CreateCommand())
                    {
                        cmd.CommandText = "INSERT INTO \"AccountUIDs\" (\"uid\", \"received\") VALUES (@uid, @received)";

                        IDbDataParameter param = cmd.CreateParameter();
                        param.ParameterName = "@uid";
                        param.Value = uid;

                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@received";
                        // Local times are converted to UTC, and Unspecified ones are treated as
                        // local; this pairs with the UTC relabel in CheckUids.
                        param.Value = date.ToUniversalTime();

                        cmd.Parameters.Add(param);
                        cmd.ExecuteNonQuery();
                    }

                    return true;
                }
                catch (DataException)
                {
                    return false;
                }
            }
        }
    }
}
