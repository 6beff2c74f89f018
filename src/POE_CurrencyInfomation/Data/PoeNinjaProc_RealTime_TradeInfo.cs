/*
 * Keeps the latest market rows for one item category, parsed from a JSON reply whose "lines" array
 * lists items with icon, name, chaos and exalted values and a sparkline. SetRealTimeInfo replaces
 * the table and FindItem searches it. SetDownloadComplete lets the caller announce when a refresh
 * is done; its event starts with an empty handler, so raising it needs no subscriber.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Json;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_RealTime_TradeInfo
    {
        FIND_TYPE find_Type;
        public event EventHandler DownloadComplete = (e, v) =>
        {
        };
        public PoeNinjaProc_RealTime_TradeInfo(FIND_TYPE type = FIND_TYPE.CURRENCY)
        {
            find_Type = type;
        }
        public Dictionary<string, TradeInfo> TradeInfo = new Dictionary<string, TradeInfo>();

        public void DataClear()
        {
            TradeInfo.Clear();
        }
        public void SetDownloadComplete()
        {
            DownloadComplete(this, EventArgs.Empty);
        }
        /// <summary>
        /// Clears the table only when a lines array is present, then keys each row by name, so
        /// duplicate names keep the last row. String values come out of JsonValue.ToString with
        /// quotes, which are stripped. A row missing a field throws; it is logged and skipped while
        /// the remaining rows still load.
        /// </summary>
        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonArray obj_TradeInfo = (JsonArray)obj_currency["lines"];

            if (obj_TradeInfo != null)
            {
                TradeInfo.Clear();
                foreach (JsonValue jv in obj_TradeInfo)
                {
                    try
                    {
                        TradeInfo r = new TradeInfo();
                        r.icon = FindEnd(jv["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        r.name = jv["name"].ToString().Replace("\"", "").Trim();
                        // Unique item names get the base type appended, so "Foo" on base "Bar" is
                        // stored as "Foo Bar".
                        if (find_Type == FIND_TYPE.UNIQUE_ITEM)
                        {
                            r.name += " " + jv["baseType"].ToString().Replace("\"", "").Trim();
                        }
                        r.chaosValue = jv["chaosValue"].ToString().Replace("\"", "").Trim();
                        r.exaltedValue = jv["exaltedValue"].ToString().Replace("\"", "").Trim();
                        r.sparkline = jv["sparkline"].ToString().Replace("\"", "").Trim();
                        r.value1 = "";
                        r.value2 = "";
                        r.value3 = "";
                        r.findType = find_Type;
                        TradeInfo[r.name] = r;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts src just after the first occurrence of strEnd, so "a.png?v=2" with ".png" gives
        /// "a.png". Returns an empty string when strEnd is absent.
        /// </summary>
        string FindEnd(string src, string strEnd)
        {
            string ret = "";
            int nIndex = src.IndexOf(strEnd, 0);
            if (nIndex < 0) return ret;
            nIndex += strEnd.Length;
            ret = src.Substring(0, nIndex);
            return ret;
        }
        /// <summary>
        /// Splits the query on commas and drops empty pieces. Keeps the rows whose FindText accepts
        /// those pieces and returns them with the highest chaos value first.
        /// </summary>
        public List<TradeInfo> FindItem(string str)
        {
            string[] items = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var q = from x in TradeInfo.Values
                    where (x.FindText(items))
                    orderby x.GetChaos() descending
                    select x;
            List<TradeInfo> items2 = new List<TradeInfo>();
            foreach (TradeInfo x in q)
            {
                items2.Add(x);
            }
            return items2;
        }
    }
}
