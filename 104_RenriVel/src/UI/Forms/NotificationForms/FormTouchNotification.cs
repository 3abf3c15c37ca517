/*
 * A notification window that asks about touch input and offers Yes, No and Postpone buttons. Each
 * button removes the current notification and then raises the matching event. The window does not
 * hide itself, so it waits for one of the buttons. Each time a notification is displayed, the
 * title, message and a 32 by 32 application icon are filled in, and layout keeps the content area
 * above the row of buttons.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.NotificationForms;

public class FormTouchNotification : FormGenericNotification
{
    /// <summary>
    /// Set only at the end of the constructor, so OnLayout leaves contentRect alone while
    /// InitializeComponent is still building the controls.
    /// </summary>
    private readonly bool loaded;

    private IContainer components;

    private ControlButtonAutoSize button_Yes;

    private ControlButtonAutoSize button_No;

    private ControlButtonAutoSize button_Postpone;

    private TableLayoutPanelEx tableLayoutPanel1;

    protected override string NotificationDisplayName => RenriVel.Resources.UI.Notifications.TouchInput;

    public event EventHandler YesClicked;

    public event EventHandler NoClicked;

    public event EventHandler PostponeClicked;

    public FormTouchNotification()
    {
        InitializeComponent();

        // The buttons exist only after InitializeComponent, so their handlers must be wired after
        // it.
        button_Yes.Click += (sender, e) => Yes();
        button_No.Click += (sender, e) => No();
        button_Postpone.Click += (sender, e) => Postpone();

        autoHide = false;
        loaded = true;
    }

    protected override void OnDisplayedNotificationChanged(EventArgs e)
    {
        // With no current notification the text and icon are left as they are.
        if (CurrentNotification == null)
            return;
        Title = RenriVel.Resources.UI.Notifications.TouchInput;
        Content = RenriVel.Resources.UI.Notifications.TouchMessage;

        // The icon is drawn into a new bitmap that fills all 32 by 32 pixels; the Graphics is
        // disposed and the bitmap is kept as Image.
        Bitmap b = new Bitmap(32, 32);

        using (Graphics graphics = Graphics.FromImage(b))
        {
            graphics.DrawIcon(BrandingUtils.ApplicationIcon, new Rectangle(0, 0, 32, 32));
        }

        Image = b;

        base.OnDisplayedNotificationChanged(e);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        if (loaded)
            contentRect.Height = tableLayoutPanel1.Top - contentRect.Top;
    }

    protected void Yes()
    {
        // Unlike No and Postpone, Yes does nothing while no YesClicked handler is attached, and
        // the notification stays in place.
        if ((CurrentNotification != null) && (YesClicked != null))
        {
            // The notification is removed before handlers run, so they already see it gone.
            removeCurrentNotification();
            YesClicked(this, EventArgs.Empty);
        }
    }

    protected void No()
    {
        if (CurrentNotification != null)
        {
            removeCurrentNotification();
            if (NoClicked != null)
            {
                NoClicked(this, EventArgs.Empty);
            }
        }
    }

    protected void Postpone()
    {
        if (CurrentNotification != null)
        {
            removeCurrentNotification();
            if (PostponeClicked != null)
            {
                PostponeClicked(this, EventArgs.Empty);
            }
        }
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTouchNotification));
        button_Yes = new ControlButtonAutoSize();
        button_No = new ControlButtonAutoSize();
        button_Postpone = new ControlButtonAutoSize();
        tableLayoutPanel1 = new TableLayoutPanelEx();
        tableLayoutPanel1.SuspendLayout();
        ((ISupportInitialize)this).BeginInit();
        SuspendLayout();
        // 
        // button_Yes
        // 
        resources.ApplyResources(button_Yes, "button_Yes");
        button_Yes.BackColor = Color.Transparent;
        button_Yes.BackgroundImageCornerPixels = 5;
        button_Yes.BitmapSource = Properties.Resources.btnBlue;
        button_Yes.DisabledBitmapSource = null;
        button_Yes.ForeColor = Color.White;
        button_Yes.Image = null;
        button_Yes.Name = "button_Yes";
        button_Yes.Type = UI.Controls.controlButton.ButtonType.PushAndHighlight;
        // 
        // button_No
        // 
        resources.ApplyResources(button_No, "button_No");
        button_No.BackColor = Color.Transparent;
        button_No.BackgroundImageCornerPixels = 5;
        button_No.BitmapSource = Properties.Resources.btnBlue;
        button_No.DisabledBitmapSource = null;
        button_No.ForeColor = Color.White;
        button_No.Image = null;
        button_No.Name = "button_No";
        button_No.Type = UI.Controls.controlButton.ButtonType.PushAndHighlight;
        // 
        // button_Postpone
        // 
        resources.ApplyResources(button_Postpone, "button_Postpone");
        button_Postpone.BackColor = Color.Transparent;
        button_Postpone.BackgroundImageCornerPixels = 5;
        button_Postpone.BitmapSource = Properties.Resources.btnBlue;
        button_Postpone.DisabledBitmapSource = null;
        button_Postpone.ForeColor = Color.White;
        button_Postpone.Image = null;
        button_Postpone.Name = "button_Postpone";
        button_Postpone.Type = UI.Controls.controlButton.ButtonType.PushAndHighlight;
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.BackColor = Color.Transparent;
        tableLayoutPanel1.Controls.Add(button_Yes, 1, 0);
        tableLayoutPanel1.Controls.Add(button_No, 2, 0);
        tableLayoutPanel1.Controls.Add(button_Postpone, 3, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // FormTouchNotification
        // 
        resources.ApplyResources(this, "$this");
        Controls.Add(tableLayoutPanel1);
        Name = "FormTouchNotification";
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
