/*
 * Sends one request type T to any URL and parses the reply into a caller-chosen type R. Get and
 * Post turn the request object into query text or form sections through HttpUtility, build an
 * HttpRequest and hand it to HttpClient. httpSendAsync then deserializes the body and calls the
 * single callback.
 */
using JetBrains.Annotations;
using NetWork.Infrastructure;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace NetWork.Repository
{
    public class RemoteRepository<T> where T : class, new()
    {
        [NotNull]
        public ISerializer Serializer { get; set; }

        public RemoteRepository(ISerializer serializer = null)
        {
            // Passing null, or nothing, selects the shared JSON serializer, so Serializer is never
            // null after construction.
            Serializer = serializer ?? SerializerJson.Instance;
        }

        /// <summary>
        /// 取得 Get 網路資料
        /// </summary>
        /// <typeparam name="R">請求封包結構類型</typeparam>
        /// <param name="url">網路位置網址</param>
        /// <param name="instance">請求封包結構實體資料</param>
        /// <param name="onSuccess">請求處理結果</param>
        public void Get<R>(string url, T instance, Action<R> onSuccess) where R : class, new()
        {
            // The builder starts with "?" because HttpClient appends the result straight onto the
            // URL.
            string parameters = HttpUtility.BuildParameters(instance, new StringBuilder("?"));

            HttpRequest httpRequest = new HttpRequest()
            {
                Url = url,
                Method = HttpMethod.Get,
                GetParameters = parameters
            };

            httpSendAsync(httpRequest, onSuccess);
        }

        /// <summary>
        /// 取得 Post 網路資料
        /// </summary>
        /// <typeparam name="R">請求封包結構類型</typeparam>
        /// <param name="url">網路位置網址</param>
        /// <param name="instance">請求封包結構實體資料</param>
        /// <param name="onSuccess">請求處理結果</param>
        public void Post<R>(string url, T instance, Action<R> onSuccess) where R : class, new()
        {
            List<IMultipartFormSection> parameters = HttpUtility.BuildFormData(instance, new StringBuilder());

            HttpRequest httpRequest = new HttpRequest()
            {
                Url = url,
                Method = HttpMethod.Post,
                Parameters = parameters
            };

            httpSendAsync(httpRequest, onSuccess);
        }

        private void httpSendAsync<R>(HttpRequest httpRequest, Action<R> onSuccess) where R : class, new()
        {
            HttpClient.Instance.SendAsync(httpRequest, (httpResponse) =>
            {
                if (httpResponse.IsSuccess)
                {
                    // On success the body is parsed with Serializer, and the result is passed on
                    // as is.
                    onSuccess(
                        Serializer.Deserialize<R>(httpResponse.Data)
                    );
                }
                else
                {
                    // A failure reaches the same callback as a fresh R with default fields, such
                    // as code 0, so callers can tell it apart only by those values; the error text
                    // and status code are not passed on.
                    onSuccess(
                        new R()
                    );
                }
            });
        }
    }
}
