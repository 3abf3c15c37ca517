/*
 * Carries a file over a SOCKS5 connection for a Jabber byte-stream transfer identified by a
 * session id. One side dials out with Connect to host and port, or takes an already accepted
 * TcpClient through AcceptConnection. Both paths run the SOCKS5 greeting and a CONNECT request
 * whose address is the lowercase hex SHA-1 of the session id plus the two JIDs, so both ends must
 * build it from the same from and to values. Either path leaves the network stream in a field that
 * Receive or Send then use on a background worker supplied by the controller, reporting progress
 * as they go.
 */
using jabber;
using RenriVel.IM;
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.ComponentModel;

namespace RenriVel.Protocols.Jabber
{
    public class SocksByteStreamTransfer
    {
        /// <summary>
        /// Session id, which is also the first part of the hashed SOCKS5 address and the key used
        /// to look up the transfer through the controller.
        /// </summary>
        private string sid;
        private string host;
        private int port;
        private JID from;
        private JID to;
        private JID proxy;
        /// <summary>
        /// Set only when AcceptConnection completes the handshake.
        /// </summary>
        private Boolean accepted;
        private TcpClient client;
        private string sourceFilename;
        /// <summary>
        /// Shared by the handshake methods and the Receive and Send workers; it stays null until
        /// Connect or AcceptConnection gets it from the client.
        /// </summary>
        private NetworkStream stream;
        private IJabberInteractionController controller;

        public string SID
        {
            get { return sid; }
        }

        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public JID From
        {
            get { return from; }
        }

        public JID To
        {
            get { return to; }
        }

        public JID Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public Boolean Accepted
        {
            get { return accepted; }
        }

        /// <summary>
        /// Keeps the path of the file that Send reads; host and port stay unset unless assigned
        /// through the properties.
        /// </summary>
        public SocksByteStreamTransfer(string sid, JID from, JID to, string sourceFilename, IJabberInteractionController controller)
        {
            this.sid = sid;
            this.from = from;
            this.to = to;
            this.sourceFilename = sourceFilename;
            this.controller = controller;
        }

        /// <summary>
        /// Keeps the host and port that Connect dials; no source file path is stored.
        /// </summary>
        public SocksByteStreamTransfer(string sid, string host, int port, JID from, JID to, IJabberInteractionController controller)
        {
            this.sid = sid;
            this.host = host;
            this.port = port;
            this.from = from;
            this.to = to;
            this.controller = controller;
        }

        /// <summary>
        /// Returns true only after the far end answers the CONNECT request with a success code;
        /// each failing branch closes what it opened and returns false instead of throwing.
        /// </summary>
        public bool Connect()
        {
            try
            {
                int timeout;
                // Private-range hosts get 5 seconds to accept the TCP connection and others get
                // 15, waited on the BeginConnect handle.
                if ( IsLocalAddress(host) ) {
                    timeout = 5000;
                } else {
                    timeout = 15000;
                }
                client = new TcpClient();

                IAsyncResult result = client.BeginConnect(host, port, null, null);
                if (result.AsyncWaitHandle.WaitOne(timeout, false))
                {
                    //Connected!

                    client.EndConnect(result);
                    stream = client.GetStream();

                    Byte[] buffer = new Byte[128];

                    // Greeting: SOCKS version 5, one method offered, method 0 (no authentication).
                    buffer[0] = 5;
                    buffer[1] = 1;
                    buffer[2] = 0;
                    stream.Write(buffer, 0, 3);

                    Int32 receiveLength = stream.Read(buffer, 0, buffer.Length);
                    // The reply must be exactly two bytes choosing version 5 and method 0.
                    if (receiveLength == 2 && buffer[0] == 5 && buffer[1] == 0)
                    {
                        //Success
                        buffer[1] = 1;
                        // buffer[0] is not rewritten: it still holds the 5 checked above, which
                        // serves as the version byte of the request. Bytes 1 to 3 are CONNECT,
                        // reserved and address type 3 (domain name).
                        buffer[2] = 0;
                        buffer[3] = 3;
                        // The address is the 40-character hex hash, so the request is 5 + 40 + 2 =
                        // 47 bytes, well inside the 128-byte buffer.
                        string auth = CalculateSHA1(sid + from.ToString() + to.ToString()); ;
                        buffer[4] = (Byte)auth.Length;

                        for (int i = 0; i < auth.Length; i++)
                        {
                            buffer[5 + i] = (Byte)auth[i];
                        }

                        // Two zero bytes for port 0 end the request.
                        buffer[5 + auth.Length] = 0;
                        buffer[5 + auth.Length + 1] = 0;

                        stream.Write(buffer, 0, 5 + auth.Length + 2);

                        receiveLength = stream.Read(buffer, 0, buffer.Length);
                        // Only the reply code in byte 1 and a minimum length of 6 are checked; the
                        // echoed address is not compared.
                        if (receiveLength >= 6 && buffer[1] == 0)
                        {
                            //Connection Okay
                            return true;
                        }
                        else
                        {
                            stream.Close();
                            client.Close();
                            return false;
                        }
                    }
                    else
                    {
                        stream.Close();
                        client.Close();
                        return false;
                    }
                }
                else
                {
                    client.Close();
                    return false;
                }

            }
            catch
            {
                // The exception may come before the stream exists, so the stream is closed only
                // when it is set.
                if ( stream != null ) {
                    stream.Close();
                }
                client.Close();
                return false;
            }
        }

        /// <summary>
        /// Counterpart of Connect for a client accepted elsewhere: it expects the greeting, answers
        /// with method 0, then checks that the requested domain address equals the hash computed
        /// here. Success keeps the client and stream and sets Accepted; failure closes both and
        /// returns false.
        /// </summary>
        public bool AcceptConnection(TcpClient client)
        {
            try
            {
                Boolean hasError = false;
                this.client = client;
                stream = client.GetStream();
                byte[] buffer = new byte[128];
                int size = stream.Read(buffer, 0, buffer.Length);
                // The first read must be exactly the three greeting bytes 5, 1, 0; any other offer
                // is refused by closing.
                if (size == 3 && buffer[0] == 5 && buffer[1] == 1 && buffer[2] == 0)
                {
                    //We support authentication type 0. Send back 5 + 0
                    buffer[0] = 0x05;
                    buffer[1] = 0x00;

                    stream.Write(buffer, 0, 2);

                    //Client should respond with the guid
                    size = stream.Read(buffer, 0, buffer.Length);

                    // Requires CONNECT (1), reserved byte 0 and domain address type 3; byte 4
                    // holds the address length.
                    if (size > 4 && buffer[1] == 1 && buffer[2] == 0 && buffer[3] == 3)
                    {
                        int strSize = buffer[4];

                        string auth = CalculateSHA1(sid + from.ToString() + to.ToString());
                        for (int i = 0; i < auth.Length; i++)
                        {
                            // A length byte shorter than the 40 expected characters, or any
                            // differing byte, marks an error; for example, a length of 20 fails at
                            // i = 20.
                            if (i >= strSize || buffer[5 + i] != (byte)auth[i])
                            {
                                hasError = true;
                                break;
                            }
                        }

                        if (!hasError)
                        {
                            //Send success message
                            buffer[0] = 0x05;
                            // The reply repeats the same domain address and port 0 after version 5
                            // and status 0 (success).
                            buffer[1] = 0x00;
                            buffer[2] = 0x00;
                            buffer[3] = 0x03;
                            buffer[4] = (Byte)auth.Length;

                            for (int i = 0; i < auth.Length; i++)
                            {
                                buffer[5 + i] = (Byte)auth[i];
                            }

                            buffer[5 + auth.Length] = 0; //Port 0
                            buffer[5 + auth.Length + 1] = 0;

                            stream.Write(buffer, 0, 5 + auth.Length + 2);
                        }


                        if ( !hasError )
                        {
                            this.accepted = true;
                            return true;
                            //Success! 
                        }
                        else
                        {
                            //return failure
                            stream.Close();
                            client.Close();
                            return false;
                        }
                    }
                    else
                    {
                        //return failure
                        stream.Close();
                        client.Close();
                        return false;
                    }
                }
                else
                {
                    //return failure
                    stream.Close();
                    client.Close();
                    return false;
                }
            }
            catch
            {
                if (stream != null)
                {
                    stream.Close();
                }
                client.Close();
                return false;
            }
        }

        /// <summary>
        /// Does nothing if no client was ever set.
        /// </summary>
        public void CloseConnection()
        {
            if (client != null)
            {
                client.Close();
            }
        }

        /// <summary>
        /// UTF-8 bytes are hashed, and BitConverter's dashed hex such as "AB-CD" becomes "abcd",
        /// giving 40 lowercase characters for the 20-byte digest.
        /// </summary>
        private string CalculateSHA1(string str)
        {
            byte[] data = UTF8Encoding.UTF8.GetBytes(str);
            return BitConverter.ToString(new SHA1CryptoServiceProvider().ComputeHash(data)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Only chooses the connect timeout; any parse, lookup or other failure counts as not
        /// local.
        /// </summary>
        private bool IsLocalAddress(string host)
        {
            try
            {
                IPAddress address;
                if (!IPAddress.TryParse(host, out address))
                {
                    // Names are resolved, and only the first returned address is tested.
                    var result = Dns.GetHostEntry(host);
                    if (result.AddressList.Length > 0)
                    {
                        address = result.AddressList[0];
                    }
                    else
                    {
                        return false;
                    }
                }
                byte[] addressV4 = address.GetAddressBytes();
                if ( addressV4[0] == 192 && addressV4[1] == 168 ) {
                    return true;
                } 
                if ( addressV4[0] == 10 ) {
                    return true;
                }
                if ( addressV4[0] == 172 && addressV4[1] >= 16 && addressV4[1] <= 31 ) {
                    return true;
                }
                return false;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Receives a file from a connected SOCKS5 byte-stream source
        /// </summary>
        public void Receive(string originalName, string fileName, int size)
        {
            int pos = 0;
            bool error = false;
            // The file is written to the path the controller returns, not to fileName directly;
            // its directory is created below if missing.
            string finalFileName = controller.GenerateFilePath(System.IO.Path.GetDirectoryName(fileName), System.IO.Path.GetFileName(fileName), 2);

            IMFileTransfer trans = controller.GetFileTransfer(sid);

            // With no transfer registered under sid, nothing starts and the method returns
            // quietly. Otherwise it returns as soon as the worker is handed over, without waiting
            // for the data.
            if (trans != null)
            {
                trans.Start(delegate(object sender, DoWorkEventArgs e)
                {
                    BackgroundWorker worker = sender as BackgroundWorker;
                    try
                    {
                        if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(finalFileName)))
                        {
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(finalFileName));
                        }
                        using (System.IO.FileStream fs = System.IO.File.Create(finalFileName))
                        {
                            try
                            {
                                // Reads until size bytes have arrived; a size of 0 leaves an empty
                                // file.
                                while (pos < size)
                                {
                                    byte[] buffer = new byte[64000]; //64KB
                                    int length = stream.Read(buffer, 0, 64000);

                                    // Cancellation is checked after the read, so bytes read in
                                    // that pass are dropped, not written.
                                    if (worker.CancellationPending)
                                    {
                                        break;
                                    }

                                    // A zero-length read means the sender closed early; the
                                    // cancellation requested here ends the loop.
                                    if (length == 0)
                                    {
                                        error = true;
                                        e.Cancel = true;
                                        worker.CancelAsync();
                                    }
                                    else
                                    {
                                        fs.Write(buffer, 0, length);
                                        pos += length;
                                        // The percentage is computed in float: 32000 of 128000
                                        // bytes reports 25.
                                        worker.ReportProgress((int)(((float)pos / (float)size) * 100), new FileTransferProgressInfo(pos, size, String.Empty));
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
                        if (error)
                        {
                            worker.CancelAsync();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Sends a file through a connected SOCKS5 byte-stream source
        /// </summary>
        public void Send()
        {
            int pos = 0;
            bool error = false;
            // Send blocks on this event until the worker delegate signals it, so it returns only
            // after the upload loop has ended.
            System.Threading.AutoResetEvent ev = new System.Threading.AutoResetEvent(false);

            controller.StartOutgoingFileTransfer(sid, delegate(object sender, DoWorkEventArgs e)
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                try
                {
                    using (System.IO.FileStream fs = System.IO.File.OpenRead(sourceFilename))
                    {
                        try
                        {
                            long size = new System.IO.FileInfo(sourceFilename).Length;
                            // pos counts bytes written to the network and is compared against the
                            // file length taken at the start.
                            while (pos < size)
                            {
                                byte[] buffer = new byte[64000]; //64KB
                                int length = fs.Read(buffer, 0, 64000);
                                stream.Write(buffer, 0, length);

                                pos += length;

                                // Unlike in Receive, the chunk has already been sent when
                                // cancellation is noticed.
                                if (worker.CancellationPending)
                                {
                                    break;
                                }

                                // A zero-byte read before pos reaches the length means the file is
                                // shorter than measured, which is treated as an error.
                                if (length == 0)
                                {
                                    error = true;
                                    break;
                                }
                                worker.ReportProgress((int)(((float)pos / (float)size) * 100), new FileTransferProgressInfo(pos, size, String.Empty));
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
                    if (error)
                    {
                        // On failure, a progress report carrying an Exception as its user state
                        // comes before the cancel request.
                        worker.ReportProgress(0, new Exception());
                        worker.CancelAsync();
                    }
                }
                // Set after the error handling, so the waiting Send call resumes once the
                // delegate's work is over.
                ev.Set();

            });

            //Wait for our upload to finish.
            ev.WaitOne();
        }
    }
}
