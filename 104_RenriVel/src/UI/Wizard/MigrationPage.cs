/*
 * Declares the delegate that handles page events with PageEventArgs.
 */
namespace RenriVel.UI.Wizard;

public delegate void PageEventHandler(object sender, PageEventArgs e);
