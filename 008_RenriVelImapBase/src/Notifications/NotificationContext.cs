using System.Collections.Generic;

namespace RenriVel.Imap.Base.Notifications
{
    /// <summary>
    ///     Informs about notification context
    /// </summary>
    public abstract class NotificationContext
    {
        /// <summary>
        ///     Literal parameter processing access
        /// </summary>
        internal abstract Connection.LiteralParameterHandlerDelegate LiteralParameterHandler { get; }

        /// <summary>
        ///     Adds parameters to notification context
        /// </summary>
        /// <param name="list">List with parameters to add</param>
        internal abstract void PushListParameter(IReadOnlyList<object> list);

        /// <summary>
        ///     Removes last added handled parameters from the context
        /// </summary>
        internal abstract void PopListParameter();
    }
}
