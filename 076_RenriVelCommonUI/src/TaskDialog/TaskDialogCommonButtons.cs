/*
 * Flag set of dialog buttons; powers of two combine, Ok|Cancel = 9.
 */
using System;

namespace RenriVel.Common.UI.TaskDialog
{
	[Flags]
	public enum TaskDialogCommonButtons
	{
		None = 0,
		Ok = 1,
		Yes = 2,
		No = 4,
		Cancel = 8,
		Retry = 16,
		Close = 32,
		Ignore = 64,
		Abort = 128,
	}
}
