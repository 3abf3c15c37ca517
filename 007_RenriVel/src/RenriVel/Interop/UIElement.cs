namespace RenriVel.Interop
{
    /// <summary>
    /// The view a new main window starts on (the /newmainform_* switches); it travels over the
    /// pipe by its name.
    /// </summary>
    public enum UIElement
    {
        Mail,
        Calendar,
        Contact,
        Task,
        Attachment,
        Note,
        Chat,
    }
}
