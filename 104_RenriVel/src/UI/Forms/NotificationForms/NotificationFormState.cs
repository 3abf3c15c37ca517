namespace RenriVel.UI.Forms.NotificationForms;

/// <summary>Where a notification window is in its fade in, show and fade out cycle.</summary>
public enum NotificationFormState
{
    Hidden,
    Appearing,
    Visible,
    Disappearing
}
