/*
 * Names the two HTTP verbs a request can use: GET and POST.
 */
namespace NetWork.Infrastructure
{
    public enum HttpMethod
    {
        Get,
        Post
    }
}
