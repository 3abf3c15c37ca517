/*
 * Lists the categories a mail can be classified into, and JSON writes them by name; Missing sits
 * at -1, below None.
 */
using RenriVel.Storage;
using System.Text.Json.Serialization;

namespace RenriVel.Mail.Classification
{
    [JsonConverter(typeof(JsonStringEnumConverter<MailClassification>))]
    public enum MailClassification
    {
        Missing = -1,
        None = 0,
        Personal = 1,
        Social = 2,
        Promotions = 3,
        Updates = 4,
        Forums = 5,
    }
}
