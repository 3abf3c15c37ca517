/*
 * Reuses the retry, re-authentication and error-wrapping logic of GenericMSGraphCommand unchanged,
 * differing only in that CanInterrupt returns true.
 */
using System;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.MSGraph;

namespace RenriVel.Protocols.MSGraph
{
	internal class GenericMSGraphInterruptibleCommand(MSGraphAccount account,
		Action<WorkerStatus, CancellationToken> action,
		CancellationToken cancellationToken,
		string errorString,
		params object[] errorParams) : GenericMSGraphCommand(account, action, cancellationToken, errorString, errorParams)
	{
		protected override bool CanInterrupt()
		{
			return true;
		}
	}
}
