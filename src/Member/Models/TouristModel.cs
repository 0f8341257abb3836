/*
 * Guest request that posts a single key field, with a response whose data is a PlayerDataModel.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Member.Models
{
    public class TouristModel
    {
        public class Request
        {
            public string key { get; set; }
        }

        [System.Serializable]
        public class Response: NetWork.Models.HttpStatusCode
        {
            public PlayerDataModel data;
        } 
    }
}
