namespace RenriVel.Accounts
{
    /// <summary>
    /// Shared interface provides send/receive capabilites to an account.
    /// It also exposes properties that specifies possible transfer capabilites.
    /// </summary>
    public interface IStandaloneAccount : IAccount
    {

        /// <summary>
        /// Receive and Send have synchronous and asynchronous forms.
        /// </summary>
        void Receive();

        void ReceiveAsync();

        void Send();

        void SendAsync();

        /// <summary>
        /// Check CanReceive before calling Receive and CanSend before calling Send.
        /// </summary>
        bool CanReceive { get; }

        bool CanSend { get; }
    }
}
