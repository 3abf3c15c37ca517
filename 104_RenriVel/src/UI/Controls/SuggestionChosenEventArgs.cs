/*
 * Describes a confirmed suggestion and whether it was confirmed with Enter, Tab or a mouse click.
 */
using System;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls
{
	public class SuggestionChosenEventArgs : EventArgs
	{
		private Suggestion suggestion;
		private ConfirmationSource confirmationSource;

		#region Properties

		public Suggestion Suggestion
		{
			get { return suggestion; }
			set { suggestion = value; }
		}

		public ConfirmationSource ConfirmationSource
		{
			get { return confirmationSource; }
			set { confirmationSource = value; }
		}

		#endregion

		/// <summary>
		/// Both values can be changed later through their setters.
		/// </summary>
		public SuggestionChosenEventArgs(Suggestion suggestion, ConfirmationSource confirmationSource)
		{
			this.suggestion = suggestion;
			this.confirmationSource = confirmationSource;
		}
	}
}
