using System;

namespace RenriVel.UI.Controls.Chat
{

    /* A helper class to prevent updating the control too frequently, 
     * which can cause flickering or performance issues. 
     * Instead of resizing the control immediately, 
     * we store the desired height and use a timer to perform the resize after a delay.*/

    internal class TextMessageDebouncer : IDisposable
    {
        private readonly ControlHtmlEditor textMessage;
        private int pendingHeight = 0;
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so setting Height in the tick needs no
        /// marshalling.
        /// </summary>
        private System.Windows.Forms.Timer debounceTimer = new System.Windows.Forms.Timer();

        public TextMessageDebouncer(ControlHtmlEditor textMessage)
        {
            // Each height change restarts nothing; the first change within 50 ms starts the timer
            // and later ones only update the target.
            debounceTimer.Interval = 50; // ms
            debounceTimer.Tick += DebounceTimer_Tick;
            this.textMessage = textMessage;
        }

        public int PendingHeight
        {
            get => pendingHeight;

            set
            {
                // An unchanged height does not start the timer.
                if (pendingHeight != value)
                {
                    pendingHeight = value;
                    debounceTimer.Start();
                }
            }
        }

        public void Dispose()
        {
            debounceTimer.Dispose();
        }

        private void DebounceTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the resize happens once per burst of changes.
            debounceTimer.Stop();
            if (textMessage.Height != PendingHeight)
            {
                textMessage.Height = PendingHeight;
            }
        }
    }
}
