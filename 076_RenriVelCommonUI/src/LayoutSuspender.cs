using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
	/// <summary>
	/// Suspends the layout of a control for the life of a using block; disposing it resumes the layout, and lays the
	/// control out at once unless resume is false (then the pending layout runs on the next layout pass).
	/// </summary>
	public sealed class LayoutSuspender : IDisposable
	{
		private readonly Control control;
		private readonly bool resume;
		private readonly System.Collections.Generic.List<Control> added = new System.Collections.Generic.List<Control>();

		public LayoutSuspender(Control control, bool resume = true)
		{
			this.control = control;
			this.resume = resume;
			control.SuspendLayout();
		}

		/// <summary>
		/// Suspends the layout of one more control until this suspender is disposed.
		/// </summary>
		public void Add(Control other)
		{
			other.SuspendLayout();
			added.Add(other);
		}

		public void Dispose()
		{
			foreach (Control other in added)
				other.ResumeLayout(resume);
			control.ResumeLayout(resume);
		}
	}
}
