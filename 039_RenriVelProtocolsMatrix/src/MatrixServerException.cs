using RenriVel.Accounts;
using System;

namespace RenriVel.Protocols.Matrix
{
    /// <summary>
    /// Represents an error returned by a Matrix server. The server-provided
    /// <see cref="ErrorCode"/> and <see cref="ServerMessage"/> are preserved
    /// and the server message is included in the exception message.
    /// </summary>
    public class MatrixServerException : AccountException
    {
        public string ErrorCode { get; }
        public string ServerMessage { get; }


        public MatrixServerException(IAccount account, string message, MatrixException innerException): base(account, FormatMessage(message, innerException.ServerMessage),
            innerException)
        {
            this.ErrorCode = innerException.ErrorCode;
            this.ServerMessage = innerException.ServerMessage;
            this.Data["serverMessage"] = innerException.ServerMessage;
        }

        /// <summary>
        /// Adds the trimmed server message to the text when there is one. A blank server message
        /// leaves the given message unchanged.
        /// </summary>
        private static string FormatMessage(string message, string serverMessage)
        {
            if (string.IsNullOrWhiteSpace(serverMessage))
            {
                return message;
            }
            return string.Format(Resources.Base.MatrixServerErrorFormat, message, serverMessage.Trim());
        }
    }
}
