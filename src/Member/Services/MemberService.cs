/*
 * Wraps the game server's player endpoints, with one RemoteRepository per request type.
 * getNewsData fetches a news item by GET, and logicNewsDataToKey turns such an item into a key
 * string. getGuestData and getPlayerData post a key, with a token for the player check, and
 * bindingLogin posts credentials to a login or a signup endpoint. Every method answers through its
 * callback, and that callback also receives a default-valued response when the HTTP call fails.
 */
using Member.Models;
using NetWork.Repository;
using System;
using UnityEngine;

namespace Member.Services
{
    public class MemberService
    {
        string getNewsKeyUrl = "https://game-api.example/player/news";
        string getGuestUrl = "https://game-api.example/player/guest";
        string checkPlayerUrl = "https://game-api.example/player";
        string newsTestUrl = "https://game-api.example/player/test";
        string singnupUrl = "https://game-api.example/player/binding_by_signup";
        string loginUrl = "https://game-api.example/player/binding_by_login";

        private RemoteRepository<NewsModel.Request> getNewsRepository = new RemoteRepository<NewsModel.Request>();
        public void getNewsData(Action<NewsModel.Response> onSuccess)
        {
            NewsModel.Request request = new NewsModel.Request
            {
            };

            // The request has no properties, so the query string is just "?" and the URL ends with
            // it.
            getNewsRepository.Get<NewsModel.Response>(getNewsKeyUrl, request, onSuccess);
        }

        private RemoteRepository<TouristModel.Request> getTouristRepository = new RemoteRepository<TouristModel.Request>();

        public void getGuestData(string i_NewsKey, Action<TouristModel.Response> onSuccess)
        {
            TouristModel.Request request = new TouristModel.Request
            {
                key = i_NewsKey,
            };

            getTouristRepository.Post<TouristModel.Response>(getGuestUrl, request, onSuccess);
        }

        private RemoteRepository<CheckPlayerDataModel.Request> checkPlayerDatatRepository = new RemoteRepository<CheckPlayerDataModel.Request>();

        public void getPlayerData(string i_Token, string i_NewsKey, Action<CheckPlayerDataModel.Response> onSuccess)
        {
            CheckPlayerDataModel.Request request = new CheckPlayerDataModel.Request
            {
                key = i_NewsKey,
                token = i_Token,
            };

            checkPlayerDatatRepository.Post<CheckPlayerDataModel.Response>(checkPlayerUrl, request, onSuccess);
        }

        private RemoteRepository<LoginModel.Request> bindingLoginModelRepository = new RemoteRepository<LoginModel.Request>();

        public void bindingLogin(BindingType i_bindingType, LoginModel.Request request, Action<LoginModel.Response> onSuccess)
        {
            string url = string.Empty;

            // A null request never reaches the network: the callback runs synchronously, before
            // bindingLogin returns, with code 9999 and an error message.
            if (request == null)
            {
                onSuccess(new LoginModel.Response
                {
                    code = 9999,
                    msg = "註冊錯誤程式欄位Null",
                });
                return;
            }

            // BindingType.Login selects the login URL; every other value falls through to the
            // signup URL.
            switch (i_bindingType)
            {
                case BindingType.Login:
                    url = loginUrl;
                    break;
                default:
                    url = singnupUrl;
                    break;
            }

            bindingLoginModelRepository.Post<LoginModel.Response>(url, request, onSuccess);
        }

        //Logic,查詢Player封包用Key值
        public string logicNewsDataToKey(NewsModel.Response i_response)
        {
            string nowKey = string.Empty;

            // Throws NullReferenceException when the response or its data is null, and a failed
            // request yields a Response whose data is null.
            string contentStr = i_response.data.content;
            long publish_time = i_response.data.publish_time;
            long points = i_response.data.points;

            // Both numbers are already long, so the product cannot overflow int. Adding a long to
            // a string concatenates: publish_time 100, points 3 and content "abc" give "300abc",
            // and a null content gives "300".
            nowKey = publish_time * points + contentStr;

            // The concatenated string goes through StaticAlnozaFunction.ToUTF8_MD5, and that
            // result is the key.
            return StaticAlnozaFunction.ToUTF8_MD5(nowKey);
        }
    }
}
