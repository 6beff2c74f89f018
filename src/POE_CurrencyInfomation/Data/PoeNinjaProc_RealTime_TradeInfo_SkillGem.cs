/*
 * Turns the lines array of a poe.ninja skill-gem JSON response into TradeInfo entries and answers
 * searches over them. Each entry records the gem's level and quality and marks it when corrupted.
 * SetRealTimeInfo replaces all entries from each response. FindItem filters entries by
 * comma-separated words and orders them by chaos value, highest first.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_RealTime_TradeInfo_SkillGem
    {
        public event EventHandler DownloadComplete = delegate { };
        public void SetDownloadComplete() { DownloadComplete(this, EventArgs.Empty); }

        /// <summary>
        /// The key includes level, quality and corruption, so the same gem at a different level,
        /// quality or corruption state gets its own entry.
        /// </summary>
        public Dictionary<string, TradeInfo> TradeInfo = new Dictionary<string, TradeInfo>();

        public void DataClear()
        {
            TradeInfo.Clear();
        }

        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonValue value = obj_currency["lines"];
            JsonArray lines = value as JsonArray;
            // Entries are kept unless lines is a JSON array; only then are they cleared and
            // rebuilt.
            if (lines != null)
            {
                TradeInfo.Clear();

                foreach (JsonValue line in lines)
                {
                    // A line whose fields cannot be read is logged and skipped without stopping
                    // the others.
                    try
                    {
                        TradeInfo info = new TradeInfo();

                        // The quotes left by ToString are removed, and the URL is cut after its
                        // first ".png"; without ".png" the icon is empty.
                        info.icon = FindEnd(line["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        info.name = line["name"].ToString().Replace("\"", "").Trim();
                        info.chaosValue = line["chaosValue"].ToString().Replace("\"", "").Trim();
                        info.exaltedValue = line["exaltedValue"].ToString().Replace("\"", "").Trim();
                        info.sparkline = line["sparkline"].ToString().Replace("\"", "").Trim();
                        info.value1 = "Lv : " + line["gemLevel"].ToString().Replace("\"", "").Trim();
                        info.value2 = "Qt : " + line["gemQuality"].ToString().Replace("\"", "").Trim();
                        // Only the text "true" after quote stripping marks the gem as corrupt; any
                        // other value leaves value3 empty.
                        info.value3 = line["corrupted"].ToString().Replace("\"", "").Trim() == "true" ? "Corrupt" : "";
                        info.findType = FIND_TYPE.SKILL_GEM;

                        // For example, "Fireball" at level 20, quality 20, corrupted gives
                        // "Fireball_Lv : 20_Qt : 20_Corrupt".
                        string key = string.Format("{0}_{1}_{2}_{3}", info.name, info.value1, info.value2, info.value3);
                        TradeInfo[key] = info;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps src up to and including the first strEnd; empty when strEnd does not occur.
        /// </summary>
        private string FindEnd(string src, string strEnd)
        {
            string result = "";

            int posE = src.IndexOf(strEnd, 0);
            if (posE < 0) return result;

            posE = posE + strEnd.Length;
            result = src.Substring(0, posE);
            return result;
        }
        /// <summary>
        /// Comma-separated terms with empty pieces dropped; str must not be null. Results are
        /// ordered by GetChaos, highest first, and returned as a new list that is independent of
        /// later reloads.
        /// </summary>
        public List<TradeInfo> FindItem(string str)
        {
            char[] delimiter = { ',' };
            string[] items = str.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

            var r = (from x in TradeInfo.Values
                     where x.FindText(items)
                     orderby x.GetChaos() descending
                     select x);

            List<TradeInfo> list = new List<TradeInfo>();
            foreach (var x in r)
            {
                list.Add(x);
            }
            return list;
        }
    }
}
