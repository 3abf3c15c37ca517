/*
 * Carries one in-band stream in either direction: Receive writes incoming chunks to a file, and
 * Send reads a file and sends it as data IQs. Each loop runs inside a background worker supplied
 * by the controller and is paced by a single AutoResetEvent. While receiving, ReceiveChunk stores
 * the latest chunk and signals the event. While sending, OnDataSentResult signals it when a data
 * IQ is acknowledged. Close sets the terminated flag and signals, so a waiting receive loop wakes
 * and stops. Only the most recent chunk is held at any time.
 */
using System;
using System.IO;
using System.ComponentModel;
using jabber.protocol.client;
using jabber;
using jabber.protocol.iq;
using jabber.connection;
using System.Threading;
using RenriVel.IM;

namespace RenriVel.Protocols.Jabber
{
    public class InBandStreamTransfer
    {
        /// <summary>
        /// Maximum bytes read from the file for each data stanza.
        /// </summary>
        private const int BUFFERSIZE = 64000;                       // Size of buffer for file transfer
        private String sid;                                         // Stream identification
        private JID from;                                           // Originator of file transfer
        private JID to;                                             // Destination of file transfer
        private String openID;                                      // ID in the Open request
        /// <summary>
        /// Overwritten by each ReceiveChunk call and written to the file after the event fires.
        /// </summary>
        private byte[] currentChunk;                                // current chunk data received
        private String sourceFilename;                              // source filename for output stream
        private JabberManager jabberManager;
        /// <summary>
        /// Used by both directions: the receive loop waits here for chunks, and the send loop waits
        /// here for acknowledgements.
        /// </summary>
        private AutoResetEvent autoResetEventTransfer;              // event raised when a data stanza is received in response to our open stanza    
        /// <summary>
        /// Set by Close and checked by the receive loop after each wake-up, before it writes.
        /// </summary>
        private Boolean terminated;                                 // set when transfer aborted error occurs

        public String SID
        {
            get { return this.sid; }
        }
        public JID From
        {
            get { return this.from; }
        }
        public JID To
        {
            get { return this.to; }
        }
        public String OpenID
        {
            get { return this.openID; }
        }

        /// <summary>
        /// Sending-side constructor; it adds the path of the file Send will read.
        /// </summary>
        public InBandStreamTransfer(String sid, JID from, JID to, String openID, String sourceFilename, JabberManager jabberManager)
            : this(sid, from, to, openID, jabberManager)
        {
            this.sourceFilename = sourceFilename;
        }

        
        /// <summary>
        /// Makes storing a chunk or setting terminated atomic with signalling the event.
        /// </summary>
        private Object locker = new object();

        public InBandStreamTransfer(String sid, JID from, JID to, String openID,  JabberManager jabberManager)
        {
            this.sid = sid;
            this.from = from;
            this.to = to;
            this.jabberManager = jabberManager;
            this.openID = openID;

            // Starts unsignalled, so the first wait blocks until the first chunk or
            // acknowledgement.
            this.autoResetEventTransfer = new AutoResetEvent(false);
        }

        /// <summary>
        /// Does nothing, and sends no reply to the open, when the controller has no file transfer
        /// for this SID.
        /// </summary>
        public void Receive(String originalName, String fileName, int size)
        {                        
            Boolean error = false;
            int transferred = 0;
            String finalFileName = jabberManager.JabberController.GenerateFilePath(Path.GetDirectoryName(fileName), Path.GetFileName(fileName), 2);

            var fileTransfer = jabberManager.JabberController.GetFileTransfer(sid);
            if (fileTransfer != null)
            {
                fileTransfer.Start(delegate(object sender2, DoWorkEventArgs e)
                {
                    var bgw = sender2 as BackgroundWorker;
                    try
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(finalFileName)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(finalFileName));
                        }
                        using (FileStream localFile = File.Create(finalFileName))
                        {
                            // The reply to the peer's open is sent only after the local file is
                            // created, so data can be written as soon as it arrives; the reply's
                            // ID is the open's ID.
                            var result = new IQ(jabberManager.JabberClient.Document);                            
                            result.From = jabberManager.JabberClient.JID;
                            result.To = this.From;
                            result.Type = IQType.result;
                            result.ID = this.OpenID;
                            jabberManager.JabberClient.Tracker.BeginIQ(result,null, null);

                            // Stops once the bytes received reach the announced size; for example,
                            // a size of 150000 with 64000-byte chunks reaches 64000, then 128000,
                            // then 150000 after three chunks.
                            while (transferred < size && error == false)
                            {
                                // Ten seconds with no chunk counts as a failure and ends the loop.
                                if (autoResetEventTransfer.WaitOne(10000) == false)
                                {
                                    error = true;
                                    continue;
                                }

                                if (this.terminated)
                                {
                                    error = true;
                                    continue;
                                }

                                localFile.Write(currentChunk, 0, currentChunk.Length);
                                transferred += currentChunk.Length;
                                // For example, 64000 of 150000 bytes gives 0.4267 × 100, which
                                // truncates to 42 percent.
                                bgw.ReportProgress((int) (((float) transferred / (float) size) * 100), new FileTransferProgressInfo(transferred, size, string.Empty));                                                                 
                            }
                        }
                    }
                    catch (SystemException)
                    {
                        // SystemException covers the I/O failures here; any error, including a
                        // timeout or termination, is reported through ReportTimeout.
                        error = true;
                    }
                    finally
                    {
                        if (error == true)
                        {
                            fileTransfer.ReportTimeout();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Called from the provider's stanza handlers on their own thread, never from the receive
        /// loop.
        /// </summary>
        public void ReceiveChunk(byte[] data)
        {
            lock (locker)
            {
                // meant to be called in response to a data IQ received
                this.currentChunk = data; // store the data in the transfer
                this.autoResetEventTransfer.Set(); // set the event that we have a new chunk available
            }
        }
       
        /// <summary>
        /// Blocks the caller until the worker delegate finishes and sets ev.
        /// </summary>
        public void Send()
        {
            Int64 pos = 0;                                                          // position in the stream
            Boolean error = false;                                                  // indicates an error ocurred while transferring data
            AutoResetEvent ev = new AutoResetEvent(false);

            this.jabberManager.JabberController.StartOutgoingFileTransfer(this.SID, delegate(Object sender2, DoWorkEventArgs e)
            {
                BackgroundWorker bgw = sender2 as BackgroundWorker;
                try
                {
                    using (var localFile = File.OpenRead(sourceFilename))
                    {                        
                        try
                        {
                            Int64 total = new FileInfo(sourceFilename).Length;                           
                            int seq = 0;
                            while (pos < total && error == false)
                            {                                
                                // Chunk length is the smaller of 64000 and the bytes remaining; a
                                // 150000-byte file goes out as 64000, 64000 and 22000 bytes with
                                // seq 0, 1 and 2.
                                byte[] data = new byte[Math.Min(BUFFERSIZE,total - pos)];
                                int read = localFile.Read(data, 0, data.Length);
                                IBBDataIQ iBBDataIQ = new IBBDataIQ(this.jabberManager.JabberClient.Document);
                                iBBDataIQ.From = this.jabberManager.JabberClient.JID;
                                iBBDataIQ.To = this.to;
                                iBBDataIQ.Type = IQType.set;
                                // A fresh GUID gives each IQ its own ID for the tracker's reply
                                // matching.
                                iBBDataIQ.ID = Guid.NewGuid().ToString();
                                iBBDataIQ.Data.SID = this.sid;
                                iBBDataIQ.Data.Data = data;                                                                                                                
                                iBBDataIQ.Data.Seq = seq++;
                                jabberManager.JabberClient.Tracker.BeginIQ(iBBDataIQ, new IqCB(OnDataSentResult), null);
                                // Waits up to 30 seconds for the acknowledgement; only result
                                // replies signal, so an error reply also ends in this timeout.
                                if (this.autoResetEventTransfer.WaitOne(30000) == false)
                                // wait for a response for the data sent (IQResult or IQError)
                                {
                                    error = true;
                                }
                                else
                                {
                                    // The position advances only after the peer has acknowledged
                                    // the chunk.
                                    pos += read; // increment the position read
                                    if (bgw.CancellationPending)
                                    {
                                        break;                                    
                                    }
                                    // A read of zero before reaching the file's length is treated
                                    // as an error.
                                    if (read == 0)
                                    {
                                        error = true;
                                        break;
                                    }
                                    bgw.ReportProgress((int)(((float)pos / (float)total) * 100), new FileTransferProgressInfo(pos, total, string.Empty));
                                }
                            }
                        }
                        catch
                        {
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
                    // On error the worker is asked to cancel, but the close IQ below is sent in
                    // every case.
                    if (error == true)
                    {
                        // 4.3.  When to Abort a Stream
                        bgw.CancelAsync();
                    }
                    // 4.2.  Closing the Stream
                    // A stream is closed when either the sender or the recipient elects to terminate the stream, or due to network failure
                    var closeIBB = new CloseIBBIQ(jabberManager.JabberClient.Document);
                    closeIBB.From = this.jabberManager.JabberClient.JID;
                    closeIBB.To = this.to;
                    closeIBB.Type = IQType.set;
                    closeIBB.ID = Guid.NewGuid().ToString();
                    closeIBB.Close.SID = this.sid;
                    jabberManager.JabberClient.Tracker.BeginIQ(closeIBB, new IqCB(OnDataSentResult), null);
                }
                // Set after the finally block, so Send returns only once the close has been
                // issued.
                ev.Set();
            });

            ev.WaitOne();
        }

        /// <summary>
        /// Error replies are ignored, which leaves the sending loop to time out.
        /// </summary>
        private void OnDataSentResult(object sender, IQ iq, object data)
        {
            if (iq.Type == IQType.result)                   // the receiver treats it as expected
            {
                autoResetEventTransfer.Set();
            }
        }

        /// <summary>
        /// Called when the peer closes the stream, so a blocked Receive wakes and ends with an
        /// error.
        /// </summary>
        public void Close()
        {
            lock (locker)
            {
                this.terminated = true;
                this.autoResetEventTransfer.Set();
            }
        }

    }   
}
