/*
 * Copies each appended message, formatted by LogMessage.ToString, into a shared Tail until
 * Terminate is called.
 */
namespace RenriVel.Logging;

public class TailAppender : IAppender
{
    private Tail tail;
    private bool terminated;

    public TailAppender(Tail tail)
    {
        this.tail = tail;
    }

    public void Append(in LogMessage message)
    {
        if (!this.terminated)
        {
            this.tail.Enqueue(message.ToString());
        }
    }

    public void Terminate()
    {
        this.terminated = true;
    }
}
