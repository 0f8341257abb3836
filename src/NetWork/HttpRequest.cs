/*
 * Describes one call for HttpClient: GET uses Url plus GetParameters, and POST uses Url plus the
 * Parameters form sections.
 */
using System.Collections.Generic;
using NetWork.Infrastructure;
using UnityEngine.Networking;

namespace NetWork
{
    public class HttpRequest
    {
        public string Url { get; set; }

        public HttpMethod Method { get; set; }

        public string GetParameters { get; set; }

        public List<IMultipartFormSection> Parameters { get; set; }
    }
}
