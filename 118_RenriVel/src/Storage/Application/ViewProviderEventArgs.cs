/*
 * Event data that hands an IViewProvider to handlers, and its public setter lets handlers replace
 * it.
 */
namespace RenriVel.Storage.Application;

using System;

public class ViewProviderEventArgs : EventArgs
{
    public IViewProvider ViewProvider { get; set; }
    public ViewProviderEventArgs(IViewProvider viewProvider)
    {
        ViewProvider = viewProvider;
    }
}
