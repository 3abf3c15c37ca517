/*
 * Shows a dialog that fetches holiday calendar entries for the current Windows region on a
 * background task and lets the user pick one or more of them. On load, the waiting indicator is
 * laid over the grid, the two name columns are built, and a remote lookup runs off the UI thread.
 * Its result or exception is posted back to the main thread, where the list is sorted and bound,
 * and an entry matching the current region is preselected. Callers read SelectedHolidays after the
 * dialog closes with OK, which the OK button or a double-click on the grid sets.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Remote;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

public class FormSelectHolidayEvent : BorderlessBaseForm
{
    private IContainer components;

    private ControlButton button_OK;

    private ControlDataGrid datagrid_Holidays;

    private ControlWaiting controlWaiting;

    private OkSaveCancelTableLayoutPanel tableLayoutPanel1;

    private ControlButton button_Cancel;

    private Panel panel1;

    /// <summary>
    /// Filters the grid's current selection to HolidayData items and copies them into a new list;
    /// null when the grid reports no selection collection.
    /// </summary>
    public IList<HolidayData>? SelectedHolidays => datagrid_Holidays.SelectedItems?.OfType<HolidayData>().ToList();

    public FormSelectHolidayEvent()
    {
        InitializeComponent();
    }

    private void FormSelectHolidayEvent_Load(object sender, EventArgs e)
    {
        // Places the waiting indicator exactly over the grid so it covers the empty grid until
        // LoadHolidaysData hides it.
        controlWaiting.Left = datagrid_Holidays.Left;
        controlWaiting.Top = datagrid_Holidays.Top;
        controlWaiting.Width = datagrid_Holidays.Width;
        controlWaiting.Height = datagrid_Holidays.Height;
        // Columns are created before any data is bound in LoadHolidaysData.
        CreateDataGridColumns();
        try
        {
            controlWaiting.Visible = true;
            // Resolved on the UI thread and captured by the task below.
            IRemoteCalls remote = Program.ServiceProvider.GetService<RenriVel.Remote.IRemoteCalls>();
            // The remote call runs on a thread-pool thread so the form stays responsive; both
            // outcomes are posted back through BeginInvokeOnMainThread instead of touching
            // controls from this thread.
            Task.Run(delegate
            {
                try
                {
                    // The lookup is keyed by the numeric geographic id of the current region.
                    IEnumerable<HolidayData> result = remote.GetHolidaysCalendarUrls(RegionInfo.CurrentRegion.GeoId);
                    UIUtils.BeginInvokeOnMainThread(delegate
                    {
                        LoadHolidaysData(result);
                    });
                }
                catch (Exception ex)
                {
                    UIUtils.BeginInvokeOnMainThread(delegate
                    {
                        HandleGetHolidaysCalendarUrlsException(ex);
                    });
                }
            });
        }
        catch (Exception)
        {
            // Reached only for exceptions thrown while starting the work here; failures inside the
            // task are handled through HandleGetHolidaysCalendarUrlsException.
            MessageBox.Show(this, Resources.UI.Notifications.HolidaysErrorOccurredDuringDataFetching, Resources.UI.Notifications.HolidaysErrorOccurredDuringDataFetchingTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    private void CreateDataGridColumns()
    {
        // Batches the clear and both column additions into one update.
        datagrid_Holidays.BeginUpdate();
        datagrid_Holidays.Columns.Clear();
        // Each column starts at the grid's full width; AutomaticallyResizeColumnsToFit is enabled
        // on the grid in InitializeComponent.
        DataGridColumn dataGridColumn = new(Resources.UI.Notifications.HolidaysEnglishName, datagrid_Holidays.Width);
        dataGridColumn.SetBinding<HolidayData>(item => item.EnglishName);
        datagrid_Holidays.Columns.Add(dataGridColumn);
        DataGridColumn dataGridColumn2 = new(Resources.UI.Notifications.HolidaysLocalizedName, datagrid_Holidays.Width);
        dataGridColumn2.SetBinding<HolidayData>(item => item.LocalizedName);
        datagrid_Holidays.Columns.Add(dataGridColumn2);
        datagrid_Holidays.EndUpdate();
    }

    private void HandleGetHolidaysCalendarUrlsException(Exception e)
    {
        MessageBox.Show(this, Resources.UI.Notifications.HolidaysErrorOccurredDuringDataFetching, Resources.UI.Notifications.HolidaysErrorOccurredDuringDataFetchingTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    private void LoadHolidaysData(IEnumerable<HolidayData> holidays)
    {
        List<HolidayData> list = new(holidays);
        // The ordinal comparison orders by character code, so "Zeta" sorts before "alpha".
        list.Sort((HolidayData a, HolidayData b) => string.Compare(a.EnglishName, b.EnglishName, StringComparison.Ordinal));
        BindableList<HolidayData> bindableList = new(list);
        datagrid_Holidays.SetDataSource(bindableList);
        // With no entries a message is shown and nothing is selected, and OK is disabled below.
        if (list.Count == 0)
        {
            MessageBox.Show(this, Resources.UI.Notifications.HolidaysNoHolidayFoundForRegion, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
            foreach (HolidayData item in bindableList)
            {
                // Only the first match in sorted order is preselected; later entries with the same
                // GeoId are not.
                if (item.LocationGeoId == RegionInfo.CurrentRegion.GeoId)
                {
                    datagrid_Holidays.SelectedItems = new List<object>(1) { item };
                    break;
                }
            }
        }
        controlWaiting.Visible = false;
        // OK is enabled only when at least one entry was loaded.
        button_OK.Enabled = bindableList.Count > 0;
    }

    private void button_OK_Click(object sender, EventArgs e)
    {
        // Setting DialogResult on a modal form closes it, after which the caller reads
        // SelectedHolidays.
        base.DialogResult = DialogResult.OK;
    }

    private void button_Cancel_Click(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// A double-click accepts the current selection the same way as OK.
    /// </summary>
    private void datagrid_Holidays_DoubleClick(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Wires the Click, DoubleClick and Load handlers and sets OK and Cancel as the form's accept
    /// and cancel buttons, so Enter and Escape trigger them.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectHolidayEvent));
        button_OK = new RenriVel.Common.UI.Controls.ControlButton();
        datagrid_Holidays = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
        controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
        tableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
        button_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
        panel1 = new System.Windows.Forms.Panel();
        tableLayoutPanel1.SuspendLayout();
        panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        SuspendLayout();
        resources.ApplyResources(button_OK, "button_OK");
        button_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        button_OK.Name = "button_OK";
        button_OK.Click += new System.EventHandler(button_OK_Click);
        datagrid_Holidays.AutomaticallyResizeColumnsToFit = true;
        datagrid_Holidays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        datagrid_Holidays.MultiSelect = true;
        resources.ApplyResources(datagrid_Holidays, "datagrid_Holidays");
        datagrid_Holidays.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
        datagrid_Holidays.Name = "datagrid_Holidays";
        datagrid_Holidays.DoubleClick += new System.EventHandler(datagrid_Holidays_DoubleClick);
        resources.ApplyResources(controlWaiting, "controlWaiting");
        controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Left;
        controlWaiting.Name = "controlWaiting";
        controlWaiting.TabStop = false;
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(button_OK, 0, 0);
        tableLayoutPanel1.Controls.Add(button_Cancel, 1, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        resources.ApplyResources(button_Cancel, "button_Cancel");
        button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        button_Cancel.Name = "button_Cancel";
        button_Cancel.Click += new System.EventHandler(button_Cancel_Click);
        panel1.Controls.Add(datagrid_Holidays);
        resources.ApplyResources(panel1, "panel1");
        panel1.Name = "panel1";
        AcceptButton = button_OK;
        resources.ApplyResources(this, "$this");
        CancelButton = button_Cancel;
        Controls.Add(panel1);
        Controls.Add(controlWaiting);
        Controls.Add(tableLayoutPanel1);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FormSelectHolidayEvent";
        ShowIcon = false;
        ShowInTaskbar = false;
        Load += new System.EventHandler(FormSelectHolidayEvent_Load);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
