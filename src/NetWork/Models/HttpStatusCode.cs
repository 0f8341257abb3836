/*
 * Base code and msg fields shared by every response model; a failed request leaves code 0 and msg
 * null.
 */
using System;

namespace NetWork.Models
{
    [Serializable]
    public class HttpStatusCode
    {
        public int code;
        public string msg;
    }
}
