/*
 * Posts an empty TimeModel request to a fixed endpoint and passes the parsed response to the
 * caller's callback.
 */
using Active.Models;
using NetWork.Repository;
using System;
using UnityEngine;


namespace Active.Services
{
    public class TimeService
    {
        string url = "https://account-api.example/active/get_time";

        RemoteRepository<TimeModel.Request> repository = new RemoteRepository<TimeModel.Request>();

        /// <summary>
        /// A failed request still calls onSuccess, with a new Response whose data is null and code
        /// is 0.
        /// </summary>
        public void getTimeData(Action<TimeModel.Response> onSuccess)
        {
            TimeModel.Request request = new TimeModel.Request
            {
      
            };
            repository.Post<TimeModel.Response>(url, request, onSuccess);
        }
    }
}
