/*
 * Shows certificates from the security manager in a data grid, lets the user pick one, and returns
 * the focused entry through SelectedCertificate. The public constructor builds a list according to
 * the filter and passes it to setList. setList binds the list to the grid and starts a background
 * worker, which validates each entry and repaints the grid so the trust icons appear. Closing with
 * OK re-validates the chosen certificate and asks for confirmation if it fails, and closing the
 * form cancels any validation still running. Import adds a certificate from a file by binding a
 * new copy of the list.
 */
namespace RenriVel.UI.Forms {
  using CommonOperations = RenriVel.Abstractions.UI.Security.CommonOperations;
  using RenriVel.Collections;
  using RenriVel.Common.UI;
  using RenriVel.Common.UI.Controls;
  using RenriVel.Common.UI.Controls.ControlDataGrid;
  using RenriVel.Common.UI.Controls.ControlToolStrip;
  using RenriVel.Resources.UI;
  using RenriVel.Security;
  using RenriVel.Storage;
  using RenriVel.Storage.Mail;
  using RenriVel.UI.Security;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using WinApi;
  

  /// <summary>
  /// This form used to select certificate
  /// </summary>
  public class FormSelectCertificate : BorderlessBaseForm {
    /// <summary>
    /// Enumerate used to define types of certificates that the form offers
    /// </summary>
    public enum SelectionFilter {
      /// <summary>
      /// All certificates
      /// </summary>
      All,
      /// <summary>
      /// Only personal certificates
      /// </summary>
      Personal,
      /// <summary>
      /// Only other certificates
      /// </summary>
      Other
    }

    /// <summary>
    /// Wraps a Certificate for grid binding. Equals and GetHashCode delegate to the wrapped
    /// certificate, so two wrappers of equal certificates count as the same entry in Contains.
    /// </summary>
    protected class UICertificate {
      public enum TrustedState { unknown, yes, no };

      private Certificate certificate;
      private string subjectEmailCache;
      /// <summary>
      /// Starts as unknown and is decided once by Validate. A revoked certificate starts as no, so
      /// Validate never checks it again.
      /// </summary>
      private TrustedState trusted = TrustedState.unknown;
      private Control parentControl;

      public UICertificate(Control parentControl, Certificate certificate) {
        this.parentControl = parentControl;
        this.certificate = certificate;
        if (certificate.IsRevoked) this.trusted = TrustedState.no;
      }

      /// <summary>
      /// Icon for the status column, taken from a 16x16 size scaled for the parent control's DPI.
      /// It is null while trust is unknown, so the cell stays empty until the worker reaches this
      /// row.
      /// </summary>
      public Image StatusImage {
        get {
          switch (this.Trusted) {
            case TrustedState.yes:
              return MultiResImageResources.Tick.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)));

            case TrustedState.no:
              return MultiResImageResources.CrossRed.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)));

            default:
              return null;
          }
        }
      }

      /// <summary>
      /// Joins the certificate's emails with ", " on first access and caches the result. Two
      /// addresses give "a, b". No addresses give an empty string, which is still cached because it
      /// is not null.
      /// </summary>
      public string SubjectEmails
      {
        get {
          if (subjectEmailCache == null) {
            subjectEmailCache = String.Join(", ", certificate.Emails.ToArray());
          }
          return subjectEmailCache;
        }
      }

      public Certificate Certificate
      {
        get { return certificate; }
      }

      /// <summary>
      /// Group key used through GroupBinding. Referenced certificates fall under the Windows store
      /// group and all others under the application store group.
      /// </summary>
      public string Store
      {
        get {
          if (this.Certificate.IsReferenced) return Resources.UI.Forms.CertificateStoreWindows;
          else return Resources.UI.Forms.CertificateStoreApplication;
        }
      }

      public override int GetHashCode()
      {
        return this.Certificate.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        UICertificate ucobj = obj as UICertificate;
        return ((ucobj != null) && (this.Certificate.Equals(ucobj.Certificate)));
      }

      public TrustedState Trusted
      {
        get { return this.trusted; }
        protected set { this.trusted = value; }
      }

      /// <summary>
      /// Runs on the worker thread. It acts only while trust is unknown, so calling it again does
      /// not repeat the check. Any result other than NoError marks the certificate untrusted.
      /// </summary>
      public void Validate() {
        if (this.Trusted == TrustedState.unknown) {
          if (this.Certificate.Validate(DateTime.UtcNow, Program.SecurityManager, null).Error ==
            ValidationErrorType.NoError) {
            this.Trusted = TrustedState.yes;
          } else {
            this.Trusted = TrustedState.no;
          }
        }
      }
    }

    /// <summary>
    /// Holds the list currently bound to the grid. Import replaces it through setList with a new
    /// list instead of inserting into it.
    /// </summary>
    private BindableList<UICertificate> uiCertificates;
    private BackgroundWorker worker;
    private SelectionFilter filter;
    private IContainer components;
    private ControlToolStripButton buttonOk;
    private ControlToolStripButton buttonCancel;
    private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridCertificates;
    private ControlToolStripButton buttonImport;
    private TableLayoutPanelEx tableLayoutPanel1;

    /// <summary>
    /// Personal combines the application and system personal certificates and groups the rows by
    /// store. Other and All show ungrouped lists.
    /// </summary>
    public FormSelectCertificate(SelectionFilter filter, bool includeWindows) : this() {
      this.filter = filter;

      BindableList<UICertificate> list = new BindableList<UICertificate>();

      if (filter == SelectionFilter.Personal) {
        foreach (Certificate certificate in Program.SecurityManager.PersonalCertificates) {
          list.Add(new UICertificate(this, certificate));
        }
        foreach (Certificate certificateSystem in Program.SecurityManager.SystemPersonalCertificates) {
          list.Add(new UICertificate(this, certificateSystem));
        }
        controlDataGridCertificates.UseGroups = true;
      } else if (filter == SelectionFilter.Other) {
        foreach (Certificate certificate in Program.SecurityManager.OtherCertificates) {
          list.Add(new UICertificate(this, certificate));
        }
        controlDataGridCertificates.UseGroups = false;
      } else {
        foreach (Certificate certificate in Program.SecurityManager.LocalCertificates) {
          list.Add(new UICertificate(this, certificate));
        }
        controlDataGridCertificates.UseGroups = false;
      }

      this.setList(list);
    }

    /// <summary>
    /// Builds the controls, grid columns and worker but binds no list. setList must run before the
    /// worker starts, because DoWork reads uiCertificates.
    /// </summary>
    protected FormSelectCertificate() {
      InitializeComponent();
      initDatagrid();

      worker = new BackgroundWorker();
      worker.WorkerSupportsCancellation = true;

      worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
    }

    /// <summary>
    /// The field is set before the worker starts because DoWork enumerates it. A new run starts
    /// only if no run is in progress.
    /// </summary>
    protected void setList(BindableList<UICertificate> certificates) {
      uiCertificates = certificates;

      controlDataGridCertificates.SetDataSource(uiCertificates);

      if (!worker.IsBusy) worker.RunWorkerAsync();
    }

    /// <summary>
    /// Adds a fixed 25 px status icon column, then seven text columns bound by property path
    /// through the wrapper. Rows are grouped by the Store property, but only when UseGroups is set.
    /// </summary>
    protected void initDatagrid() {
      DataGridColumn column = new DataGridColumn("", 25);
      column.SetBindingImage("StatusImage");
      column.UseFixedWidth = true;
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.Subject, 100);
      column.Binding = "Certificate.Subject";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.Issuer, 100);
      column.Binding = "Certificate.Issuer";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.Serial, 100);
      column.Binding = "Certificate.SerialNumber";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.SubjectEmails, 100);
      column.Binding = "SubjectEmails";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.NotBefore, 100);
      column.Binding = "Certificate.NotBefore";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.NotAfter, 100);
      column.Binding = "Certificate.NotAfter";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      column = new DataGridColumn(Resources.UI.Forms.Thumbprint, 100);
      column.Binding = "Certificate.Thumbprint";
      column.ShowSortArrow = false;
      controlDataGridCertificates.Columns.Add(column);
      controlDataGridCertificates.GroupBinding = "Store";
      controlDataGridCertificates.HandleGroupsAutomatically = true;
    }

    /// <summary>
    /// Uses the focused grid row, not the selection, and returns null when no row is focused.
    /// </summary>
    private Certificate selectedCertificate
    {
      get {
        UICertificate uiCertificate = controlDataGridCertificates.FocusedItem as UICertificate;
        if (uiCertificate == null) return null;
        else return uiCertificate.Certificate;
      }
    }

    public Certificate SelectedCertificate
    {
      get { return this.selectedCertificate; }
    }

    /// <summary>
    /// Copies the list before looping, so changes to it cannot break the enumeration. Cancellation
    /// is checked before each certificate.
    /// </summary>
    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      DateTime lastDate = DateTime.Now;
      foreach (UICertificate cert in new List<UICertificate>(uiCertificates)) {
        if (worker.CancellationPending) {
          e.Cancel = true;
          return;
        }

        cert.Validate();

        // Repaints once the elapsed time reaches a whole second. For example, 1.2 s gives Seconds
        // 1, which triggers a repaint and resets lastDate. The repaint is posted to the UI thread
        // because this code runs on the worker thread.
        if (DateTime.Now.Subtract(lastDate).Seconds > 0) {
          Marshalling.SafeBeginInvoke(this, new MethodInvoker(
            delegate()
            {
              this.controlDataGridCertificates.Invalidate();
            }));
          lastDate = DateTime.Now;
        }
      } 
    }

    private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Draws the icons validated since the last throttled repaint. A cancelled run skips the
      // repaint because it was cancelled when the form closed.
      if (!e.Cancelled) {
        controlDataGridCertificates.Invalidate();
      }
    }

    private void controlDataGridCertificates_DoubleClick(object sender, EventArgs e)
    {
      // Setting DialogResult closes the modal dialog, and the close still passes through
      // FormClosing's trust check.
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void controlDataGridCertificates_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
      }
    }

    private void FormSelectCertificate_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The trust check runs only for an OK close with CloseReason None. With no focused
      // certificate the dialog closes without a prompt. Answering No to the warning cancels the
      // close and keeps the dialog open.
      if ((DialogResult == System.Windows.Forms.DialogResult.OK) &&
          (this.CloseReason == CloseReason.None)) {
        Certificate cert = this.selectedCertificate;

        if ((cert != null) &&
            (cert.Validate(DateTime.UtcNow,Program.SecurityManager, null).Error != ValidationErrorType.NoError) &&
            (RenriVel.Common.UI.MessageBox.Show(Resources.UI.Forms.TheSelectedCertificateIsNotTrusted,
                Resources.UI.Forms.UntrustedCertificate, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                        == System.Windows.Forms.DialogResult.No)) {
          e.Cancel = true;
        }
      }
    }

    private void FormSelectCertificate_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (worker.IsBusy) {
        // Stops the worker at its next cancellation check.
        worker.CancelAsync(); 
      }
    }

    /// <summary>
    /// The file dialog filter follows the form's filter. Afterwards, Personal drops a certificate
    /// without a private key and Other drops one with a key, silently.
    /// </summary>
    private void buttonImport_Click(object sender, EventArgs e)
    {
      Certificate cert = null;
      if (filter == SelectionFilter.Personal) {
        cert = CommonOperations.ImportCertificateFromFile(CommonOperations.CertificateFilter.personal);
      } else if (filter == SelectionFilter.Other) {
        cert = CommonOperations.ImportCertificateFromFile(CommonOperations.CertificateFilter.others);
      } else {
        cert = CommonOperations.ImportCertificateFromFile(CommonOperations.CertificateFilter.all);
      }
      if (cert != null) {
        if (filter == SelectionFilter.Personal) {
          if (!cert.HasPrivateKey) cert = null;
        } else if (filter == SelectionFilter.Other) {
          if (cert.HasPrivateKey) cert = null;
        }
        if (cert != null) {
          var uiCert = new UICertificate(this, cert);
          // A certificate that is already listed is ignored. A new one is inserted before the
          // first referenced (Windows store) entry: for [app, app, win] the index is 2, and with
          // no referenced entries it is appended. The new list is then bound and the entry
          // selected and focused.
          if (!this.uiCertificates.Contains(uiCert)) {
            int index = 0;
            foreach (UICertificate test in this.uiCertificates) {
              if (test.Certificate.IsReferenced) break;
              index++;
            }
            var certs = new BindableList<UICertificate>();
            certs.AddRange(this.uiCertificates);
            certs.Insert(index, uiCert);

            this.setList(certs);

            controlDataGridCertificates.SelectedItems = new UICertificate[] { uiCert };
            controlDataGridCertificates.FocusedItem = uiCert;
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSelectCertificate));
      this.buttonCancel = new ControlToolStripButton();
      this.buttonOk = new ControlToolStripButton();
      this.controlDataGridCertificates = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
      this.buttonImport = new ControlToolStripButton();
      this.tableLayoutPanel1 = new TableLayoutPanelEx();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Style = ButtonDisplayStyle.Text;
      this.buttonCancel.ToolStripStyle = false;
      // 
      // buttonOk
      // 
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.IsHighlighted = true;
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Style = ButtonDisplayStyle.Text;
      this.buttonOk.ToolStripStyle = false;
      // 
      // controlDataGridCertificates
      // 
      this.controlDataGridCertificates.BorderStyle = BorderStyle.FixedSingle;
      this.tableLayoutPanel1.SetColumnSpan(this.controlDataGridCertificates, 3);
      resources.ApplyResources(this.controlDataGridCertificates, "controlDataGridCertificates");
      this.controlDataGridCertificates.Name = "controlDataGridCertificates";
      this.controlDataGridCertificates.UseSorting = true;
      this.controlDataGridCertificates.DoubleClick += new EventHandler(this.controlDataGridCertificates_DoubleClick);
      this.controlDataGridCertificates.KeyDown += new KeyEventHandler(this.controlDataGridCertificates_KeyDown);
      // 
      // buttonImport
      // 
      resources.ApplyResources(this.buttonImport, "buttonImport");
      this.buttonImport.Name = "buttonImport";
      this.buttonImport.Style = ButtonDisplayStyle.Text;
      this.buttonImport.ToolStripStyle = false;
      this.buttonImport.Click += new EventHandler(this.buttonImport_Click);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.buttonOk, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.controlDataGridCertificates, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.buttonImport, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 2, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // FormSelectCertificate
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tableLayoutPanel1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormSelectCertificate";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new FormClosingEventHandler(this.FormSelectCertificate_FormClosing);
      this.FormClosed += new FormClosedEventHandler(this.FormSelectCertificate_FormClosed);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
