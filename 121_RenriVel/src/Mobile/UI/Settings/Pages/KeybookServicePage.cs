/*
 * Keyset lookup settings page that binds the base page's enabled switch to a setting flag and
 * selects its provider by name.
 */
using RenriVel.Security.CertificateStorage;
using SettingsResources = RenriVel.Mobile.Resources.UI.Settings;

namespace RenriVel.Mobile.UI.Settings.Pages;

internal class KeybookServicePage : KeyLookupServicePage
{
   /// <summary>
   /// First throws if no registered service has this name.
   /// </summary>
   protected override ICertificateLookupService Provider { get; } = App.CertificateLookupServices.First(l => l.Name == "eM Keybook");

   public KeybookServicePage() : base(SettingsResources.Keybook,
                                      SettingsResources.EnableKeybook)
   {
   }

   protected override bool Enabled
   {
      get => App.Settings.EnableKeybook;
      set => App.Settings.EnableKeybook = value;
   }
}
