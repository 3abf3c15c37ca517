/*
 * Outcomes of XML validation, separating invalid content from server and internal failures.
 */
namespace RenriVel
{
    public enum XmlValidResult
    {
        Valid,
        NotValid,
        ServerError,
        InternalError
    }
}
