using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Data;

namespace RenriVel.Utils
{
    /// <summary>
    /// The program's UI language. It follows the "Culture" setting: when that changes it sets the
    /// UI culture of the UI thread and of the registered worker threads, tells the accounts, and
    /// raises <see cref="CultureChanged"/> on the UI thread so forms and controls reload their texts.
    /// </summary>
    public sealed class CultureChanger
    {
        private const string CultureSettingKey = "Culture";

        private static readonly Lazy<CultureChanger> instance = new Lazy<CultureChanger>(() => new CultureChanger());

        /// <summary>
        /// Threads that take the UI culture; weak, so finished threads are not kept.
        /// </summary>
        private readonly List<WeakReference<Thread>> threads = new List<WeakReference<Thread>>();

        private volatile CultureInfo currentCulture;

        private CultureChanger()
        {
            var settings = Program.TrySettings;
            this.currentCulture = settings != null ? CultureInfo.GetCultureInfo(settings.GetCulture(CultureInfo.CurrentUICulture.Name)) : CultureInfo.CurrentUICulture;
            if (settings != null)
            {
                settings.ValueStored += Settings_ValueStored;
            }
        }

        public static CultureChanger Instance => instance.Value;

        /// <summary>
        /// Raised on the UI thread after the UI language changed.
        /// </summary>
        public event EventHandler CultureChanged;

        /// <summary>
        /// The UI language chosen by the user.
        /// </summary>
        public CultureInfo CurrentCulture => this.currentCulture;

        /// <summary>
        /// Gives the thread the current UI culture and keeps it in step with later changes.
        /// </summary>
        public void AddThread(Thread thread)
        {
            thread.CurrentUICulture = this.currentCulture;
            lock (this.threads)
            {
                this.threads.RemoveAll(reference => !reference.TryGetTarget(out _));
                this.threads.Add(new WeakReference<Thread>(thread));
            }
        }

        /// <summary>
        /// Applies the localized resources of the current culture to a user control and its child
        /// controls again.
        /// </summary>
        public void ReloadUserControl(Control control)
        {
            var resources = new ComponentResourceManager(control.GetType());
            control.SuspendLayout();
            resources.ApplyResources(control, "$this", this.currentCulture);
            ApplyResources(resources, control.Controls);
            control.ResumeLayout(true);
        }

        private void ApplyResources(ComponentResourceManager resources, Control.ControlCollection controls)
        {
            foreach (Control child in controls)
            {
                if (!string.IsNullOrEmpty(child.Name))
                {
                    resources.ApplyResources(child, child.Name, this.currentCulture);
                }

                ApplyResources(resources, child.Controls);
            }
        }

        private void Settings_ValueStored(object sender, KeyValueStore.ValueStoredEventArgs e)
        {
            if (e.Key != CultureSettingKey)
            {
                return;
            }

            // A removed setting means the system's language again.
            var culture = e.Value is string name && name.Length > 0 ? CultureInfo.GetCultureInfo(name) : CultureInfo.InstalledUICulture;
            if (culture.Equals(this.currentCulture))
            {
                return;
            }

            var invokeForm = Marshalling.InvokeForm;
            if (invokeForm != null && invokeForm.SafeInvokeRequired())
            {
                invokeForm.SafeBeginInvoke(() => ChangeCulture(culture));
            }
            else
            {
                ChangeCulture(culture);
            }
        }

        private void ChangeCulture(CultureInfo culture)
        {
            this.currentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            lock (this.threads)
            {
                this.threads.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in this.threads)
                {
                    if (reference.TryGetTarget(out var thread) && thread != Thread.CurrentThread)
                    {
                        thread.CurrentUICulture = culture;
                    }
                }
            }

            Program.InteractionController?.OnCultureChanged(culture);
            CultureChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
