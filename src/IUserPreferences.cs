/*
 * Key-value preference store for strings, dates and bools, with removal by key. Every member takes
 * an optional appId that defaults to -1.
 */
using System;

namespace ZenreNex
{
    public interface IUserPreferences
    {
        void SetString(string key, string value, int appId = -1);
        string GetString(string key, int appId = -1);

        void SetDateTime(string key, DateTime value, int appId = -1);
        DateTime GetDateTime(string key, int appId = -1);

        void SetBool(string key, bool value, int appId = -1);
        bool GetBool(string key, int appId = -1);

        void RemovePersist(string key, int appId = -1);
    }
}
