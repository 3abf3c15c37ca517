/*
 * Watches pointer and gesture window messages before they are dispatched, and records in
 * CommonTouchManager where a touch started and where it currently is. The first touch also offers
 * an in-app notification asking whether to enable touch input. The offer is made once per filter,
 * and only while the settings do not mark it as shown. Choosing either button records that it was
 * shown; choosing yes turns touch input on now and in the settings. PreFilterMessage returns
 * false, so every message is passed on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WinApi;
using RenriVel.Common.UI;
using System.Runtime.InteropServices;
using RenriVel.UI.InAppNotifications;
using RenriVel.Resources.UI;
using System.Collections.Generic;

namespace RenriVel.UI
{
    internal class TouchGestureFilter : IMessageFilter
    {
        private const string EnableTouchActionId = "enable-touch";

        private readonly IInAppNotifier inAppNotifier;

        /// <summary>
        /// Byte size of GESTUREINFO, set once in the constructor; GetGestureInfo needs it in
        /// cbSize.
        /// </summary>
        private int gestureInfoSize;
        /// <summary>
        /// Prevents a second offer within this instance; the settings flag prevents it across runs.
        /// </summary>
        private bool notificationSent;

        /// <summary>
        /// Identifies this filter's notification among all those raised by the shared notifier.
        /// </summary>
        private Guid? notificationId;

        public TouchGestureFilter(IInAppNotifier inAppNotifier)
        {
            this.inAppNotifier = inAppNotifier;

            setupGestureStructSizes();
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_POINTERDOWN
                case 0x022E:
                    {
                        // A pointer press starts a new touch, so its start position is taken from
                        // the message coordinates.
                        CommonTouchManager.SaveLastTouchStartPosition(
                            Gestures.GetCoordsFromPointerMessage(m.LParam));

                        trySendNotification();
                    }
                    break;
                // WM_POINTERUP
                case 0x022F:
                    {
                        // A release clears both positions, leaving no touch in progress.
                        CommonTouchManager.ResetLastTouchStartPosition();
                        CommonTouchManager.ResetLastTouchPosition();
                    }
                    break;
                // WM_POINTERUPDATE
                case 0x0245:
                    {
                        // Tracks the latest position of a touch while the pointer moves.
                        CommonTouchManager.SaveLastTouchPosition(
                            Gestures.GetCoordsFromPointerMessage(m.LParam));
                    }
                    break;
                // WM_GESTURE
                case 0x0119:
                    {
                        GESTUREINFO gestureInfo = new GESTUREINFO();
                        try
                        {
                            gestureInfo = new GESTUREINFO();
                        }
                        catch
                        {
                            return false;
                        }

                        // Set before the call, because Windows checks the size of the structure it
                        // fills.
                        gestureInfo.cbSize = gestureInfoSize;

                        if (!Win32.GetGestureInfo(m.LParam, ref gestureInfo))
                            return false;

                        // Only begin and end change the stored start; other gesture kinds pass
                        // through unrecorded.
                        switch (gestureInfo.dwID)
                        {
                            // GID_BEGIN
                            case 0x01:
                                {
                                    CommonTouchManager.SaveLastTouchStartPosition(
                                        new Point((int)gestureInfo.ptsLocation.x, (int)gestureInfo.ptsLocation.y));
                                }
                                break;
                            // GID_END
                            case 0x04:
                                {
                                    CommonTouchManager.ResetLastTouchStartPosition();
                                }
                                break;
                        } 
                    }
                    break;
            }

            // Pointer-down and every gesture message whose info can be read also offer the
            // notification. A gesture whose info cannot be read returns before that point.
            if (m.Msg == 0x022E || m.Msg == 0x0119) // WM_POINTERDOWN / WM_GESTURE
            {
                if (m.Msg == 0x022E)
                {
                    CommonTouchManager.SaveLastTouchStartPosition(
                        Gestures.GetCoordsFromPointerMessage(m.LParam));
                }
                else // WM_GESTURE
                {
                    GESTUREINFO gestureInfo = new GESTUREINFO();
                    try
                    {
                        gestureInfo = new GESTUREINFO();
                    }
                    catch
                    {
                        return false;
                    }

                    gestureInfo.cbSize = gestureInfoSize;

                    if (!Win32.GetGestureInfo(m.LParam, ref gestureInfo))
                        return false;

                    if (gestureInfo.dwID == 0x01) // GID_BEGIN
                    {
                        CommonTouchManager.SaveLastTouchStartPosition(new Point(
                            (int)gestureInfo.ptsLocation.x, (int)gestureInfo.ptsLocation.y));
                    }
                }

                trySendNotification();
            }

            // Returning false lets the message reach its window as usual.
            return false;
        }

        private void setupGestureStructSizes()
        {
            gestureInfoSize = Marshal.SizeOf(default(GESTUREINFO));
        }

        private void trySendNotification()
        {
            // The offer is made at most once per instance, and not at all once the settings record
            // a button choice.
            if (notificationSent || Program.Settings.TouchNotificationShown)
                return;

            // Set before showing, so touches that arrive while the notification is open do not
            // raise a second one.
            notificationSent = true;

            InAppNotificationRequest notification = new InAppNotificationRequest()
            {
                Title = Resources.UI.Notifications.TouchInput,
                Message = Resources.UI.Notifications.TouchMessage,
                Buttons = new List<InAppNotificationButton>
                {
                    new InAppNotificationButton(Resources.UI.Notifications.No, null, false),
                    new InAppNotificationButton(Resources.UI.Notifications.Yes, EnableTouchActionId, true)
                }
            };

            // Kept so the handler can ignore actions on other notifications.
            notificationId = notification.Id;

            inAppNotifier.ActionExecuted += InAppNotifier_ActionExecuted;
            inAppNotifier.Show(notification);
        }

        private void InAppNotifier_ActionExecuted(object sender, InAppNotificationActionExecutedEventArgs e)
        {
            // Actions on other notifications are ignored and the handler stays subscribed; it
            // unsubscribes on the first action on its own notification.
            if (e.Notification.Id != notificationId)
                return;

            inAppNotifier.ActionExecuted -= InAppNotifier_ActionExecuted;

            // Either button marks the question as answered; the No button's null id then enables
            // nothing.
            Program.Settings.TouchNotificationShown = true;

            if (e.Button.Id == EnableTouchActionId)
            {
                CommonTouchManager.TouchInputEnabled = true;
                Program.Settings.TouchInputEnabled = true;
            }
        }
    }
}
