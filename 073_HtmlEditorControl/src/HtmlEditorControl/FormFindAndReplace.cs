/*
 * A dialog that keeps no search state of its own: each button calls the delegate given for it with
 * the current find text, the replacement and the match-case flag. Any change to the find text or
 * the match case calls reset, so the owner starts its search over. Without replace, the
 * replacement box is disabled and its two buttons are hidden.
 */
using System;
using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Find (and replace) in the editor: runs the editor's find and replace actions with the text
	/// typed; the search starts over when the text to find changes.
	/// </summary>
	public class FormFindAndReplace : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxFind;
		private readonly TextBox textBoxReplace;
		private readonly CheckBox checkBoxMatchCase;

		/// <summary>
		/// DialogResult.None gives the inherited OK button no result, so clicking it does not close
		/// a modal dialog; only Cancel does.
		/// </summary>
		public FormFindAndReplace(string text, Action reset, Action<string, bool> findNext,
			Action<string, string, bool> replaceOne, Action<string, string, bool> replaceAll, bool replace)
			: base("Find and Replace", DialogResult.None)
		{
			textBoxFind = AddRow("Find:", new TextBox { Text = text ?? string.Empty });
			textBoxReplace = AddRow("Replace with:", new TextBox { Enabled = replace });
			checkBoxMatchCase = AddRow(null, new CheckBox { Text = "Match case", AutoSize = true });
			textBoxFind.TextChanged += (_, _) => reset();
			checkBoxMatchCase.CheckedChanged += (_, _) => reset();

			Button buttonReplaceAll = AddButton("Replace All");
			Button buttonReplace = AddButton("Replace");
			Button buttonFindNext = AddButton("Find Next");
			buttonReplaceAll.Visible = buttonReplace.Visible = replace;
			buttonFindNext.Click += (_, _) => findNext(textBoxFind.Text, checkBoxMatchCase.Checked);
			buttonReplace.Click += (_, _) => replaceOne(textBoxFind.Text, textBoxReplace.Text, checkBoxMatchCase.Checked);
			buttonReplaceAll.Click += (_, _) => replaceAll(textBoxFind.Text, textBoxReplace.Text, checkBoxMatchCase.Checked);
			// Enter runs Find Next instead of the inherited OK button.
			AcceptButton = buttonFindNext;
		}
	}
}
