namespace RenriVel.UI.Forms.SidebarForms {
  using RenriVel.Resources.UI;
  using RenriVel.RestoreState;
  using RenriVel.UI.Controls.ControlSidebar;
  using RenriVel.Utils;
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using WinApi;

  /// <summary>
  /// Form used to show <see cref="ControlSidebarBox"/> to user when it will be "detached" from pane (e.g: user use detach feature of every box, that see in same named menu in sidebar, an this is the form that contain such detached box).
  /// </summary>
  public class FormSidebarDetachedBox : BorderlessBaseForm {
    /// <summary>
    /// Distance in pixels within which a window edge snaps to the working-area edge.
    /// </summary>
    private const int SNAP_OFFSET = 15;
    /// <summary>
    /// Sent before a window moves or resizes. LParam points to a WINDOWPOS that may be changed
    /// before the move happens.
    /// </summary>
    private const int WM_WINDOWPOSCHANGING = 0x0046;

    private ControlSidebarBox detachedBox;
    private IContainer components;
    private RealPosition realPosition;

    /// <summary>
    /// The detached box <seealso cref="ControlSidebarBox"/>
    /// </summary>
    public ControlSidebarBox DetachedBox
    {
      get { return detachedBox; }
    }

    public FormSidebarDetachedBox(ControlSidebarBox box)
    {
      this.InitializeComponent();
      
      if (!UIUtils.DesignMode) {
        Icon = BrandingUtils.ApplicationIcon;
        this.AllowIconInvert = false;
        CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

        SuspendLayout();
        detachedBox = box;
        // The size is taken before Dock Fill, so the window opens at the box's current size.
        this.Size = detachedBox.Size;
        detachedBox.Dock = DockStyle.Fill;
        this.Controls.Add(detachedBox);
        Text = box.Text;
        box.TextChanged += new EventHandler(this.box_TextChanged);
        ResumeLayout();

        // Called after the box is added and its text hooked.
        box.DefineDetachedForm(this);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Unhooked whatever the disposing flag, so the box keeps no handler into this form.
      if (detachedBox != null) {
        detachedBox.TextChanged -= new EventHandler(this.box_TextChanged); 
      }

      if (disposing) {
        CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    protected override void WndProc(ref Message m) {
      if (m.Msg == WM_WINDOWPOSCHANGING) {
        // The position is adjusted before base handling, so the window uses the snapped position.
        SnapToDesktopBorder(this, m.LParam, 0);
      }
      base.WndProc(ref m);
    }

    protected override void setTouchForControl(Control control)
    {
      //Nothing to do - this is parent form of control that is set-up touch form, not other way round.
    }

    protected override void setThemeForControl(Control control, RenriVel.Common.UI.Themes.IColorTheme theme)
    {
      //Nothing to do - this is parent form of control that is set-up theme form, not other way round.
    }

    /// <summary>
    /// Pulls each edge within SNAP_OFFSET onto the working area of the monitor. For example, with
    /// the area's right edge at 1920 and a width of 400, x=1510 puts the right edge at 1910, so x
    /// becomes 1520.
    /// </summary>
    public void SnapToDesktopBorder(System.Windows.Forms.Form clientForm, IntPtr LParam, int widthAdjustment) {
      if (clientForm == null) {
        throw new ArgumentNullException();
      }

      try {
        WINDOWPOS wPos = new WINDOWPOS();
        wPos = (WINDOWPOS)Marshal.PtrToStructure(LParam, wPos.GetType());

        // A proposed x or y of 0 leaves the message unchanged.
        if (wPos.y == 0 || wPos.x == 0) {
          return;
        }
        // getting working area of monitor, where is that WINDOW
        System.Drawing.Rectangle workingArea = Screen.FromPoint(new System.Drawing.Point(wPos.x, wPos.y)).WorkingArea;

        // snapping left edge
        if (wPos.x >= (workingArea.X - SNAP_OFFSET) &&
            wPos.x <= (workingArea.X + SNAP_OFFSET)) {
          wPos.x = workingArea.X;
        }

        // snapping top edge
        if (wPos.y >= (workingArea.Y - SNAP_OFFSET) &&
            wPos.y <= (workingArea.Y + SNAP_OFFSET)) {
          wPos.y = workingArea.Y;
        }


        // snapping right edge
        if ((wPos.x + clientForm.Width) <= (workingArea.Right + SNAP_OFFSET) &&
            (wPos.x + clientForm.Width) >= (workingArea.Right - SNAP_OFFSET)) {
          wPos.x = workingArea.Right - clientForm.Width;
        }

        // snapping bottom edge
        if ((wPos.y + clientForm.Height) <= (workingArea.Bottom + SNAP_OFFSET) &&
            (wPos.y + clientForm.Height) >= (workingArea.Bottom - SNAP_OFFSET)) {
          wPos.y = workingArea.Bottom - clientForm.Height;
        }

        // marshaling structure back into unmanaged space
        Marshal.StructureToPtr(wPos, LParam, true);
      } catch (ArgumentException) {
        // ignore
      }
    }

    private void CultureChanger_CultureChanged(object sender, EventArgs e)
    {
      // DefineDetachedForm is called again after a culture change.
      if (detachedBox != null) {
        detachedBox.DefineDetachedForm(this);
      }
    }

    private void box_TextChanged(object sender, EventArgs e) {
      this.Text = detachedBox.Text;
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSidebarDetachedBox));
      this.realPosition = new RealPosition(this.components);
      ((ISupportInitialize)this.realPosition).BeginInit();
      this.SuspendLayout();
      // 
      // realPosition
      // 
      this.realPosition.Parent = this;
      // 
      // FormSidebarDetachedBox
      // 
      resources.ApplyResources(this, "$this");
      this.MaximizeBox = false;
      this.Name = "FormSidebarDetachedBox";
      this.realPosition.SetRestoreLocation(this, true);
      this.ShowIcon = false;
      this.TextAlignment = HorizontalAlignment.Left;
      ((ISupportInitialize)this.realPosition).EndInit();
      this.ResumeLayout(false);
    }
  }
}
