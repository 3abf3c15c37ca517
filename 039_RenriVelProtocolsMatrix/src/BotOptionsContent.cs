/*
 * Marks content with no fields of its own as IMatrixContent, so it deserializes from any object.
 */
namespace RenriVel.Protocols.Matrix;

public class BotOptionsContent : IMatrixContent
{
}
