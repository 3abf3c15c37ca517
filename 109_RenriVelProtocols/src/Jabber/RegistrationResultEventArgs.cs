using System;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Registration result event arguments.
	/// </summary>
	public class RegistrationResultEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the instance of RegistrationResultEventArgs.
		/// </summary>
		/// <param name="result">The result of registration process.</param>
		public RegistrationResultEventArgs(RegistrationResult result)
		{
			this.Result = result;
		}

		/// <summary>
		/// Gets the result of registration process.
		/// </summary>
		public RegistrationResult Result
		{
			get;
			private set;
		}
	}
}
