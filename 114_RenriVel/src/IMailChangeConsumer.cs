using System.Threading.Tasks;

namespace RenriVel
{
    /// <summary>
    /// Interface that asynchronously process new, modified or deleted mail.
    /// </summary>
    public interface IMailChangeConsumer
    {
        /// <summary>
        /// Process the new, modified or deleted mail.
        /// </summary>
        /// <param name="change">Mail change.</param>
        ValueTask ProcessMailChange(MailChange change);
    }
}
