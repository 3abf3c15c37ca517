/*
 * Carries the current text for which suggestions are requested, plus a Handled flag for handlers.
 */
using System;

namespace RenriVel.UI.Controls
{
	public class SuggestionNeededEventArgs : EventArgs
	{
		private string text;
		private bool handled;

		#region Properties

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		///    True if suggested values were computed.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		#endregion

		public SuggestionNeededEventArgs(string text)
		{
			this.text = text; 
		}
	}
}
