/*
 * Raises events around a snackbar: before it appears, once shown, and after it disappears.
 */
using System;


namespace RenriVel.Mobile.UI.Behaviors;

public interface ISnackbarTracker
{
    event EventHandler SnackbarWillAppear;

    event EventHandler SnackbarAppeared;

    event EventHandler SnackbarDisappeared;
}
