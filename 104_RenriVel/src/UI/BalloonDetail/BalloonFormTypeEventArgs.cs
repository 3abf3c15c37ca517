/*
 * Lets a handler cancel a balloon or swap in another detail-control type for a given type and
 * value. NewTypeSet tells the raiser whether a replacement was chosen.
 */
using System;
using RenriVel.UI.Controls.DetailControls;

namespace RenriVel.UI.BalloonDetail
{
    public class BalloonFormTypeEventArgs : EventArgs
    {
        bool cancel;
        bool newTypeSet;
        Type? newType;
        readonly Type type;
        readonly object? value;

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public Type Type
        {
            get { return type; }
        }

        public object? Value
        {
            get { return value; }
        }

        public Type? NewType
        {
            get { return newType; }
            // Type.IsSubclassOf is false for the type itself, so ControlBalloonDetail must be
            // strictly derived from. A rejected type throws ArgumentException and leaves NewType
            // and NewTypeSet unchanged.
            set
            {
                if (!value.IsSubclassOf(typeof(ControlBalloonDetail)))
                {
                    throw new ArgumentException("Invalid type of balloon form");
                }
                newType = value;
                newTypeSet = true;
            }
        }

        /// <summary>
        /// Becomes true on the first successful NewType assignment and never resets.
        /// </summary>
        public bool NewTypeSet
        {
            get { return newTypeSet; }
        }

        public BalloonFormTypeEventArgs(Type type, object? value)
        {
            this.type = type;
            this.value = value;
        }
    }
}
