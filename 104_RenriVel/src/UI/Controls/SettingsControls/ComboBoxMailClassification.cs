/*
 * Presents every MailClassification except Missing as a checkable item of the base multi-select
 * combo, and converts between classification values and the string ids the base class stores.
 * Assigning DisabledItems rebuilds the item list and carries over the current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RenriVel.Mail.Classification;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// Multi-select combo box listing the mail classifications; the selection is read and set as
/// classification values, and DisabledItems are shown but cannot be checked.
/// </summary>
public class ComboBoxMailClassification : ComboBoxCheckBoxMultiselect
{
    /// <summary>
    /// Starts empty rather than null because the constructor's FillItems call reads it before any
    /// caller can assign DisabledItems.
    /// </summary>
    private IEnumerable<MailClassification> disabledItems = Array.Empty<MailClassification>();

    public ComboBoxMailClassification()
    {
        FillItems();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new IEnumerable<MailClassification> SelectedItems
    {
        // Each stored id is the enum name produced by ClassificationItem.Id, so Enum.Parse turns
        // it back into the value; ToArray takes a snapshot instead of returning a lazy query over
        // the base selection.
        get => base.SelectedItems.Select(id => (MailClassification)Enum.Parse(typeof(MailClassification), id)).ToArray();
        set => base.SelectedItems = value.Select(c => c.ToString());
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<MailClassification> DisabledItems
    {
        get => disabledItems;
        set
        {
            // Copied to an array so later changes to the caller's sequence do not change which
            // items are disabled.
            disabledItems = value.ToArray();
            FillItems();
        }
    }

    /// <summary>
    /// Clears the selection; the list of classifications stays.
    /// </summary>
    public new void Clear()
    {
        ClearSelection();
    }

    private void FillItems()
    {
        SetSource(Enum.GetValues(typeof(MailClassification)).Cast<MailClassification>()
            .Where(c => c != MailClassification.Missing)
            .Select(c => (IUICheckableItem)new ClassificationItem(c, !disabledItems.Contains(c))).ToList(),
            base.SelectedItems);
    }

    private sealed class ClassificationItem : IUICheckableItem
    {
        private readonly MailClassification classification;

        public ClassificationItem(MailClassification classification, bool enabled)
        {
            this.classification = classification;
            Enabled = enabled;
        }

        public string Id => classification.ToString();

        public string DisplayName => classification.GetDisplayName();

        public UICheckState State { get; set; }

        public bool Enabled { get; }
    }
}
