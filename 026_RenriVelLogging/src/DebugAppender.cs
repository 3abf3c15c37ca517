/*
 * Discards every appended message; Terminate only records that it was terminated.
 */
namespace RenriVel.Logging;

public class DebugAppender : Logging.IAppender
{
    private bool terminated;

    public void Append(in LogMessage message)
    {
        if (this.terminated) { }
    }

    public void Terminate()
    {
        this.terminated = true;
    }
}
