/*
 * Declares the handler delegate for a GetAllHolidaysCalendarURLs completed event.
 */
namespace RenriVel.UI.Forms.ZaltaVikLicensing;

public delegate void GetAllHolidaysCalendarURLsCompletedEventHandler(object sender, GetAllHolidaysCalendarURLsCompletedEventArgs e);
