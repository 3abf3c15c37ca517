using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using System;

namespace RenriVel.UI.Controls.MainViewControls
{
  #region MainViewControlEventArgs

  /// <summary>
  /// Event args for events notifying control events.
  /// </summary>
  public class MainViewControlEventArgs : EventArgs
  {
    /// <summary>
    /// The event type.
    /// </summary>
    public String EventType { get; }

    /// <summary>
    /// Any value passed along with the event.
    /// </summary>
    public Object? Value { get; }

    /// <summary>
    /// Inits a new object with given event type and value.
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="value"></param>
    public MainViewControlEventArgs(String eventType, Object? value = null)
    {
      // The event type is expected to be one of the MainViewControlEvents names, but any string is
      // accepted.
      EventType = eventType;
      Value = value;
    }
  }

  #endregion

  #region MainViewControlEvents

  /// <summary>
  /// These are the string values used for MainViewControlEventArgs.EventType. Listeners compare
  /// against these exact texts, so renaming one breaks them.
  /// </summary>
  internal class MainViewControlEvents
  {
    public const String ViewChanged = "ViewChanged";
    public const String SelectedItemsChanged = "SelectedItemsChanged";
    public const String SelectedItemsRefreshed = "SelectedItemsRefreshed";
    public const String Created = "Created";
  }

  #endregion

  /// <summary>
  /// Every main view implements this contract, so the main form can drive any of them the same way.
  /// Views with nothing to show for a member return null, false or the default state.
  /// </summary>
  internal interface IMainViewControl
  {
    /// <summary>
    /// Notifies some event occurring on this control (e.g. the related view changed).
    /// </summary>
    event EventHandler<MainViewControlEventArgs>? EventOccurred;

    /// <summary>
    /// Refreshes the underlying data. E.g. when importing new items, changed data must be refreshed.
    /// </summary>
    void RefreshData();

    /// <summary>
    /// Refreshes the view (<see cref="controlMainView.Items"/>).
    /// </summary>
    void RefreshView();

    /// <summary>
    /// Refreshes the groups (<see cref="controlMainView.ItemGroups"/>).
    /// </summary>
    void RefreshGroups();

    /// <summary>
    /// Activates this view.
    /// </summary>
    void Activated();

    /// <summary>
    /// Deactivates this view.
    /// </summary>
    void Deactivated();

    /// <summary>
    /// Determines the current state of a given command.
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    CommandArgs QueryCommandState(FormMainCommand command);

    /// <summary>
    /// Performs a command unrelated to item lists (e.g. command NewMail).
    /// </summary>
    /// <param name="command"></param>
    /// <param name="value">Any value related to the command.</param>
    void PerformCommand(FormMainCommand command, Object? value = null);

    /// <summary>
    /// Suspends refreshes on the given view.
    /// </summary>
    void BeginUpdate();

    /// <summary>
    /// Ends the suspend operation on the given view.
    /// </summary>
    void EndUpdate();

    /// <summary>
    /// Sets the header height of the <see cref="controlMainView.Header"/>.
    /// </summary>
    /// <param name="value"></param>
    void SetHeaderHeight(Int32 value);

    /// <summary>
    /// The query that extends the query currently being processed as sub view query. This query has
    /// nothing to do with searching/filtering. It contains additional options to further specify
    /// the currently visible view if it was opened besides some other query (such as for an Attachment view).
    /// </summary>
    Storage.Query.QueryCondition? SubViewQuery { get; }

    /// <summary>
    /// Limits the view according to the view limitations determined by this parameter.
    /// </summary>
    /// <param name="viewModifiers"></param>
    void SetViewModifiers(ViewModifiers viewModifiers);

    /// <summary>
    /// The current view provider being applied to this view.
    /// </summary>
    IViewProvider? ViewProvider { get; }

    /// <summary>
    /// Determines whether this view should show the search box.
    /// </summary>
    Boolean ShowSearchBox { get; }

    /// <summary>
    /// Determines the minimum content width of the control for the Navigator Pane splitter logic to prevent
    /// cutoff of the controlMainView.
    /// </summary>
    Int32 MinimumContentWidth
    {
      // 0 places no width limit on the Navigator Pane splitter; only views whose content would
      // otherwise be cut off return more.
      get;
    }

  }
}
