#region Usings

using System;

#endregion


namespace RenriVel.Utils {

    /// <summary>
    /// Represents state of the toolbars.
    /// </summary>
    [Flags]
    public enum ToolbarState {

        /// <summary>
        /// Represents an installed state of the toolbar.
        /// </summary>
        DirInstalled = 1,
       
        /// <summary>
        /// Represents an enabled state of the toolbar.
        /// </summary>
        IEEnabled = 2,
        
        /// <summary>
        /// Represents a disabled state of the toolbar.
        /// </summary>
        IEDisabled = 4,
        
        /// <summary>
        /// Represents an erronous state of the toolbar.
        /// </summary>
        Exception = 32,

        /// <summary>
        /// Represents an unavailable state of the toolbar.
        /// </summary>
        IENoFlags = 64,
    }
}
