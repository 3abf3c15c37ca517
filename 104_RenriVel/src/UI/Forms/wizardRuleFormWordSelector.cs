/*
 * Shows a dialog for building a list of words. Words are typed into a text box and kept in a
 * bindable list that the grid displays. Add, Enter and OK append the typed text through AddWord,
 * which enforces an optional "name:value" rule and a maximum count. Edit and double-click take a
 * word out of the list and put it back in the text box for changing. After the dialog closes, the
 * caller reads the result through Words.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

/// <summary>
/// Provides a functionality editing and selecting word list in a dialog form.
/// </summary>
public class wizardRuleFormWordSelector : BorderlessBaseForm
{
    /// <summary>
    /// Backing store for the grid. Every add, remove and edit goes through this list so the grid
    /// stays in sync.
    /// </summary>
    private RenriVel.Collections.BindableList<string> listWords = new RenriVel.Collections.BindableList<string>();
    /// <summary>
    /// When true, AddWord accepts only text containing a colon.
    /// </summary>
    private bool header = false;
    /// <summary>
    /// Upper limit on list size, checked only when a word is added through AddWord.
    /// </summary>
    private int maxWords = int.MaxValue;
    private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid gridWords;
    private IContainer components;
    private RenriVel.Common.UI.Controls.ControlButton buttonOk;
    private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
    private RenriVel.Common.UI.Controls.ControlButton buttonAdd;
    private RenriVel.Common.UI.Controls.ControlButton buttonRemove;
    private RenriVel.Common.UI.Controls.LabelEx labelAddressesList;
    private RenriVel.Common.UI.Controls.LabelEx labelEnterAddress;
    private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel1;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textWord;
    private RenriVel.Common.UI.Controls.ControlButton buttonEdit;

    /// <summary>
    /// Gets a string array of words.
    /// </summary>
    public string[] Words
    {
        get
        {
            // Returns a new array each time, so later changes to the list do not affect an array
            // already handed out.
            string[] words = new string[listWords.Count];

            for (int i = 0; i < listWords.Count; i++)
            {
                words[i] = listWords[i];
            }

            return words;
        }
    }

    private wizardRuleFormWordSelector()
    {
        InitializeComponent();

        // One column set to custom binding, so each cell's text comes from the CellNeedText
        // handler below, which uses the bound string's ToString.
        var column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn("text", int.MaxValue);
        column.UseCustomBinding = true;
        gridWords.Columns.Add(column);

        gridWords.CellNeedText += (sender, de) => de.Value = de.BoundObject!.ToString();
        gridWords.CellDoubleClicked += GridWords_CellDoubleClicked;
        gridWords.FocusedIndexChanged += GridWords_FocusedIndexChanged;
        gridWords.SetDataSource(listWords, null);
    }

    void GridWords_FocusedIndexChanged(object? sender, EventArgs e)
    {
        // Remove and Edit act on the focused row, so they are enabled only while a row is focused
        // (index 0 or above).
        buttonRemove.Enabled = buttonEdit.Enabled = gridWords.FocusedIndex >= 0;
    }

    void GridWords_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e)
    {
        if (e.BoundObject is string word)
        {
            textWord.Text = word;
            // Moves the word into the text box for editing. It reappears in the list only if it is
            // added again.
            listWords.Remove(word);
        }
    }

    public wizardRuleFormWordSelector(string[] words) : this()
    {
        // A null array is accepted and leaves the list empty.
        if (words != null)
        {
            foreach (string word in words)
            {
                listWords.Add(word);
            }
        }

        if (listWords.Count > 0)
        {
            gridWords.SelectFirst();
        }
    }

    public wizardRuleFormWordSelector(string[] words, int maxWords = int.MaxValue) : this(words)
    {
        // Set after this(words) has already loaded the initial words, so the starting list may
        // exceed maxWords. The limit only blocks further additions.
        this.maxWords = maxWords;
    }

    public wizardRuleFormWordSelector(string[] words, bool header) : this(words)
    {
        // As with maxWords, the initial words are not checked against the colon rule.
        this.header = header;
    }

    void buttonAdd_Click(object? sender, EventArgs e)
    {
        AddWord();
    }

    void buttonRemove_Click(object? sender, EventArgs e)
    {
        if (gridWords.FocusedIndex >= 0)
        {
            listWords.RemoveAt(gridWords.FocusedIndex);
        }
    }

    void buttonOk_Click(object? sender, EventArgs e)
    {
        // Commits pending text on OK, skipping an exact duplicate. AddWord can still refuse the
        // text with a message, but the form closes anyway.
        if (!string.IsNullOrEmpty(textWord.Text) && !listWords.Contains(textWord.Text))
        {
            AddWord();
        }

        Close();
    }

    void buttonCancel_Click(object? sender, EventArgs e)
    {
        Close();
    }

    private void AddWord()
    {
        if (!string.IsNullOrEmpty(textWord.Text))
        {
            // The colon rule is checked before the size limit, so text without a colon gets the
            // header message even when the list is full.
            if (header && !textWord.Text.Contains(":"))
            {
                RenriVel.Common.UI.MessageBox.Show(RenriVel.Resources.UI.Forms.HeaderWordsMustBeSpecified3, Application.ProductName!.EnsureNotNull(), MessageBoxButtons.OK);
                return;
            }

            if (listWords.Count >= maxWords)
            {
                // For example, with maxWords 3 and three words already listed, a fourth add shows
                // the limit message formatted with 3 and leaves the text box unchanged.
                RenriVel.Common.UI.MessageBox.Show(string.Format(RenriVel.Resources.UI.Forms.wizardWordSelectionMaximumWords, maxWords), Application.ProductName!.EnsureNotNull(), MessageBoxButtons.OK);
                return;
            }

            // No duplicate check happens here, so Add and Enter can insert a word already in the
            // list.
            listWords.Add(textWord.Text);
            // Clearing the box and refocusing it lets the user type the next word straight away.
            textWord.Text = string.Empty;
            textWord.Select();
        }
    }

    void textWord_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Marks Enter as handled so it adds the word rather than passing through as an
            // ordinary key.
            e.Handled = true;

            buttonAdd_Click(sender, EventArgs.Empty);
        }
    }

    void textWord_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Marking Enter as an input key lets it reach KeyDown instead of being treated as a
            // dialog key, which would fire AcceptButton (OK).
            e.IsInputKey = true;
        }
    }

    void buttonEdit_Click(object? sender, EventArgs e)
    {
        if (gridWords.FocusedIndex >= 0)
        {
            // The word is read before RemoveAt, because afterwards the focused index points at a
            // different entry or none.
            string word = listWords[gridWords.FocusedIndex];
            textWord.Text = word;
            listWords.RemoveAt(gridWords.FocusedIndex);
        }
    }



    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // components is created in InitializeComponent and holds components registered with the
        // form's container. It is disposed only when called from Dispose().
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardRuleFormWordSelector));
            buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            textWord = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            buttonAdd = new RenriVel.Common.UI.Controls.ControlButton();
            buttonRemove = new RenriVel.Common.UI.Controls.ControlButton();
            labelAddressesList = new RenriVel.Common.UI.Controls.LabelEx();
            labelEnterAddress = new RenriVel.Common.UI.Controls.LabelEx();
            flowLayoutPanel1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            buttonEdit = new RenriVel.Common.UI.Controls.ControlButton();
            gridWords = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            flowLayoutPanel1.SuspendLayout();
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
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += buttonCancel_Click;
            // 
            // textWord
            // 
            resources.ApplyResources(textWord, "textWord");
            textWord.Name = "textWord";
            textWord.KeyDown += textWord_KeyDown;
            textWord.PreviewKeyDown += textWord_PreviewKeyDown;
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Click += buttonAdd_Click;
            // 
            // buttonRemove
            // 
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Click += buttonRemove_Click;
            // 
            // labelAddressesList
            // 
            resources.ApplyResources(labelAddressesList, "labelAddressesList");
            labelAddressesList.Name = "labelAddressesList";
            // 
            // labelEnterAddress
            // 
            resources.ApplyResources(labelEnterAddress, "labelEnterAddress");
            labelEnterAddress.Name = "labelEnterAddress";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(buttonCancel);
            flowLayoutPanel1.Controls.Add(buttonOk);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelEnterAddress, 0, 0);
            tableLayoutPanel1.Controls.Add(textWord, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonAdd, 1, 1);
            tableLayoutPanel1.Controls.Add(labelAddressesList, 0, 2);
            tableLayoutPanel1.Controls.Add(buttonRemove, 1, 3);
            tableLayoutPanel1.Controls.Add(buttonEdit, 1, 4);
            tableLayoutPanel1.Controls.Add(gridWords, 0, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonEdit
            // 
            resources.ApplyResources(buttonEdit, "buttonEdit");
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Click += buttonEdit_Click;
            // 
            // gridWords
            // 
            gridWords.AutomaticallyResizeColumnsToFit = true;
            gridWords.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(gridWords, "gridWords");
            gridWords.FullRowSelect = true;
            gridWords.Name = "gridWords";
            tableLayoutPanel1.SetRowSpan(gridWords, 2);
            gridWords.ShowColumnHeader = false;
            // 
            // wizardRuleFormWordSelector
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "wizardRuleFormWordSelector";
            ShowIcon = false;
            ShowInTaskbar = false;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

    }

    #endregion
}
