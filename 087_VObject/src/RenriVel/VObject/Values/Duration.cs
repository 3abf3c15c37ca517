/*
 * Wraps a TimeSpan as an immutable Value. Two Durations are equal when their spans are equal, and
 * the hash comes from the span, so equal instances hash alike.
 */
namespace RenriVel.VObject.Values
{
    using System;

    public class Duration : Value
    {
        private readonly TimeSpan value;

        public Duration(TimeSpan value)
        {
            this.value = value;
        }

        public TimeSpan Value => this.value;

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var duration = obj as Duration;
            return duration != null && duration.value == this.value;
        }
    }
}
