/*
 * Request and response shapes for a time endpoint: the empty request sends no form fields, and the
 * response carries dateTime and timestamp, both as strings.
 */
using System;
using UnityEngine;

namespace Active.Models
{
    public class TimeModel
    {
        public class Request
        {

        }

        [Serializable]
        public class Response : NetWork.Models.HttpStatusCode
        {
            public TimeData data;
        }

        [Serializable]
        public class TimeData
        {
            public string dateTime;
            public string timestamp;
        }

    }
}
