using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Wizard;

/// <summary>
/// A wizard: hosts its pages (added to Controls, ordered by Pages), shows one at a time and moves
/// between them with Back, Next/Finish and Cancel. Leaving a page raises its CloseFromNext or
/// CloseFromBack, which may cancel or choose another page; Finish raises CloseFromFinish and
/// Cancel CloseFromCancel, and unless cancelled they close the owning form with OK or Cancel.
/// </summary>
public class Wizard : UserControl
{
    private readonly Panel panelButtons;
    private readonly Label lineBottom;
    private readonly Button buttonBack;
    private readonly Button buttonNext;
    private readonly Button buttonCancel;
    private readonly Stack<WizardPage> history = new();
    private WizardPage? page;

    public Wizard()
    {
        buttonBack = new Button { Text = "< Back", Size = new System.Drawing.Size(80, 25), Enabled = false };
        buttonNext = new Button { Text = "Next >", Size = new System.Drawing.Size(80, 25) };
        buttonCancel = new Button { Text = "Cancel", Size = new System.Drawing.Size(80, 25) };
        buttonBack.Click += (sender, e) => Back();
        buttonNext.Click += (sender, e) => Next();
        buttonCancel.Click += (sender, e) => Cancel();

        var flowButtons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(0, 8, 4, 0) };
        flowButtons.Controls.Add(buttonCancel);
        flowButtons.Controls.Add(buttonNext);
        flowButtons.Controls.Add(buttonBack);

        lineBottom = new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D };
        panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 45 };
        panelButtons.Controls.Add(flowButtons);
        panelButtons.Controls.Add(lineBottom);
        Controls.Add(panelButtons);
    }

    /// <summary>Raised when Finish is pressed; cancelling keeps the wizard open.</summary>
    public event CancelEventHandler? CloseFromFinish;

    /// <summary>Raised when Cancel is pressed; cancelling keeps the wizard open.</summary>
    public event CancelEventHandler? CloseFromCancel;

    /// <summary>Raised before a page is activated; cancelling keeps the current page.</summary>
    public event CancelEventHandler? BeforePageActivated;

    /// <summary>Raised after a page has been activated.</summary>
    public event EventHandler? PageActivated;

    /// <summary>The pages in the order Next steps through them.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public List<WizardPage> Pages { get; } = new();

    /// <summary>The page shown; setting it activates that page.</summary>
    [DefaultValue(null)]
    public WizardPage? Page
    {
        get { return page; }
        set
        {
            if (value != null && value != page)
                Activate(value, true);
        }
    }

    [DefaultValue(true)]
    public bool NextEnabled
    {
        get { return buttonNext.Enabled; }
        set { buttonNext.Enabled = value; }
    }

    [DefaultValue(false)]
    public bool BackEnabled
    {
        get { return buttonBack.Enabled; }
        set { buttonBack.Enabled = value; }
    }

    [DefaultValue(true)]
    public bool CancelEnabled
    {
        get { return buttonCancel.Enabled; }
        set { buttonCancel.Enabled = value; }
    }

    /// <summary>Whether a line is drawn above the buttons.</summary>
    [DefaultValue(true)]
    public bool ShowBottomHorizontalLine
    {
        get { return showBottomHorizontalLine; }
        set
        {
            showBottomHorizontalLine = value;
            lineBottom.Visible = value && (page == null || page.ShowFooterSeparator);
        }
    }

    private bool showBottomHorizontalLine = true;

    /// <summary>
    /// Shows <paramref name="newPage"/> as reached by moving forward; the current page goes on
    /// the Back history. With <paramref name="activateInCurrentCall"/> false the switch waits for
    /// the message loop.
    /// </summary>
    public void ActivatePage(WizardPage newPage, bool activateInCurrentCall)
    {
        if (activateInCurrentCall || !IsHandleCreated)
            Activate(newPage, true);
        else
            BeginInvoke(new Action(() => Activate(newPage, true)));
    }

    /// <summary>
    /// Leaves the current page forward: Finish on a finish page, else the page's CloseFromNext
    /// picks the next page (by default the following one in Pages).
    /// </summary>
    public void Next()
    {
        if (page == null || !buttonNext.Enabled)
            return;

        int index = Pages.IndexOf(page);
        var e = new PageEventArgs(!page.IsFinishPage && index + 1 < Pages.Count ? Pages[index + 1] : null);
        page.RaiseCloseFromNext(e);
        if (e.Cancel)
            return;

        if (page.IsFinishPage)
        {
            var finish = new CancelEventArgs();
            CloseFromFinish?.Invoke(this, finish);
            if (!finish.Cancel)
                CloseForm(DialogResult.OK);
            return;
        }

        if (e.Page != null)
            Activate(e.Page, true);
    }

    /// <summary>
    /// Leaves the current page backward to the page it was reached from.
    /// </summary>
    public void Back()
    {
        if (page == null || history.Count == 0)
            return;

        var e = new PageEventArgs(history.Peek());
        page.RaiseCloseFromBack(e);
        if (e.Cancel || e.Page == null)
            return;

        // Back returns to the page chosen, dropping the history up to it.
        while (history.Count > 0 && history.Peek() != e.Page)
            history.Pop();
        if (history.Count > 0)
            history.Pop();
        Activate(e.Page, false);
    }

    private void Cancel()
    {
        var e = new CancelEventArgs();
        CloseFromCancel?.Invoke(this, e);
        if (!e.Cancel)
            CloseForm(DialogResult.Cancel);
    }

    private void CloseForm(DialogResult result)
    {
        var form = FindForm();
        if (form == null)
            return;
        form.DialogResult = result;
        if (!form.Modal)
            form.Close();
    }

    private void Activate(WizardPage newPage, bool forward)
    {
        var before = new CancelEventArgs();
        BeforePageActivated?.Invoke(this, before);
        if (before.Cancel)
            return;

        var old = page;
        if (forward && old != null && old != newPage)
            history.Push(old);
        page = newPage;

        if (newPage.Parent != this)
            Controls.Add(newPage);
        newPage.Dock = DockStyle.Fill;
        newPage.Visible = true;
        newPage.BringToFront();
        foreach (Control control in Controls)
            if (control is WizardPage other && other != newPage)
                other.Visible = false;

        buttonBack.Enabled = history.Count > 0;
        buttonNext.Enabled = true;
        buttonNext.Text = newPage.IsFinishPage ? "Finish" : "Next >";
        lineBottom.Visible = ShowBottomHorizontalLine && newPage.ShowFooterSeparator;

        if (forward)
            newPage.RaiseShowFromNext();
        else
            newPage.RaiseShowFromBack();
        PageActivated?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        // Pages stay hidden until activated.
        if (e.Control is WizardPage added)
        {
            added.Dock = DockStyle.Fill;
            added.Visible = added == page;
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Without a page chosen the wizard starts on the first of Pages.
        if (page == null && Pages.Count > 0)
            Activate(Pages[0], true);
    }
}
