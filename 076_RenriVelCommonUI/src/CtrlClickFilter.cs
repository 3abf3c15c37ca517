/*
 * Tracks whether the current left-button press was made with Ctrl held and Shift not held. A
 * message filter, installed the first time Instance is read, stores the button-down flags. The
 * button-up reset is posted through a Notifier to the SynchronizationContext captured at that
 * moment, so it runs later rather than during the button-up message. As a result, IsCtrlLeftClick
 * still reports the press while handlers of that message run.
 */
using System;
using System.Threading;
using System.Windows.Forms;


namespace RenriVel.Common.UI
{
    internal class Notifier
    {
        readonly SynchronizationContext context;

        public Notifier(SynchronizationContext context)
        {
            this.context = context;
        }

        public event EventHandler Handler;

        void OnNotify()
        {
            Handler?.Invoke(this, EventArgs.Empty);
        }

        public void Notify()
        {
            // Post queues the call instead of invoking it directly, and Handler then runs on the
            // context's thread.
            context.Post((state) => OnNotify(), null);
        }

    }


    public class CtrlClickFilter : IMessageFilter
    {
        private const int MK_SHIFT = 0x0004;
        private const int MK_CONTROL = 0x0008;

        private static CtrlClickFilter instance;
        private static Notifier notifier;

        private int wParam;
        private bool isDown;

        public static CtrlClickFilter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CtrlClickFilter();
                    Application.AddMessageFilter(instance);
                    notifier = new Notifier(SynchronizationContext.Current.EnsureNotNull());
                    notifier.Handler += instance.OnLButtonUp;
                }
                return instance;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0201: // WM_LBUTTONDOWN
                    wParam = m.WParam.ToInt32();
                    isDown = true;
                    break;

                case 0x0202: // WM_LBUTTONUP
                    notifier?.Notify();
                    break;
            }
            // Returning false lets every message continue on to its window.
            return false;
        }

        public bool IsCtrlLeftClick()
        {
            // Masks both modifier flags so that Shift+Ctrl fails. For example, wParam 0x0009 gives
            // 0x0008 and true, while 0x000D gives 0x000C and false.
            return isDown && ((MK_CONTROL | MK_SHIFT) & wParam) == MK_CONTROL;
        }

        protected void OnLButtonUp(object sender, EventArgs args)
        {
            isDown = false;
        }
    }
}
