/*
 * Player record returned as data by the login, tourist and player-check responses.
 */
using System;
using UnityEngine;

namespace Member.Models
{
    [System.Serializable]
    public class PlayerDataModel
    {
        public string account;
        public string password;
        public string token;

        public int guest;
    }
}
