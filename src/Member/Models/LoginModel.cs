/*
 * Login and signup binding shapes: each request property becomes a form field unless it is null or
 * empty, so unset ones are not sent; the reply's data is a PlayerDataModel.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Member.Models
{
    public class LoginModel
    {
        public class Request
        {
            public string account { get; set; }
            public string password { get; set; }
            public string guest_account { get; set; }
            public string guest_password { get; set; }
            public string key { get; set; }
        }
        [System.Serializable]
        public class Response: NetWork.Models.HttpStatusCode
        {
            public PlayerDataModel data;
        } 
    }
}
