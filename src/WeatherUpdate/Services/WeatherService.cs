/*
 * Posts cityMethod.ToString() as the city form field to a fixed weather endpoint and returns the
 * parsed response through the callback, which also runs with default fields when the request
 * fails.
 */
using System;
using NetWork.Repository;
using UnityEngine;
using WeatherUpdate.Models;

namespace WeatherUpdate.Services
{
    public class WeatherService
    {
        string url = "https://account-api.example/weather/get_not_token";
        RemoteRepository<WeatherModel.Request> repository =
            new RemoteRepository<WeatherModel.Request>();
        
        public void getNowWeatherData(CityMethod cityMethod ,Action<WeatherModel.Response> onSuccess)
        {
            WeatherModel.Request request = new WeatherModel.Request
            {
                city = cityMethod.ToString(),
            };

            repository.Post<WeatherModel.Response>(url, request, onSuccess);
        }
    }
}
