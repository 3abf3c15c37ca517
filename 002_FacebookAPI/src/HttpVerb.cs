/*
 * HTTP methods that Call accepts; MakeRequest uses each name verbatim as the request method.
 */
namespace FacebookAPI
{
    enum HttpVerb
    {
        GET,
        POST,
        DELETE
    }
}
