/*
 * Writes single columns of one contact row: each method issues one parameterized UPDATE on the
 * ContactItems table, matched by the numeric id, inside the transaction the caller passes in. The
 * methods share no state beyond the inherited ExecuteDbCommand helper, which receives the SQL text
 * and name/value pairs. The caller decides the order of calls and when the transaction commits or
 * rolls back, and no method returns anything to it.
 */
namespace RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using TimeZoneConverter;

public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem>
{
    /// <summary>
    /// The attribute carries exactly the same SQL text as the call in the body, so editing one
    /// string without the other leaves them different. Values travel as named parameters rather
    /// than being spliced into the SQL.
    /// </summary>
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"referredBy\"=@value WHERE id=@id")]
    void UpdateContactReferredBy(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        // The WHERE clause limits the update to rows whose id equals the given value; with no
        // matching row the statement changes nothing.
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"referredBy\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    /// <summary>
    /// Column names are double-quoted so mixed-case names such as referredBy or
    /// userPreferenceMessage keep their case as written, while id is left unquoted.
    /// </summary>
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"spouse\"=@value WHERE id=@id")]
    void UpdateContactSpouse(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"spouse\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"children\"=@value WHERE id=@id")]
    void UpdateContactChildren(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"children\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    /// <summary>
    /// Both columns are set in one statement, so the date and the day value are written together
    /// and one cannot be updated without the other. Only anniversaryDay is nullable; the date
    /// itself is not.
    /// </summary>
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"anniversary\"=@anniversary, \"anniversaryDay\"=@anniversaryDay WHERE id=@id")]
    void UpdateContactAnniversary(System.Data.IDbTransaction transaction, ulong id, DateTime anniversary, long? anniversaryDay)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"anniversary\"=@anniversary, \"anniversaryDay\"=@anniversaryDay WHERE id=@id", ("@id", id), ("@anniversary", anniversary), ("@anniversaryDay", anniversaryDay));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"hobbies\"=@value WHERE id=@id")]
    void UpdateContactHobbies(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"hobbies\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"department\"=@value WHERE id=@id")]
    void UpdateContactDepartment(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"department\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    /// <summary>
    /// The DateTime is handed on as given, with no time-zone or kind conversion in this method, so
    /// the caller controls which clock the stored value reflects.
    /// </summary>
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"created\"=@value WHERE id=@id")]
    void UpdateContactCreated(System.Data.IDbTransaction transaction, ulong id, DateTime value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"created\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"updated\"=@value WHERE id=@id")]
    void UpdateContactUpdated(System.Data.IDbTransaction transaction, ulong id, DateTime value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"updated\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"profession\"=@value WHERE id=@id")]
    void UpdateContactProfession(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"profession\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"office\"=@value WHERE id=@id")]
    void UpdateContactOffice(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"office\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    /// <summary>
    /// As with the other string setters, the text is stored exactly as passed, with no formatting
    /// or validation here.
    /// </summary>
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"bankAccount\"=@value WHERE id=@id")]
    void UpdateContactBankAccount(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"bankAccount\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"userPreferenceMessage\"=@value WHERE id=@id")]
    void UpdateContactUserPreferenceMessage(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"userPreferenceMessage\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"userPreferenceCall\"=@value WHERE id=@id")]
    void UpdateContactUserPreferenceCall(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"userPreferenceCall\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"userPreferenceVideo\"=@value WHERE id=@id")]
    void UpdateContactUserPreferenceVideo(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"userPreferenceVideo\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"userPreferenceMail\"=@value WHERE id=@id")]
    void UpdateContactUserPreferenceMail(System.Data.IDbTransaction transaction, ulong id, string value)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"userPreferenceMail\"=@value WHERE id=@id", ("@id", id), ("@value", value));
    }
    
    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"class\"=@class WHERE id=@id")]
    void UpdateContactClass(System.Data.IDbTransaction transaction, ulong id, string @class)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"class\"=@class WHERE id=@id", ("@id", id), ("@class", @class));
    }

    [ExecuteDbCommand("UPDATE \"ContactItems\" SET \"componentUid\"=@componentUid WHERE id=@id")]
    void UpdateContactComponentUid(System.Data.IDbTransaction transaction, ulong id, string componentUid)
    {
        ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"componentUid\"=@componentUid WHERE id=@id", ("@id", id), ("@componentUid", componentUid));
    }
}
