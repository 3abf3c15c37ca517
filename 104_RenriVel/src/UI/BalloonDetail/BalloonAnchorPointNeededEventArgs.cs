/*
 * Carries the data for BalloonManager's anchor-point event: the proposed anchor point and balloon
 * bounds, which a handler may replace, and the fixed alignment and target rectangle.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.BalloonDetail
{
    public class BalloonAnchorPointNeededEventArgs : EventArgs
    {
        /// <summary>
        /// Read back after the handler returns and used as the point the balloon arrow aims at.
        /// </summary>
        public Point AnchorPoint { get; set; }

        public BalloonAlignment Alignment { get; }
        /// <summary>
        /// Target rectangle in screen coordinates.
        /// </summary>
        public Rectangle Bounds { get; }

        public Rectangle BalloonBounds { get; set; }

        public BalloonAnchorPointNeededEventArgs(Point anchorPoint, BalloonAlignment alignment, Rectangle bounds, Rectangle balloonBounds)
        {
            AnchorPoint = anchorPoint;
            Alignment = alignment;
            Bounds = bounds;
            BalloonBounds = balloonBounds;
        }
    }
}
