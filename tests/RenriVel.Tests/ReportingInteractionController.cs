using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;

namespace RenriVel.Tests;

// The dummy controller's worker status throws on any reported error, and an exception thrown on an account's queue
// thread ends that thread, so every later request of the account would wait for ever. This one keeps the reports.
internal sealed class ReportingInteractionController : DummyInteractionController, IInteractionController
{
    public new WorkerStatus CreateWorkerStatus(IAccount account) => new TestWorkerStatus(account.Configuration);
}
