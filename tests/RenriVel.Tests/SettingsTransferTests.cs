/*
 * Exports one changed setting from one profile as XML, checks the written element, and imports the
 * document into a second, fresh profile. In that profile the setting changes from its default. An
 * error-only document given to SettingsImporter must come back as the error text.
 */
using System.Drawing;
using System.Text;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Settings;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job E2: settings written by the settings export are read back by the settings import into another profile;
// a document that is only an error gives the error.
public class SettingsTransferTests
{
    // The program's SettingsExport takes its managers from Program; this one takes only the settings.
    private sealed class Exporter : SettingsExporter
    {
        /// <summary>
        /// Eight managers are passed as null. The overrides give a fixed brand and platform, report
        /// no WebCal accounts and write no internet calendars. EncryptText returns its input, so
        /// exported text stays readable.
        /// </summary>
        public Exporter(RenriVel.Settings.Settings settings, ServerSettingsBase serverSettings)
            : base(settings, serverSettings, null, null, null, null, null, null, null, null, new System.Windows.Forms.KeysConverter())
        {
        }

        protected override string BrandName => "RenriVel";
        protected override Platform Platform => Platform.Windows;
        protected override bool IsWebCalAccount(IAccountConfiguration accountConfiguration) => false;
        protected override void WriteInternetCalendars(XmlWriter xml) { }
        protected override string EncryptText(string toEncrypt) => toEncrypt;
    }

    [Fact]
    public void ExportedSettingsAreImportedIntoAnotherProfile()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-settings-x-" + Guid.NewGuid().ToString("N"));
        try
        {
            var text = new StringBuilder();
            using (var dataStore = new DataStore(Path.Combine(root, "a"), DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                settings.AddMessageId = false;
                settings.ForceSave();
                // Disposing the writer flushes it into the StringBuilder before the text is loaded
                // below.
                using (var xml = XmlWriter.Create(text))
                    new Exporter(settings, new ServerSettings(settings)) { ExportSettings = true }.Export(xml);
                settings.Dispose();
            }

            var document = new XmlDocument();
            document.LoadXml(text.ToString());
            // The export writes AddMessageId under /settings/general-settings, with the value
            // false saved above.
            Assert.Equal("false", document.SelectSingleNode("/settings/general-settings/AddMessageId")?.InnerText);

            using (var dataStore = new DataStore(Path.Combine(root, "b"), DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                Assert.True(settings.AddMessageId);
                // Only the count of imported settings is checked; the other results are discarded.
                new ServerSettings(settings).ImportXml(document["settings"], SettingImport.Settings,
                    out int imported, out _, out _, out _, out _, out _, out _);
                Assert.True(imported > 0);
                Assert.False(settings.AddMessageId);
                settings.Dispose();
            }

            var error = new XmlDocument();
            error.LoadXml("<error>expired link</error>");
            // A document whose root is error is not imported as settings; Import returns a result
            // whose Error is the element's text.
            Assert.Equal("expired link", new SettingsImporter(new System.Windows.Forms.KeysConverter(), ColorTranslator.FromHtml).Import(error).Error);
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
