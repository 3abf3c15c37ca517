/*
 * Keeps only the most recent messages, as strings, in a queue capped at maxLength, dropping the
 * oldest to make room; while Enabled is false, new messages are ignored.
 */
namespace RenriVel.Logging;

using System.Collections.Generic;

public class Tail
{
    public const int DefaultLength = 300; // default length of the queue

    public bool Enabled { get; set; } = true;

    public string Name { get; set; }

    public Queue<string> Queue { get; set; }

    private int maxLength;

    public Tail(string name = "", int maxLength = DefaultLength)
    {
        this.Name = name;
        this.Queue = [];
        this.maxLength = maxLength;
    }

    public void Enqueue(string message)
    {
        if (this.Enabled)
        {
            // A loop rather than one Dequeue, so a replaced, larger Queue is also trimmed; with
            // maxLength 0 the queue is emptied and then holds one message.
            while (this.Queue.Count >= this.maxLength)
            {
                this.Queue.Dequeue();
            }
            this.Queue.Enqueue(message);
        }
    }

    public override string ToString() => $"Tail [{this.Name}, {this.Queue.Count} message(s)]";
}
