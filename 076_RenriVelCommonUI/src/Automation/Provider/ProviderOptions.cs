using System;

namespace System.Windows.Automation.Provider
{
    /// <summary>
    /// Options that affect UI Automation message handling by a
    /// simple Microsoft UI Automation element provider.
    /// </summary>
    /// <remarks>
    /// The property
    /// <c>IRawElementProviderSimple.ProviderOptions</c>
    /// should return a value reflecting a bitwise OR combination of the
    /// applicable options for UI Automation element providers.
    /// </remarks>
    [Flags]
    public enum ProviderOptions
    {
        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// is a client-side provider.
        /// </summary>
        ClientSideProvider = 0x1,

        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// is a server-side provider.
        /// </summary>
        ServerSideProvider = 0x2,

        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// supports UI Automation calls in the nonclient area of a window.
        /// </summary>
        NonClientAreaProvider = 0x4,

        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// allows automatic function support to be replaced by the application.
        /// </summary>
        OverrideProvider = 0x8,

        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// requires that focus calls are explicitly propagated.
        /// </summary>
        /// <remarks>
        /// If this bit is false, UI Automation calls the
        /// <c>IRawElementProviderFragment.SetFocus()</c> method when SetFocus is called
        /// on the element or any child elements.
        /// </remarks>
        ProviderOwnsSetFocus = 0x10,

        /// <summary>
        /// The return value of the
        /// <c>IRawElementProviderSimple.ProviderOptions</c> property should include this value if the provider
        /// supports use of COM threading (STA).
        /// </summary>
        UseComThreading = 0x20,
    }
}
