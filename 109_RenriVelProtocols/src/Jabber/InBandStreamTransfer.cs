/*
 * Runs one in-band bytestream in a single direction, using one AutoResetEvent as the handshake
 * between XMPP callbacks and a background worker. When receiving, Receive starts a worker that
 * creates the target file, answers the peer's open request, and then writes each chunk that
 * ReceiveChunk places in currentChunk and signals. When sending, Send reads the file in blocks,
 * sends each block as a data IQ, and waits for OnDataSentResult to signal before sending the next;
 * a close IQ follows in every case. Close marks the stream terminated and wakes a waiting
 * receiver.
 */
using System;
using jabber;
using jabber.connection;
using jabber.protocol.iq;
using System.ComponentModel;
using System.IO;
using jabber.protocol.client;
using RenriVel.IM;
using System.Threading;

namespace RenriVel.Protocols.Jabber
{
	public class InBandStreamTransfer
	{
		#region Private constants

		/// <summary>
		/// Size of each outgoing block; for a 150000-byte file Send emits 64000, 64000 and then
		/// 22000 bytes.
		/// </summary>
		private const int BUFFERSIZE = 64000;

		#endregion

		#region Private members

		string sid;
		JID from;
		JID to;
        string openID;
		/// <summary>
		/// Holds only the latest chunk; each ReceiveChunk replaces it before signalling the receive
		/// loop.
		/// </summary>
		byte[] currentChunk;
		string sourceFilename;
        JabberManager jabberManager;
        /// <summary>
        /// Auto-reset: each Set releases a single WaitOne, and a Set on an already signalled event
        /// does not add a second release.
        /// </summary>
        AutoResetEvent autoResetEventTransfer;
	    private object locker = new object();

        /// <summary>
        /// Set only by Close; the receive loop checks it after every wake-up.
        /// </summary>
        private bool terminated = false;
		#endregion

		#region Accessors

		public string SID
		{
			get { return sid; }
		}

		public JID From
		{
			get { return from; }
		}

		public JID To
		{
			get { return to; }
		}

        public string OpenID
        {
            get { return openID; }
        }
		#endregion

		#region Public functions

		/// <summary>
		/// Sending-side constructor; only Send reads sourceFilename.
		/// </summary>
		public InBandStreamTransfer(string sid, JID from, JID to, string openID, string sourceFilename, JabberManager jabberManager)
			: this(sid, from, to, openID, jabberManager)
		{
			this.sourceFilename = sourceFilename;
		}

        /// <summary>
        /// Receiving-side constructor; sourceFilename stays null.
        /// </summary>
        public InBandStreamTransfer(string sid, JID from, JID to, string openID, JabberManager jabberManager)
		{
			this.sid = sid;
			this.from = from;
			this.to = to;
			this.jabberManager = jabberManager;
            this.openID = openID;

            autoResetEventTransfer = new AutoResetEvent(false);
		}

		/// <summary>
		/// size is the expected byte count; the loop stops once the bytes written reach or pass it.
		/// </summary>
		public void Receive(string originalName, string fileName, int size)
		{
			bool error = false;
			int transferred = 0;

            // The final path comes from the controller and may differ from fileName.
            string finalFileName = jabberManager.JabberController.GenerateFilePath(Path.GetDirectoryName(fileName), Path.GetFileName(fileName), 2);

            IMFileTransfer fileTransfer = jabberManager.JabberController.GetFileTransfer(sid);
            // Without a registered IMFileTransfer for this SID no worker starts and the open
            // request is never answered.
            if(fileTransfer != null)
            {
                fileTransfer.Start(delegate(object sender2, DoWorkEventArgs e)
		    {
		        BackgroundWorker worker = sender2 as BackgroundWorker;

                        try
                        {
                            if (!Directory.Exists(Path.GetDirectoryName(finalFileName)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(finalFileName));
                            }

                            using (FileStream fs = File.Create(finalFileName))
                            {
                                // The open is answered only after the file has been created, and
                                // OpenID echoes that request's ID, so the sender's data starts
                                // only after that point.
                                IQ result = new IQ(jabberManager.JabberClient.Document);
                                result.From = jabberManager.JabberClient.JID;
                                result.To = this.From;
                                result.Type = IQType.result;
                                result.ID = this.OpenID;

                                jabberManager.JabberClient.Tracker.BeginIQ(result, null, null);

                                while (transferred < size && !error)
                                {
                                    // Each chunk must arrive within 10 seconds of the previous
                                    // wake-up, otherwise the transfer fails.
                                    if(!autoResetEventTransfer.WaitOne(10000))
                                    {
                                        // Error: timeout
                                        error = true;
                                    }
                                    else
                                        if(terminated)
                                        {
                                            error = true;
                                        }
                                        else
                                        {
                                            // Chunks are written whole, so the final one can push
                                            // transferred past size, which also ends the loop.
                                            fs.Write(currentChunk, 0, currentChunk.Length);
                                            transferred += currentChunk.Length;

                                            // Percent of expected bytes: 32000 of 128000 reports
                                            // 25.
                                            worker.ReportProgress((int)(((float)transferred / size) * 100f), new FileTransferProgressInfo(transferred, size, String.Empty));
                                        }        
                                }
                            }
                        }
                        catch (SystemException)
                        {
                            // Covers I/O failures such as directory or file creation errors.
                            error = true;
                        }
                        finally
                        {
                            if (error)
                            {
                                // Every failure, whether timeout, termination or I/O error, is
                                // reported as a timeout.
                                fileTransfer.ReportTimeout();
                            }
                        }
		        });
            }
		}

		public void ReceiveChunk(byte[] data)
		{
            // Shares locker with Close so a chunk and termination are never signalled at the same
            // time.
            lock(locker)
            {
		        currentChunk = data;
                autoResetEventTransfer.Set();
		    }
		}

		/// <summary>
		/// Blocks the caller until the worker delegate finishes, using the local event ev.
		/// </summary>
		public void Send()
		{
			int pos = 0;
			bool error = false;

            AutoResetEvent ev = new AutoResetEvent(false);

            jabberManager.JabberController.StartOutgoingFileTransfer( 
                    sid,
                    delegate(object sender2, DoWorkEventArgs e)
                    {
                        BackgroundWorker worker = sender2 as BackgroundWorker;
			try
			{
				using (FileStream fs = File.OpenRead(sourceFilename))
                        {
				    try
				    {
					    long size = new FileInfo(sourceFilename).Length;
					    int seq = 0;
					    while (pos < size && !error)
					    {
						    // The last block is trimmed to the remaining length, (size - pos).
						    byte[] data = new byte[Math.Min(InBandStreamTransfer.BUFFERSIZE, (size - pos))];
						    int read = fs.Read(data, 0, data.Length);
           
						    IBBDataIQ dataIQ = new IBBDataIQ(jabberManager.JabberClient.Document);
						    dataIQ.From = jabberManager.JabberClient.JID;
						    dataIQ.To = to;
						    dataIQ.Type = IQType.set;
						    // Each block gets a fresh GUID as its ID and the next seq number,
						    // counting from 0.
						    dataIQ.ID = Guid.NewGuid().ToString();

						    dataIQ.Data.SID = sid;
						    dataIQ.Data.Data = data;
						    dataIQ.Data.Seq = seq;
						    seq++;

						    jabberManager.JabberClient.Tracker.BeginIQ(dataIQ, OnDataSentResult, null);
						    // Waits up to 30 seconds for OnDataSentResult; pos advances only after
						    // the block is acknowledged.
						    if(!autoResetEventTransfer.WaitOne(30000))
						    {
							    // Error: timeout
							    error = true;
						    }
						    else
						    {
							    pos += read;

						    // Cancellation is checked only after an acknowledgement, so the block
						    // in flight is never abandoned midway.
						    if (worker.CancellationPending)
						    {
							    break;
						    }

						    // Reading nothing before pos reaches the stat'd length means the file
						    // shrank; treated as failure.
						    if (read == 0)
						    {
							    error = true;
							    break;
						    }
						    else
						    {
								    worker.ReportProgress((int)(((float)pos / size) * 100f), new FileTransferProgressInfo(pos, size, String.Empty));
							    }
						    }
					    }
				    }
				    catch
				    {
					    // Any exception while reading or sending marks the transfer failed.
					    error = true;
				    }
                        }
                    }
			catch (SystemException)
			{
				error = true;
			}
			finally
			{
				// The close IQ below is sent whether the transfer completed, was cancelled or
				// failed.
				if(error)
                    worker.CancelAsync();
				
				CloseIBBIQ close = new CloseIBBIQ(jabberManager.JabberClient.Document);
				close.From = jabberManager.JabberClient.JID;
				close.To = to;
				close.Type = IQType.set;
				close.ID = Guid.NewGuid().ToString();

				close.Instruction.SID = sid;

				// The close's result reuses OnDataSentResult, which sets the event after the send
				// loop has already ended.
				jabberManager.JabberClient.Tracker.BeginIQ(close, OnDataSentResult, null);
			}

                // Releases the ev.WaitOne in Send, after the close has been queued.
                ev.Set();
            });

            ev.WaitOne();
		}

		private void OnDataSentResult(object sender, IQ iq, object data)
		{
			// Error responses do not signal, so the send loop waits out its 30-second timeout.
			if(iq.Type == IQType.result)
				autoResetEventTransfer.Set();
		}

		/// <summary>
		/// Wakes a waiting receive loop at once; it then stops with error set instead of waiting 10
		/// seconds.
		/// </summary>
		public void Close()
		{
		    lock(locker)
		    {
                terminated = true;
		        autoResetEventTransfer.Set();
		    }
		}
		#endregion
	}
}
