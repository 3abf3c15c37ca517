/*
 * Exception that carries an AIError value and, optionally, the date when credits refresh.
 */
namespace RenriVel.Protocols.AI;

public class AIException : Exception
{
    public AIException(AIError error, DateTime? creditRefreshDate = null)
    {
        this.AIError = error;
        this.CreditRefreshDate = creditRefreshDate;
    }

    public AIError AIError { get; init; }
    public DateTime? CreditRefreshDate { get; init; }
}
