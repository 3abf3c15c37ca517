using RenriVel.Mail;
using RenriVel.Utils;
using Sentry;
using System;

namespace RenriVel.Mobile.Droid
{
	/// <summary>
	/// Xamarin.Android sets the exception to be unobserved after a certain timeout, i.e.,
	/// it still triggers the TaskScheduler.UnobservedTaskException even when on .NET
	/// and awaiting. We need to filter those exceptions.
	/// </summary>
	internal class AndroidSentryExceptionFilter : SentryExceptionFilter
	{
		/// <summary>
		/// Returning true drops the exception from Sentry; everything else falls through to the
		/// shared filter.
		/// </summary>
		public override bool Filter(Exception ex)
		{
			// DeadSystemException is well... again just a bug in the system
			if (ex is Java.Lang.RuntimeException re && re.Message == "android.os.DeadSystemException")
				return true;

			return base.Filter(ex);
		}
	}
}
