/*
 * Shows a dialog with a combo box for picking one item from a caller-supplied sequence. The caller
 * fills the combo with SetDataSource before showing the form and reads the choice back with
 * GetSelectedItem after it closes. The OK handler turns the dialog result into Cancel when nothing
 * is selected.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

/// <summary>
/// Provides a functionality of selecting items in <see cref="ComboBox"/>.
/// </summary>
public class wizardRuleFormDropdownSelector : BorderlessBaseForm
{
    private IContainer components = null;
    private RenriVel.Common.UI.Controls.ControlButton buttonOk;
    private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboItems;
    private RenriVel.Common.UI.Controls.LabelEx labelSelectAccount;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;

    public wizardRuleFormDropdownSelector()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Appends the non-null items to the combo and preselects the one equal to selectedItem, or the
    /// first one if none matches. For example, with items {A, null, B} and selectedItem B, B gets
    /// index 1.
    /// </summary>
    public void SetDataSource<T>(IEnumerable<T> items, T selectedItem)
    {
        // i counts only the non-null items added so far, so it matches their position among the
        // added items. j stays 0 when no item matches.
        int i = 0, j = 0;

        foreach (T item in items)
        {
            if (item != null)
            {
                comboItems.Items.Add(item);

                if (selectedItem != null && selectedItem.Equals(item))
                {
                    // If several items equal selectedItem, the last match wins.
                    j = i;
                }

                i++;
            }
        }

        comboItems.SelectedIndex = j;

        // If the selection is still unset, this falls back to the first item, and only when the
        // combo holds at least one item.
        if (comboItems.SelectedIndex == -1 && comboItems.Items.Count > 0)
        {
            comboItems.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Casts the selected object to T, so T must match the type passed to SetDataSource or the cast
    /// throws. Returns default(T) when nothing is selected.
    /// </summary>
    public T? GetSelectedItem<T>()
    {
        if (comboItems.SelectedItem != null)
        {
            return (T)comboItems.SelectedItem;
        }

        return default;
    }

    private void button1_Click(object sender, EventArgs e)
    {
        // buttonOk carries DialogResult.OK, so without this override the dialog would report OK
        // with no selection.
        if (comboItems.SelectedIndex == -1)
        {
            DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardRuleFormDropdownSelector));
            buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            comboItems = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            labelSelectAccount = new RenriVel.Common.UI.Controls.LabelEx();
            tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.IsHighlighted = true;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += button1_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            // 
            // comboItems
            // 
            tableLayoutPanel1.SetColumnSpan(comboItems, 2);
            resources.ApplyResources(comboItems, "comboItems");
            comboItems.Name = "comboItems";
            // 
            // labelSelectAccount
            // 
            resources.ApplyResources(labelSelectAccount, "labelSelectAccount");
            labelSelectAccount.Name = "labelSelectAccount";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelSelectAccount, 0, 0);
            tableLayoutPanel1.Controls.Add(comboItems, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonOk, 0, 2);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // wizardRuleFormDropdownSelector
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "wizardRuleFormDropdownSelector";
            ShowIcon = false;
            ShowInTaskbar = false;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

    }

    #endregion
}
