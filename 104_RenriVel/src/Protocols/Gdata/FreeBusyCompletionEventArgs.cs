/*
 * Carries a free/busy lookup result: success holds the IFreebusy array, while a completion built
 * from another completion keeps its status and leaves FreebusyInfo null.
 */
using RenriVel.Commands;

using RenriVel.Schedule.Freebusy;

namespace RenriVel.Protocols.Gdata {
	public class FreeBusyCompletionEventArgs : CompletionEventArgs {
		private IFreebusy[] freebusyInfo;

		public FreeBusyCompletionEventArgs(CompletionEventArgs completionEventArgs) : base(completionEventArgs) {}

		public FreeBusyCompletionEventArgs(IFreebusy[] freebusyInfo) : base(CompletionStatus.RanToCompletion) {
			this.freebusyInfo = freebusyInfo;
		}

		public IFreebusy[] FreebusyInfo {
			get { return freebusyInfo; }
		}
	}
}
