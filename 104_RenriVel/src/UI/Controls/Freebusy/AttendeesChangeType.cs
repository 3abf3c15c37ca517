namespace RenriVel.UI.Controls.Freebusy
{
    /// <summary>
    /// Defines type of change in freebusy source grid
    /// </summary>
    public enum AttendeesChangeType { Update, Remove, None }
}
