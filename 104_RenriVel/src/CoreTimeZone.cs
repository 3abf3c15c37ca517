using System;

namespace RenriVel
{

}
namespace RenriVel.Utils
{
    public static class TcpClientUtils
    {
        /// <summary>
        /// Throws SocketException with TimedOut whenever not connected after timeout milliseconds,
        /// whatever the cause.
        /// </summary>
        public static System.Net.Sockets.TcpClient CreateTcpClientWithTimeout(String hostname, Int32 port, Int32 timeout)
        {
            var tcpClient = new System.Net.Sockets.TcpClient();
            tcpClient.Client.Blocking = false;
            // Zero linger time makes Close drop the connection at once.
            tcpClient.LingerState.Enabled = true;
            tcpClient.LingerState.LingerTime = 0;
            var result = tcpClient.BeginConnect(hostname, port, null, null);

            result.AsyncWaitHandle.WaitOne(timeout, true);

            if (!tcpClient.Connected)
            {
                // The close runs on the thread pool so the exception is thrown without waiting for
                // it.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate  (Object a) { tcpClient.Close(); });
                throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.TimedOut);
            }

            tcpClient.Client.Blocking = true;
            return tcpClient;
        }
    }
}
