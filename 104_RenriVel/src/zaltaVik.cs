/*
 * Exposes a MarshalByRefObject, so calls made through a proxy run in the hosting process, and
 * ProcessId and GetExecutablePath describe that process. Each message method finds the main form
 * and passes a UI action to its SafeInvoke.
 */
using System;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI;
using RenriVel.UI.Forms;
using System.Diagnostics;

namespace RenriVel
{
    public class zaltaVik : MarshalByRefObject
    {
        public int ProcessId
        {
            get
            {
                return Process.GetCurrentProcess().Id;
            }
        }

        public void NewMessage(string mailto)
        {
            formMain mf = UIUtils.FindMainForm();
            // With no main form the request is dropped and the caller gets no error.
            if (mf != null)
            {
                mf.SafeInvoke(new MethodInvoker(() => { UIUtils.ShowNewMessage(mailto, false); }));
            }
        }

        public void OpenMessage(string filename)
        {
            formMain mf = UIUtils.FindMainForm();
            if (mf != null)
            {
                mf.SafeInvoke(new MethodInvoker(() => { UIUtils.OpenMessage(filename); }));
            }
        }

        public void CreateMessage(string filename)
        {
            formMain mf = UIUtils.FindMainForm();
            if (mf != null)
            {
                mf.SafeInvoke(new MethodInvoker(() => { UIUtils.MapiSendMail(filename); }));
            }
        }

        public void Activate()
        {
            // Unlike the message methods, this skips the main-form lookup and SafeInvoke.
            GUITrayIcon.Instance.ActivateApplication();
        }

        public string GetExecutablePath()
        {
            return Application.ExecutablePath;
        }
    }
}
