/*
 * Player check shapes: token and key go out as form fields, and the response returns a
 * PlayerDataModel under data.
 */
using UnityEngine;

namespace Member.Models
{
    public class CheckPlayerDataModel:MonoBehaviour
    {
        public class Request
        {
            public string token { get; set; }
            public string key { get; set; }
        }

        [System.Serializable]
        public class Response: NetWork.Models.HttpStatusCode
        {
            public PlayerDataModel data;
        }
    }
}
