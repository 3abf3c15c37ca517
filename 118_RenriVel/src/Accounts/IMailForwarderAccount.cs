/*
 * Reads and writes mail forwarding settings asynchronously; results return through callbacks with
 * completion arguments, and a flag reports support.
 */
using RenriVel.Commands;
using System;
using System.Threading;

namespace RenriVel.Accounts;

public interface IMailForwarderAccount : IAccount
{
	bool SupportsMailForwarderSettings { get; }

    void GetMailForwarderSettingsAsync(Action<CompletionEventArgs, MailForwarderSettings> completed, CancellationToken cancellationToken);
	void SetMailForwarderSettingsAsync(MailForwarderSettings settings, Action<CompletionEventArgs> completed, CancellationToken cancellationToken);
}
