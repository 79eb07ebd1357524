/*
 * HTTP methods with explicit values 0 to 7; renumbering changes what any saved integer means.
 */
namespace Valvivex.Archive.Server.ZenriLin
{
    public enum HttpRequestType
    {
        GET = 0,
        HEAD = 1,
        POST = 2,
        PUT = 3,
        DELETE = 4,
        TRACE = 5,
        CONNECT = 6,
        OPTIONS = 7
    }
}
