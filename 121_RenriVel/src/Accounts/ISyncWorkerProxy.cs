/*
 * Holds a replaceable asynchronous delegate that callers invoke to run a synchronization.
 */
using System.Threading.Tasks;

namespace RenriVel.Accounts;

public interface ISyncWorkerProxy
{
    Func<Task> SynchronizeAsync { get; set; }
}
