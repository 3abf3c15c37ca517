/*
 * Opens TCP connections that give up after a time limit. CreateTcpClientWithTimeout starts a
 * non-blocking BeginConnect and waits on its handle. CreateTcpClient waits on ConnectAsync with a
 * cancellation token. Both close the client and throw a TimedOut SocketException when no
 * connection is made in time.
 */
using System;

namespace RenriVel
{

}
namespace RenriVel.Utils
{
    public static class TcpClientUtils
    {
        public static System.Net.Sockets.TcpClient CreateTcpClientWithTimeout(String hostname, Int32 port, Int32 timeout)
        {
            var tcpClient = new System.Net.Sockets.TcpClient();
            // The socket stays non-blocking while connecting and is set back to blocking once
            // connected.
            tcpClient.Client.Blocking = false;
            tcpClient.LingerState.Enabled = true;
            // A linger time of zero makes Close drop the socket at once instead of waiting to send
            // pending data.
            tcpClient.LingerState.LingerTime = 0;
            var result = tcpClient.BeginConnect(hostname, port, null, null);

            // The wait's result is ignored, and Connected alone decides success.
            result.AsyncWaitHandle.WaitOne(timeout, true);

            if (!tcpClient.Connected)
            {
                // Close runs on a thread-pool thread, and the exception is thrown without waiting
                // for it.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate  (Object a) { tcpClient.Close(); });
                throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.TimedOut);
            }

            tcpClient.Client.Blocking = true;
            return tcpClient;
        }

        /// <summary>
        /// Connects within timeout milliseconds (no limit when zero or less); throws SocketException
        /// with TimedOut when not connected in time and OperationCanceledException when cancelled.
        /// </summary>
        public static System.Net.Sockets.TcpClient CreateTcpClient(String hostname, Int32 port, Int32 timeout, System.Threading.CancellationToken cancellationToken)
        {
            var tcpClient = new System.Net.Sockets.TcpClient();
            var connect = tcpClient.ConnectAsync(hostname, port);

            try
            {
                // A timeout of zero or less becomes Infinite. For example, a timeout of 0 waits
                // until the connect finishes or the token is cancelled.
                if (!connect.Wait(timeout > 0 ? timeout : System.Threading.Timeout.Infinite, cancellationToken))
                    throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.TimedOut);
            }
            catch (AggregateException ex)
            {
                tcpClient.Close();
                // A failed connect surfaces from Wait as an AggregateException. Its inner socket
                // error is rethrown instead.
                throw ex.InnerException;
            }
            catch
            {
                // This covers the TimedOut exception above and OperationCanceledException, closing
                // the client before the exception is rethrown.
                tcpClient.Close();
                throw;
            }

            return tcpClient;
        }
    }
}
