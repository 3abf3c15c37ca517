/*
 * Reports whether a touch started, completed or was canceled.
 */
namespace RenriVel.Mobile.UI.Effects;

public enum TouchStatus
{
    Started,
    Completed,
    Canceled
}
