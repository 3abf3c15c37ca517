/*
 * Creates a WorkerStatus for a given account, one call per account needed.
 */
using RenriVel.Commands;

namespace RenriVel.Mobile.Commands;

public interface IWorkerStatusFactory
{
    WorkerStatus CreateWorkerStatus(IAccount account);
}
