/*
 * Weather request that posts a city field, and a response whose data is a list of weather entries
 * filled from JSON by field name; cdatetimex is read as a DateTime, unlike the integer cdatetime.
 */
using System;
using System.Collections.Generic;

namespace WeatherUpdate.Models
{
    public class WeatherModel
    {
       public class Request
       {
           public string city {get;set;}
       }
       
       
       [Serializable]
       public class Response : NetWork.Models.HttpStatusCode
       {
           public List<WeatherData> data;
       }

       [Serializable]
       public class WeatherData
       {
         public int wid;
         public string city;
	     public int code;
	     public string datex;
	     public int tempx;
	     public string enstatus;
	     public string cnstatus;
	     public int cdatetime;
	     public DateTime cdatetimex;
       }
        
    }
}
