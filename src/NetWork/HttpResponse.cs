/*
 * Result handed to HttpClient callbacks; Data holds the body text even when IsSuccess is false.
 */
namespace NetWork
{
    public class HttpResponse
    {
        public bool IsSuccess { get; set; }

        public string Error { get; set; }

        public long StatusCode { get; set; }

        public string Data { get; set; }
    }
}
