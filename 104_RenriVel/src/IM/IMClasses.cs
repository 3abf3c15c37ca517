using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

using RenriVel.Contact;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;

namespace RenriVel.IM
{
    /// <summary>
    /// This class provides the file transfer information.
    /// </summary>
    public class FileTransferInfo
    {
        /// <summary>
        /// Account the file transfer notification came through.
        /// </summary>
        private readonly IIMAccount account;

        /// <summary>
        /// Source contact of the file transfer notification. 
        /// </summary>
        private readonly ContactIM from;

        /// <summary>
        /// Date and time of the file transfer notification.
        /// </summary>
        private readonly DateTime date;

        /// <summary>
        /// File transfer type.
        /// </summary>
        private readonly FileTransferType type;

        /// <summary>
        /// Name of the file which will be transferred.
        /// </summary>
        private readonly string fileName;

        /// <summary>
        /// Description of the file transfer or other information.
        /// Depends on type of the file transfer.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Special data.
        /// Depends on type of the file transfer.
        /// </summary>
        private readonly object data;

        /// <summary>
        /// Gets source contact of the file transfer notification.
        /// </summary>
        public IIMAccount Account
        {
            get { return account; }
        }

        public ContactIM From
        {
            get { return from; }
        }

        /// <summary>
        /// Gets date and time of the file transfer notification.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
        }

        /// <summary>
        /// Gets file transfer type.
        /// </summary>
        public FileTransferType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets name of the file which will be transfered. 
        /// </summary>
        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// Gets description of the file transfer or other information.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets special data for the transfer. Depends on the type of the
        /// transfer.
        /// </summary>
        public object Data
        {
            get { return data; }
        }

        /// <summary>
        /// Initializes new instance of FileTransferInfo.
        /// </summary>
        /// <param name="account">Account the file transfer notification came through.</param>
        /// <param name="contactIM">Source contact of the file transfer notification.</param>
        /// <param name="date">Date and time of the file transfer notification.</param>
        /// <param name="type">File transfer type.</param>
        /// <param name="filename">Name of the file that will be transfered.</param>
        /// <param name="description">Description of the file transfer.</param>
        /// <param name="data">Special data for the transfer.</param>
        public FileTransferInfo(IIMAccount account, ContactIM contactIM, DateTime date, FileTransferType type, string filename,
                                string description, object data)
        {
            this.account = account;
            this.from = contactIM;
            this.date = date;
            this.type = type;
            this.fileName = filename;
            this.description = description;
            this.data = data;
        }
    }

    /// <summary>
    /// Associated to a ProgressChanged event of an IMFileTransfer instance.
    /// </summary> 
    /// <see cref="RenriVel.IM.IMFileTransfer"/>
    public class FileTransferProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Percentage of the operation that has been completed.
        /// </summary>
        public readonly int PercentsDone;

        /// <summary>
        /// Number of bytes received so far.
        /// </summary>
        public readonly long BytesReceived;

        /// <summary>
        /// Total bytes to receive.
        /// </summary>
        public readonly long TotalBytesToReceive;

        /// <summary>
        /// Text of the progress.
        /// </summary>
        public readonly string Text;

        /// <summary>
        /// File transfer instance.
        /// </summary>
        public readonly IMFileTransfer FileTransfer;

        public FileTransferProgressEventArgs(long bytesReceived, long totalBytesToReceive, int percentsDone,
                                             string text, IMFileTransfer fileTransfer)
        {
            PercentsDone = percentsDone;
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
            Text = text;
            FileTransfer = fileTransfer;
        }
    }

    internal class FileTransferProgressInfo
    {
        public readonly long BytesReceived;

        public readonly long TotalBytesToReceive;

        public readonly string Text;

        public FileTransferProgressInfo(long bytesReceived, long totalBytesToReceive, string text)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
            Text = text;
        }
    }

    /// <summary>
    /// Class FileTransferEventArgs.
    /// Associated to a Completed, Canceled, or Declined event of an IMFileTransfer instance.
    /// </summary>
    /// <see cref="RenriVel.IM.IMFileTransfer"/>
    public class FileTransferEventArgs : EventArgs
    {
        public readonly IMFileTransfer FileTransfer;

        public FileTransferEventArgs(IMFileTransfer fileTransfer)
        {
            FileTransfer = fileTransfer;
        }
    }

    /// <summary>
    /// Instant messaging network triggers this event handler when some new
    /// file transfer request is present.
    /// </summary>
    public class FileTransferRequestEventArgs : EventArgs
    {
        public FileTransferRequestEventArgs(FileTransferInfo info)
        {
            Info = info;
        }

        public FileTransferInfo Info { get; set; }
    }

    /// <summary>
    /// Represents exception that occured during manipulation of IMContact.
    /// </summary>
    public class IMContactException : Exception
    {
        public IMContactException(String message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Runs a transfer on a BackgroundWorker. State and the events follow the worker's progress and
    /// completion callbacks.
    /// </summary>
    public class IMFileTransfer
    {
        private BackgroundWorker worker;
        /// <summary>
        /// Set once the worker has completed. It is never reset.
        /// </summary>
        private readonly ManualResetEvent doneEvent;
        /// <summary>
        /// Marks a user cancel. This is what makes completion raise Canceled and not Completed.
        /// </summary>
        private bool cancelled;

        #region Public properties

        public string Name { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Size is an int, while the byte counters are long.
        /// </summary>
        public int Size { get; private set; }

        public long BytesReceived { get; private set; }

        public long TotalBytesToReceive { get; private set; }

        public int PercentCompleted => TotalBytesToReceive > 0 ? (int)(BytesReceived * 100 / TotalBytesToReceive) : 0;

        public FileTransferState State { get; private set; }

        public string Id { get; private set; }

        public FileTransferDirection Direction { get; private set; }

        public IIMAccount Account { get; private set; }

        public string Description { get; private set; }

        /// <summary>The address the transfer goes to.</summary>
        public string To { get; private set; }

        public string Thread { get; private set; }

        #endregion

        /// <summary>
        /// This constructor creates no worker. Only Start(DoWorkEventHandler) will work on an
        /// instance built this way.
        /// </summary>
        public IMFileTransfer(string name, string fileName, int size, FileTransferDirection direction, string id)
        {
            Name = name;
            FileName = fileName;
            Size = size;
            Id = id;
            Direction = direction;
            State = FileTransferState.Starting;
            doneEvent = new ManualResetEvent(false);
        }

        public IMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
                              string id, string description, string to, string thread)
            : this(name, fileName, (int)size, direction, id)
        {
            Account = account;
            Description = description;
            To = to;
            Thread = thread;
        }

        /// <summary>
        /// An outgoing transfer of the given files to a contact; progress comes through ReportProgress.
        /// </summary>
        public IMFileTransfer(IIMAccount account, ContactIM user, string[] fileNames)
            : this(user.DisplayName, string.Join(", ", fileNames), 0, FileTransferDirection.Outgoing, Guid.NewGuid().ToString())
        {
            Account = account;
        }

        public IMFileTransfer(string name, string fileName, int size, FileTransferDirection direction, string id,
                              DoWorkEventHandler workHandler)
            : this(name, fileName, size, direction, id)
        {
            // Progress and cancellation are both turned on because Stop and progress reporting
            // rely on them.
            worker = new BackgroundWorker();
            worker.DoWork += workHandler;
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        #region Control methods

        /// <summary>
        /// Starts file transfer.
        /// </summary>
        public void Start()
        {
            // Uses the worker made by the constructor. If it was built without a handler, worker
            // is null and this throws.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts file transfer using specified method for handling.
        /// </summary>
        /// <param name="workHandler">The method for handling file transfer.</param>
        public void Start(DoWorkEventHandler workHandler)
        {
            // Makes a new worker on every call. Handlers stay on any earlier worker.
            worker = new BackgroundWorker();
            worker.DoWork += workHandler;
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The cancel is cooperative: the work handler has to check CancellationPending and return.
        /// </summary>
        public void Stop()
        {
            if (worker.IsBusy)
            {
                // If the worker has already signalled done, there is nothing left to cancel, so
                // the flag is left alone.
                if (!doneEvent.WaitOne(0, false))
                {
                    cancelled = true;
                    worker.CancelAsync();
                }
            }
            else
            {
                cancelled = true;
            }

            // Canceled is set at once, but a completion callback that comes later overwrites
            // State.
            State = FileTransferState.Canceled;
        }

        /// <summary>
        /// Only the state changes and Declined is raised. A running worker is not stopped.
        /// </summary>
        public void Decline()
        {
            State = FileTransferState.Declined;
            if (Declined != null)
                Declined(this, EventArgs.Empty);
        }

        /// <summary>
        /// Progress reported by a transfer that runs outside the worker.
        /// </summary>
        public void ReportProgress(long totalBytesToReceive, long bytesReceived)
        {
            State = FileTransferState.Active;
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;

            if (ProgressChanged != null)
                ProgressChanged(this, new FileTransferProgressEventArgs(bytesReceived, totalBytesToReceive,
                                                                        totalBytesToReceive > 0 ? (int)(bytesReceived * 100 / totalBytesToReceive) : 0,
                                                                        string.Empty, this));
        }

        /// <summary>
        /// Completion of a transfer that runs outside the worker.
        /// </summary>
        public void Complete()
        {
            doneEvent.Set();
            State = FileTransferState.Completed;
            BytesReceived = TotalBytesToReceive;
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }

        /// <summary>
        /// A transfer that runs outside the worker and stopped without an answer ends as an error, as a failed worker
        /// does.
        /// </summary>
        public void ReportTimeout()
        {
            doneEvent.Set();
            State = FileTransferState.Canceled;
            if (ErrorOccurred != null)
                ErrorOccurred(this, EventArgs.Empty);
        }

        #endregion

        #region Events

        public event EventHandler<FileTransferProgressEventArgs> ProgressChanged;
        public event EventHandler<EventArgs> Completed;
        public event EventHandler<EventArgs> Canceled;
        public event EventHandler<EventArgs> Declined;
        public event EventHandler<EventArgs> ErrorOccurred;

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on the context that started the worker, which is the UI thread under Windows Forms.
        /// </summary>
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            State = FileTransferState.Active;
            // ReportProgress must pass a FileTransferProgressInfo as user state. Anything else
            // throws here.
            FileTransferProgressInfo pri = e.UserState as FileTransferProgressInfo;
            if (pri == null)
                throw new ArgumentNullException("e.UserState");

            BytesReceived = pri.BytesReceived;
            TotalBytesToReceive = pri.TotalBytesToReceive;

            if (ProgressChanged != null)
                ProgressChanged(this, new FileTransferProgressEventArgs(pri.BytesReceived, pri.TotalBytesToReceive,
                                                                        e.ProgressPercentage, pri.Text, this));
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Signalled first so that a Stop made from a handler below sees the transfer as done.
            doneEvent.Set();
            // An error, or a handler that set e.Cancel, raises ErrorOccurred and not Canceled.
            if (e.Error != null | e.Cancelled)
            {
                State = FileTransferState.Canceled;
                if (ErrorOccurred != null)
                    ErrorOccurred(this, EventArgs.Empty);
            }
            else if (cancelled)
            {
                // This path is taken only when Stop set the flag and the handler ended without
                // setting e.Cancel.
                State = FileTransferState.Canceled;
                if (Canceled != null)
                    Canceled(this, EventArgs.Empty);
            }
            else
            {
                State = FileTransferState.Completed;
                // Success forces the received count up to the total, even if the last progress
                // report was lower.
                BytesReceived = TotalBytesToReceive;
                if (Completed != null)
                    Completed(this, EventArgs.Empty);
            }
        }

        public bool Cancelled
        {
            get { return cancelled; }
        }

        #endregion

        #region Nested type: FileTransferState

        public enum FileTransferState
        {
            Starting,
            Active,
            Canceled,
            Completed,
            Declined,
            // The transfer ended on an error, or its connection could not be made.
            Error,
            CouldNotConnect
        }

        #endregion
    }

    public class PrivacyItemComposer : IPrivacyItem
    {
        public PrivacyItemComposer(PrivacyItemType type, string resourceIdentifier, PrivacyItemFlags flags)
        {
            Type = type;
            ResourceIdentifier = resourceIdentifier;
            Flags = flags;
        }

        #region IPrivacyItem Members

        public PrivacyItemType Type { get; private set; }

        public string ResourceIdentifier { get; private set; }

        /// <summary>
        /// Flags is the only property that can be changed after construction.
        /// </summary>
        public PrivacyItemFlags Flags { get; set; }

        /// <summary>
        /// This item always reports no parent list.
        /// </summary>
        public IPrivacyList ParentPrivacyList
        {
            get { return null; }
        }

        #endregion
    }
}
