/*
 * Request and response shapes for an endpoint that returns sn and item strings under data, beside
 * the inherited code and msg.
 */
using System;
using UnityEngine;

namespace Active.Models
{
    public class ActiveModel
    {

        /// <summary>
        /// Has no properties, so a POST built from it carries no form fields.
        /// </summary>
        public class Request
        {

        }

        [Serializable]
        public class Response : NetWork.Models.HttpStatusCode
        {
            public ActiveData data;
        }

        [Serializable]
        public class ActiveData
        {
            public string sn;
            public string item;
        }

    }
}
