using System;
using System.Windows.Forms;

using RenriVel.UI;

namespace RenriVel
{
    /// <summary>
    /// Automation object for other processes; as a MarshalByRefObject its calls are made by
    /// reference into this process.
    /// </summary>
    public class zaltaVikApplication : MarshalByRefObject
    {
        public zaltaVikApplication() { }

        /// <summary>
        /// Returns the physical path to the currently executing process.
        /// </summary>
        public string ExecutablePath
        {
            get
            {
                return Application.ExecutablePath;
            }
        }

        /// <summary>
        /// Terminates all message loops that are running in the thread.
        /// </summary>
        public void Exit()
        {
            UI.UIUtils.SafeExit();
        }

        /// <summary>
        /// Opens a new message window, where you can enter properties like recipients, subject and other properties of a message.
        /// </summary>
        /// <param name="mailto">A to, cc or bcc value as a string.</param>
        public void NewMessage(string mailto)
        {
            // Nothing is opened if no main form can be found.
            UI.Forms.formMain mainForm = UIUtils.FindMainForm();
            if (mainForm != null)
                UIUtils.ShowNewMessage(mailto, false);
        }

        /// <summary>
        /// Activates the application.
        /// </summary>
        public void Activate()
        {
            UI.GUITrayIcon.Instance.ActivateApplication();
        }

        /// <summary>
        /// Gets the application version as a string.
        /// </summary>
        public string Version
        {
            get
            {
                return Application.ProductVersion;
            }
        }
    }
}
