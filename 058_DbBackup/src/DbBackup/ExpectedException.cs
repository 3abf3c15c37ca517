using System;

namespace DbBackup
{
    /// <summary>
    /// A failure the tool foresees (wrong arguments, missing database directory...): its message is
    /// shown as it is, without the error dialog, and it carries the result code the tool exits with.
    /// </summary>
    public class ExpectedException : Exception
    {
        public ResultCode ResultCode { get; }

        public ExpectedException(string message)
            : this(message, ResultCode.GeneralError)
        {
        }

        public ExpectedException(string message, ResultCode resultCode)
            : base(message)
        {
            this.ResultCode = resultCode;
        }
    }
}
