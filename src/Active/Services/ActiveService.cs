/*
 * Posts an empty ActiveModel request to a fixed endpoint and passes the parsed response to the
 * caller's callback.
 */
using Active.Models;
using NetWork.Repository;
using System;
using UnityEngine;

namespace Active.Services
{
    public class ActiveService
    {
        string url = "https://account-api.example/active/get_0001";

        RemoteRepository<ActiveModel.Request> repository = new RemoteRepository<ActiveModel.Request>();
      
        /// <summary>
        /// onSuccess also runs when the request fails; it then receives a new Response whose fields
        /// keep their defaults.
        /// </summary>
        public void getSnData(Action<ActiveModel.Response> onSuccess)
        {
            ActiveModel.Request request = new ActiveModel.Request
            {
      
            };
            repository.Post<ActiveModel.Response>(url, request, onSuccess);
        }
    }
}
