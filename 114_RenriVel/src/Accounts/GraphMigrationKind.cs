/*
 * Lists three migration kinds, None, Exchange and AirSync; None is the default value.
 */
namespace RenriVel.Accounts;

public enum GraphMigrationKind
{
    None,
    Exchange,
    AirSync,
}
