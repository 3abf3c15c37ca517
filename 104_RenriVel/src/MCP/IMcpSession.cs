/*
 * A session known by its Id that reports whether it is connected and sends notifications.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.MCP
{
    internal interface IMcpSession
    {
        string Id { get; }
        bool IsConnected { get; }
        Task SendNotificationAsync(string method, CancellationToken cancellationToken = default);
        /// <summary>
        /// The @ prefix is needed because params is a C# keyword.
        /// </summary>
        Task SendNotificationAsync<TParams>(string method, TParams @params, CancellationToken cancellationToken = default);
    }
}
