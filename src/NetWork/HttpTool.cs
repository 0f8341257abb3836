/*
 * Empty singleton MonoBehaviour that gives HttpClient an object to run coroutines on.
 */
using NetWork.Infrastructure;

namespace NetWork
{
    public class HttpTool : Singleton<HttpTool>
    {
        protected HttpTool(){} 
    }
}
