/*
 * Helpers for pointer and scroll input. GetCoordsFromPointerMessage unpacks two signed 16-bit
 * coordinates from a packed value. ScrollDirectionLock reads the current AppKit scroll event and
 * decides whether a pan along a given axis may proceed, locking onto one axis per gesture.
 */
using System;
using System.Drawing;
using AppKit;

namespace RenriVel.Common.UI;

public static class Gestures
{
    public static Point GetCoordsFromPointerMessage(IntPtr pointerInfo)
    {
        int coords = IntPtr.Size == 8 ? (int)(uint)pointerInfo.ToInt64() : pointerInfo.ToInt32();
        // The low 16 bits are x and the next 16 are y, each sign-extended: 0x00C8FF9C gives x =
        // -100 and y = 200.
        int xCoord = (short)coords;
        int yCoord = (short)(coords >>> 16);
        return new Point(xCoord, yCoord);
    }

    public class ScrollDirectionLock
    {
        private const double DirectionRecognitionDistance = 6;

        private double lastEventTimestamp = -1;
        private PanDirection? lockedDirection;
        private double accumulatedDeltaX = 0;
        private double accumulatedDeltaY = 0;

        public bool Allows(PanDirection direction)
        {
            NSEvent currentEvent = NSApplication.SharedApplication.CurrentEvent;
            if (currentEvent is null || currentEvent.Type != NSEventType.ScrollWheel)
                return true;

            // Repeated Allows calls for the same event update the lock only once.
            if (currentEvent.Timestamp != lastEventTimestamp)
            {
                lastEventTimestamp = currentEvent.Timestamp;
                UpdateLockedDirection(currentEvent);
            }

            bool hasDeltaChange = currentEvent.ScrollingDeltaX != 0 || currentEvent.ScrollingDeltaY != 0;
            // Events without movement always pass. With movement, only the locked axis passes, so
            // nothing moves until a lock exists.
            bool directionBlocked = hasDeltaChange && lockedDirection != direction;
            return !directionBlocked;
        }

        private void UpdateLockedDirection(NSEvent e)
        {
            // An event with neither phase set is a plain wheel event; it resets the lock and is
            // locked at once.
            bool starting = e.Phase == NSEventPhase.None && e.MomentumPhase == NSEventPhase.None;
            bool beginning = e.Phase is NSEventPhase.Began or NSEventPhase.MayBegin;

            if (starting || beginning)
            {
                lockedDirection = null;
                accumulatedDeltaX = accumulatedDeltaY = 0;
            }

            if (lockedDirection.HasValue)
                return;

            accumulatedDeltaX += Math.Abs((double)e.ScrollingDeltaX);
            accumulatedDeltaY += Math.Abs((double)e.ScrollingDeltaY);
            if (accumulatedDeltaX + accumulatedDeltaY == 0)
                return;

            bool momentum = e.MomentumPhase != NSEventPhase.None;
            // The lock is set once the deltas total 6, or at once for wheel or momentum events.
            // For example, deltas (2,1) then (3,1) lock Horizontal, and a tie chooses Vertical.
            if (starting || momentum || accumulatedDeltaX + accumulatedDeltaY >= DirectionRecognitionDistance)
                lockedDirection = accumulatedDeltaX > accumulatedDeltaY ? PanDirection.Horizontal : PanDirection.Vertical;
        }
    }

    public enum PanDirection
    {
        Horizontal,
        Vertical
    }

    public enum PanState
    {
        Begin = 0,
        Active = 1,
        Inertia = 2,
        End = 3
    }
}
