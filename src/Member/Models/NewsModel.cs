/*
 * News shapes: an empty request, so the GET adds no query pairs, and a response whose data
 * supplies title, content, publish_time and points; MemberService builds a key from the last
 * three.
 */
using System;
using UnityEngine;

namespace Member.Models
{
    public class NewsModel : MonoBehaviour
    {
        public class Request
        {
        }

        [System.Serializable]
        public class Response: NetWork.Models.HttpStatusCode
        {
            public Newsdata data;
        }

        [System.Serializable]
        public class Newsdata
        {
            public string title;
            public string content;
            public int publish_time;
            public int points;
        }
    }
}
