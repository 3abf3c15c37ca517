using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.RalroVan
{
	/// <summary>
	/// Runs an action of a RalroVan request issuer: I/O faults are retried up to five times, other connection faults are reported as a ConnectionException and any other
	/// error is wrapped as an OperationException with the issuer's message.
	/// </summary>
	internal class GenericRalroVanCommand : Command
	{
		private readonly RalroVanAccount account;
		private readonly Action<WorkerStatus, CancellationToken> action;
		private readonly string errorString;
		private readonly object[] errorParams;

		public GenericRalroVanCommand(RalroVanAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorString, params object[] errorParams)
			: base(cancellationToken)
		{
			this.account = account;
			this.action = action;
			this.errorString = errorString;
			this.errorParams = errorParams;
		}

		public override void Execute(WorkerStatus status)
		{
			int tries = 0;
			while (true)
			{
				try
				{
					action(status, CancellationToken);
					return;
				}
				catch (HttpRequestException e) when (e.InnerException is OperationCanceledException)
				{
					throw new CommandAbortedException(e);
				}
				catch (HttpRequestException e) when (e.InnerException is IOException && ++tries <= 5)
				{
					continue;
				}
				catch (HttpRequestException e)
				{
					throw new ConnectionException(account, e.Message, e);
				}
				catch (OperationCanceledException e)
				{
					throw new CommandAbortedException(e);
				}
				catch (Exception e) when (e is not CommandAbortedException and not AbortedException)
				{
					throw new OperationException(FormatErrorMessage(e), e);
				}
			}
		}

		private string FormatErrorMessage(Exception e)
		{
			if (!string.IsNullOrEmpty(errorString))
			{
				return string.Format(errorString, [e.Message, ..errorParams]);
			}
			return e.Message;
		}
	}
}
