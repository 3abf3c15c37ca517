/*
 * Three ways to export items: as a single file, as separated files, or as separated items.
 */
namespace RenriVel.Exporters;

public enum ItemExportType
{
    SingleFile,
    SeparatedFiles,
    SeparatedItems,
}
