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

		public LayoutSuspender(Control control, bool resume = true)
		{
			this.control = control;
			this.resume = resume;
			control.SuspendLayout();
		}

		public void Dispose()
		{
			control.ResumeLayout(resume);
		}
	}
}
