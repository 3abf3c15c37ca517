/*
 * Mail signatures stored on the server: a support flag, a cancellable refresh, an event that
 * carries downloaded signatures, and saving one signature with a name and content.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application.Snippet;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenriVel;

public interface IServerSignaturesAccount : IAccount
{
	event EventHandler<IEnumerable<Snippet>> SignaturesDownloaded;

	bool SupportsServerSignatures { get; }

	Task RefreshServerSignaturesAsync(CancellationToken cancellationToken);

	Task<bool> SaveSignatureAsync(Snippet signature, string name, string content, CancellationToken cancellationToken);
}
