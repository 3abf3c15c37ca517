/*
 * Lets the user choose any set of mail classifications through a dialog with one check box per
 * enum value, sorted by natural order. The constructor builds the check boxes at runtime, except
 * in design mode, and records each in a dictionary keyed by classification. SelectedItems reads
 * and writes the selection only through that dictionary. The designer's OK and Cancel buttons end
 * the dialog with the matching result.
 */
using System.Diagnostics.CodeAnalysis;
using RenriVel.Mail.Classification;

namespace RenriVel.UI.Forms;

public partial class wizardRuleFormClassificationSelector : BorderlessBaseForm
{
    /// <summary>
    /// Filled once by the constructor and left empty in design mode; when empty, SelectedItems
    /// returns nothing and ignores any value it is given.
    /// </summary>
    private readonly Dictionary<MailClassification, RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox> checkboxes = new();

    public wizardRuleFormClassificationSelector()
    {
        InitializeComponent();

        if (!UIUtils.DesignMode)
        {
            tableLayoutPanel1.SuspendLayout();

            MailClassification[] classifications =
                Enum.GetValues<MailClassification>()
                    .OrderBy(c => c.GetNaturalOrder())
                    .ToArray();

            foreach (var _ in classifications)
            {
                // One row is added per classification, and each new style goes in at index 0,
                // which pushes the designer's own row styles to the end, where the buttons sit.
                tableLayoutPanel1.RowCount++;
                // hack to make sure control buttons are at the bottom of the table layout panel
                tableLayoutPanel1.RowStyles.Insert(0, new RowStyle());
            }

            for (int i = 0; i < classifications.Length; i++)
            {
                var c = classifications[i];

                var cb = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox
                {
                    Tag = c,
                    Text = c.GetDisplayName(),
                    Name = "checkbox" + c.ToString()
                };

                this.checkboxes[c] = cb;

                // Check box i goes in row i and spans both button columns.
                tableLayoutPanel1.Controls.Add(cb, 0, i);
                tableLayoutPanel1.SetColumnSpan(cb, 2);
            }

            // Moves both buttons to the last row, below every check box.
            tableLayoutPanel1.SetRow(buttonOk, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.SetRow(buttonCancel, tableLayoutPanel1.RowCount - 1);

            tableLayoutPanel1.ResumeLayout();
        }
    }

    public IEnumerable<MailClassification> SelectedItems
    {
        get
        {
            // The result is sorted by natural order rather than dictionary order, so callers get a
            // stable sequence.
            return this.checkboxes.Values
                .Where(cb => cb.Checked)
                .Select(cb => (MailClassification)cb.Tag)
                .OrderBy(c => c.GetNaturalOrder());
        }
        [param: AllowNull]
        set
        {
            // Every box is cleared first, so a new value replaces the selection instead of adding
            // to it; null leaves all boxes unchecked, and classifications without a box are
            // skipped.
            foreach (var checkbox in this.checkboxes.Values)
            {
                checkbox.Checked = false;
            }

            if (value != null)
            {
                foreach (var classification in value)
                {
                    if (this.checkboxes.TryGetValue(classification, out var checkbox))
                    {
                        checkbox.Checked = true;
                    }
                }
            }
        }
    }
}
