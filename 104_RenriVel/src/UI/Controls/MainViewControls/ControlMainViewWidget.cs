using RenriVel.Common.UI.Controls;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.MainViewControls
{
  /// <summary>
  /// A user control that depicts the widget composition as its main content.
  /// </summary>
  public partial class ControlMainViewWidget : AutomationViewUserControl, IMainViewControl
  {
    // No width limit on the Navigator Pane splitter: this view's content is not cut off.
    int IMainViewControl.MinimumContentWidth => 0;

    #region IMainViewControl Members

    /// <inheritdoc />
    public event EventHandler<MainViewControlEventArgs>? EventOccurred;

    /// <summary>
    /// The control containing the widgets.
    /// </summary>
    public ControlWidgetManager.ControlWidgetManager WidgetsControl
    {
      get
      {
        return controlWidgetManager;
      }
    }
    /// <inheritdoc/>
    public IViewProvider? ViewProvider
    {
      get
      {
        return null;//There is nothing to provide here.
      }
    }
    /// <inheritdoc/>
    public bool ShowSearchBox
    {
      get
      {
        return false;//Oh no you don't.
      }
    }
    #endregion

    /// <inheritdoc />
    public ControlMainViewWidget()
    {
      InitializeComponent();
    }

    #region protected (overrides)

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        // This handler is attached in InitializeComponent. Detach it here so the widget manager
        // does not keep a reference back to this control.
        controlWidgetManager.WidgetSettingsRequested -= controlWidgetManager_WidgetSettingsRequested;
        if(components != null)
          components.Dispose();
      }
      // Call the base class last, after this control has released its own resources.
      base.Dispose(disposing);
    }

    #endregion

    #region IMainViewControl Methods

    /// <inheritdoc />
    public void Activated()
    {
      //There is nothing to activate.
    }
    /// <inheritdoc />
    public void Deactivated()
    {
      //There is nothing to deactivate.
    }
    /// <inheritdoc />
    public void BeginUpdate()
    {
      //There is nothing to suspend.
    }
    /// <inheritdoc />
    public void EndUpdate()
    {
      //We cannot resume the suspended operation because it was never started.
    }
    /// <inheritdoc />
    public void RefreshView()
    { }
    /// <inheritdoc />
    public void RefreshGroups()
    { }
    /// <inheritdoc />
    public void SetHeaderHeight(Int32 value)
    { }
    /// <inheritdoc />
    public CommandArgs QueryCommandState(FormMainCommand command)
    {
      // Saving attachments is switched off because the dashboard has no selected item to save
      // from.
      if (command == FormMainCommand.SaveAttachments)
      {
        return new CommandArgs() { Enabled = false };
      }

      // Every other command gets the shared default state: enabled and not checked. The same
      // instance goes to every caller.
      return CommandArgs.Default;
    }
    /// <inheritdoc />
    public void PerformCommand(FormMainCommand command, object? value = null)
    {
      //We cannot perform a command as there are no items to select in widget world.
    }

    #endregion

    #region Public methods

    /// <inheritdoc />
    public void RefreshData()
    {
      // For this view, refreshing the data means telling every widget to reload its content.
      controlWidgetManager.RefreshAllWidgets();
    }

    #endregion

    #region Private and internal methods

    /// <summary>
    /// This forwards the caller's sender as given instead of replacing it with this control.
    /// </summary>
    private void OnEventOccurred(object sender, MainViewControlEventArgs e)
    {
      EventOccurred?.Invoke(sender, e);
    }

    #region Event handler 

    private void controlWidgetManager_WidgetSettingsRequested(object? sender, EventArgs e)
    {
      // "Widgets" is the key of the settings page that is opened. Renaming that page breaks this
      // link.
      UISettingsManager.ShowSettings("Widgets");
    }

    #endregion

    #endregion

    #region IMainViewControl Members

    /// <inheritdoc />
    public QueryCondition? SubViewQuery
    {
      get
      {
        // A null value means no extra sub view condition is added to the running query.
        return null;//We are the only mail view.
      }
    }

    /// <summary>
    /// The dashboard shows no items, so there is nothing to limit and these modifiers are ignored.
    /// </summary>
    public void SetViewModifiers(ViewModifiers viewModifiers)
    {
      //We are the only mail view.
    }

    #endregion
  }
}
