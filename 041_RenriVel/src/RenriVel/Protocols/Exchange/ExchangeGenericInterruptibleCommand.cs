/*
 * An ExchangeGenericCommand with identical retry and error handling, whose only change is
 * reporting itself as interruptible through the base Command's CanInterrupt hook.
 */
using System;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeGenericInterruptibleCommand : ExchangeGenericCommand
    {
        public ExchangeGenericInterruptibleCommand(ExchangeAccount account, Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken, string errorFormat, params object[] errorParams) : base(account, action, cancellationToken, errorFormat, errorParams)
        {
        }

        /// <summary>
        /// Returning true unconditionally marks every instance as interruptible.
        /// </summary>
        protected override bool CanInterrupt()
        {
            return true;
        }
    }
}
