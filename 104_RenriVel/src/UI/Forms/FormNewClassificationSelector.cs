using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Mail.Classification;
using Base = RenriVel.QuickActions.Resources.Base;

namespace RenriVel.UI.Forms;

/// <summary>
/// Picks the classification a message gets, and whether all similar messages get it too and
/// whether it becomes a custom rule. OK and Cancel.
/// </summary>
public class FormNewClassificationSelector : BorderlessBaseForm
{
	private readonly List<(MailClassification Classification, RadioButton Radio)> choices = new();
	private readonly CheckBox checkLookupAllSimilar;
	private readonly CheckBox checkAddToCustomRules;

	/// <param name="classifications">The classifications offered, in this order.</param>
	public FormNewClassificationSelector(MailClassification[] classifications)
	{
		Text = Base.ActionClassification;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false, Padding = new Padding(10) };
		foreach (var classification in classifications)
		{
			var radio = new RadioButton { Text = classification.GetDisplayName(), AutoSize = true };
			choices.Add((classification, radio));
			layout.Controls.Add(radio);
		}

		checkLookupAllSimilar = new CheckBox { Text = Base.ClassificationLookupAllSimilar, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		checkAddToCustomRules = new CheckBox { Text = Resources.UI.Forms.ClassificationAddToCustomRules, AutoSize = true };
		layout.Controls.Add(checkLookupAllSimilar);
		layout.Controls.Add(checkAddToCustomRules);

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true };
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);
		layout.Controls.Add(buttons);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>The chosen classification; a negative value while none is chosen.</summary>
	public MailClassification SelectedClassification
	{
		get
		{
			foreach (var (classification, radio) in choices)
			{
				if (radio.Checked)
					return classification;
			}
			return (MailClassification)(-1);
		}
		set
		{
			foreach (var (classification, radio) in choices)
				radio.Checked = classification == value;
		}
	}

	/// <summary>Whether every similar message gets the classification too.</summary>
	public bool? LookupAllSimilar
	{
		get => checkLookupAllSimilar.Checked;
		set => checkLookupAllSimilar.Checked = value ?? false;
	}

	/// <summary>Whether the classification becomes a custom rule.</summary>
	public bool? AddToCustomRules
	{
		get => checkAddToCustomRules.Checked;
		set => checkAddToCustomRules.Checked = value ?? true;
	}
}
