/*
 * Event data telling listeners whether a balloon form's details are being shown or hidden, set
 * once in the constructor and exposed read-only through Change.
 */
using System;

namespace RenriVel.UI.BalloonDetail
{
    public class BalloonFormVisibleChangeEventArgs : EventArgs
    {
        public enum DetailsVisibleChange
        {
            DetailsShow,
            DetailsHide
        };

        private DetailsVisibleChange change;

        public DetailsVisibleChange Change
        {
            get { return change; }
        }

        public BalloonFormVisibleChangeEventArgs(DetailsVisibleChange change)
        {
            this.change = change;
        }
    }
}
