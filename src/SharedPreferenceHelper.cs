/*
 * Stores the history as one JSON array string under a single preference key, read and rewritten
 * whole on each save. GetSearchHistory returns null both when nothing is stored and when the
 * stored text fails to parse. saveSearchHistory then starts from an empty list, so after a parse
 * failure the unreadable value is overwritten.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace ZenreNex
{
    /// <summary>
    /// Keeps the document search history in the app's preferences, oldest first, each term once.
    /// </summary>
    public class SharedPreferenceHelper
    {
        const string SearchHistoryKey = "SearchHistory";

        public List<string> GetSearchHistory()
        {
            try
            {
                string saved = App.sharedPreference.GetString(SearchHistoryKey);
                if (!string.IsNullOrEmpty(saved))
                {
                    return JsonConvert.DeserializeObject<List<string>>(saved);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message, string.Empty);
            }
            return null;
        }

        public void saveSearchHistory(string value)
        {
            List<string> list = GetSearchHistory() ?? new List<string>();
            // Contains is exact and case-sensitive, so "Fan" and "fan" are kept as two terms; a
            // repeated term is not moved to the end, and nothing is written.
            if (!list.Contains(value))
            {
                list.Add(value);
                App.sharedPreference.SetString(SearchHistoryKey, JsonConvert.SerializeObject(list));
            }
        }

        public void clearSearchedHistory()
        {
            App.sharedPreference.RemovePersist(SearchHistoryKey);
        }
    }
}
