/*
 * Runs HTTP requests as Unity coroutines hosted on the HttpTool singleton. SendAsync picks the GET
 * or POST routine from the request's Method. Each routine waits for UnityWebRequest to finish,
 * copies the status, error and body text into an HttpResponse, and calls the handler once.
 * SendAsync returns before the request completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NetWork.Infrastructure;
using UnityEngine.Networking;

namespace NetWork
{
    public class HttpClient
    {
        /// <summary>
        /// Single shared instance; the private constructor keeps other code from creating more.
        /// </summary>
        public static readonly HttpClient Instance = new HttpClient();
        
        private HttpClient()
        {
        }

        /// <summary>
        /// 發送 API Request
        /// </summary>
        public void SendAsync( HttpRequest httpRequest, Action<HttpResponse> responseHandler )
        {
            switch( httpRequest.Method )
            {
                case HttpMethod.Get:
                    // Starting the coroutine on HttpTool.Instance creates that host object on
                    // first use.
                    HttpTool.Instance.StartCoroutine( Get( httpRequest.Url, httpRequest.GetParameters, responseHandler ) );
                    break;
                case HttpMethod.Post:
                    HttpTool.Instance.StartCoroutine( Post( httpRequest.Url, httpRequest.Parameters, responseHandler ) );
                    break;
                default:
                    // Any Method other than Get or Post throws here, before any request starts.
                    throw new ArgumentOutOfRangeException( );
            }
        }

        /// <summary>
        /// Get
        /// </summary>
        static IEnumerator Get( string url, string parameters, Action<HttpResponse> onComplete )
        {
            // GetParameters is appended as-is, so it must already start with "?" and be escaped,
            // as RemoteRepository.Get builds it.
            using (UnityWebRequest www = UnityWebRequest.Get(url+parameters))
            {
                yield return www.SendWebRequest();

                bool l_IsSuccess = true;
                // Network failures and HTTP error statuses both count as failure, but the body
                // text is still copied below.
                if (www.isNetworkError || www.isHttpError)
                {
                    l_IsSuccess = false;
                }
                
                // response
                HttpResponse response = new HttpResponse()
                {
                    IsSuccess  = l_IsSuccess,
                    Error      = www.error,
                    StatusCode = www.responseCode,
                    Data       = www.downloadHandler.text
                };
                
                // The handler runs inside the using block, so the request is disposed only after
                // the handler returns.
                onComplete( response );
            }
        }

        /// <summary>
        /// Post
        /// </summary>
        static IEnumerator Post( string url, List<IMultipartFormSection> parameters, Action<HttpResponse> onComplete )
        {
            using ( UnityWebRequest www = UnityWebRequest.Post( url, parameters ) )
            {
                // Sends the form without chunked transfer encoding.
                www.chunkedTransfer = false;
                yield return www.SendWebRequest( );

                bool l_IsSuccess = true;
                if( www.isNetworkError || www.isHttpError )
                    l_IsSuccess = false;

                // response
                HttpResponse response = new HttpResponse( )
                {
                    IsSuccess  = l_IsSuccess,
                    Error      = www.error,
                    StatusCode = www.responseCode,
                    Data       = www.downloadHandler.text
                };


                onComplete( response );
            }
        }

    }
}
