/*
 * Reports percentage progress and completion using the standard ProgressChanged and
 * RunWorkerCompleted event types; overloads add user state, or a result, error and cancelled flag.
 */
using System;
using System.ComponentModel;

namespace RenriVel.UI
{
    public interface IProgressReporter
    {
        event ProgressChangedEventHandler ProgressChanged;
        event RunWorkerCompletedEventHandler Completed;
        void ReportProgress(int percentage);
        void ReportProgress(int percentage, object userState);
        void ReportCompleted();
        void ReportCompleted(object result, Exception error, bool cancelled);
    }
}
