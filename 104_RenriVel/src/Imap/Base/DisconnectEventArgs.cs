using System;

namespace RenriVel.Imap.Base {
	/// <summary>
	/// Arguments for when the client disconnects from a server.
	/// </summary>
	public class DisconnectEventArgs : EventArgs {
		private readonly bool deliberate;

		/// <summary>
		/// Whether or not this was a deliberate disconnect.
		/// </summary>
		public bool Deliberate {
			get { return deliberate; }
		}

		/// <summary>
		/// Creates new disconnect event arguments.
		/// </summary>
		public DisconnectEventArgs(bool deliberate) {
			// The value is fixed at construction, so handlers can read whether the disconnect was
			// deliberate but cannot change it.
			this.deliberate = deliberate;
		}
	}
}
