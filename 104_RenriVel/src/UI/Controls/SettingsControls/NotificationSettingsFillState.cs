using System;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// Tells a settings page that its controls are being filled from settings, so that the change
    /// handlers the filling sets off do not write the half-filled controls back. Fills may nest:
    /// the state stays on until the outermost <see cref="BeginFill"/> scope is disposed.
    /// </summary>
    public sealed class NotificationSettingsFillState
    {
        private int depth;

        public bool IsFilling => depth > 0;

        public IDisposable BeginFill()
        {
            depth++;
            return new FillScope(this);
        }

        private sealed class FillScope : IDisposable
        {
            private NotificationSettingsFillState? owner;

            public FillScope(NotificationSettingsFillState owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                // A scope ends its fill once, however often it is disposed.
                if (owner != null)
                {
                    owner.depth--;
                    owner = null;
                }
            }
        }
    }
}
