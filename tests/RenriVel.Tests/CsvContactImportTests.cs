/*
 * Writes a semicolon-separated file with a heading row and two data rows, loads it with CsvImport
 * and has the headings resolved to field types. It then imports the rows into an ImportRecorder
 * and checks the names, company and e-mail, and that no warnings were raised.
 */
using System.Text;
using RenriVel.Import.Csv;
using RenriVel.Storage.Application.Contact;
using Xunit;

namespace RenriVel.Tests;

// Job I9: a CSV file's heading row names the fields; its rows become contacts.
public class CsvContactImportTests
{
    [Fact]
    public void RowsBecomeContactsByTheirHeadings()
    {
        var file = Path.GetTempFileName();
        try
        {
            // "Acme; Inc." is quoted because it holds the separator, and John's company field is
            // empty. The file is written as UTF-8 without a byte order mark.
            File.WriteAllText(file,
                "First Name;Last Name;E-mail Address;Company\r\n" +
                "Jane;Doe;jane@example.org;\"Acme; Inc.\"\r\n" +
                "John;Roe;john@example.org;\r\n", new UTF8Encoding(false));

            var import = new CsvImport(file, true);
            var csv = import.LoadCsvFile();
            // With ResolveFirstLine set, the heading row is mapped to field types, so "E-mail
            // Address" becomes Email.
            csv.ResolveFirstLine = true;
            Assert.Equal(new[] { "FirstName", "LastName", "Email", "Company" }, csv.AllFieldsDefinition.Select(d => d.Type));

            var target = new ImportRecorder();
            import.Import(CancellationToken.None, target, target);

            // One ImportRecorder serves as both import arguments; In("Contact:") selects what was
            // imported as contacts.
            var contacts = target.In("Contact:").Cast<ContactItem>().ToList();
            Assert.Equal(2, contacts.Count);
            Assert.Equal("Jane", contacts[0].Name.FirstName);
            Assert.Equal("Doe", contacts[0].Name.LastName);
            Assert.Equal("Acme; Inc.", contacts[0].Organization);
            Assert.Equal("jane@example.org", contacts[0].Emails.Single().Email.Address);
            Assert.Equal("Roe", contacts[1].Name.LastName);
            Assert.Empty(target.Warnings);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
