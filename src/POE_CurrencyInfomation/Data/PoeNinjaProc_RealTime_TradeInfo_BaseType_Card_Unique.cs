/*
 * Turns the "lines" array of a market JSON answer into TradeInfo rows, using three parallel
 * classes: one for base-type items, one whose FIND_TYPE the caller chooses (CURRENCY by default),
 * and one for unique items. In each class, SetRealTimeInfo clears the public TradeInfo dictionary
 * and refills it, one entry per line under a composite key. FindItem later filters that dictionary
 * by comma-separated search terms and orders the matches by chaos value, highest first.
 * SetDownloadComplete is separate and only raises DownloadComplete, so the caller decides when
 * listeners learn of new data. FindEnd and FindItem are identical in all three classes, so a
 * change to one must be repeated in the others.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_RealTime_TradeInfo_BaseType
    {
        public Dictionary<string, TradeInfo> TradeInfo = new Dictionary<string, TradeInfo>();

        public PoeNinjaProc_RealTime_TradeInfo_BaseType()
        {
        }

        public void DataClear()
        {
            TradeInfo.Clear();
        }

        /// <summary>
        /// The empty delegate lets the event be raised with no subscribers without a
        /// NullReferenceException; the other two classes do the same.
        /// </summary>
        public event EventHandler DownloadComplete = delegate { };

        public void SetDownloadComplete()
        {
            DownloadComplete(this, EventArgs.Empty);
        }

        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonValue Items = obj_currency;

            // The cast and the indexing sit outside the try below, so a failure here escapes to
            // the caller. A null lines value leaves the existing entries in place.
            JsonArray LineArrays = (JsonArray)Items["lines"];
            if (LineArrays != null)
            {
                // Clearing first means entries absent from the new answer disappear, and lines
                // that fail below are missing rather than kept from the old data.
                TradeInfo.Clear();

                foreach (JsonValue Line in LineArrays)
                {
                    // A failure on one line, such as a null field whose ToString call throws,
                    // drops only that line and writes the message to the console.
                    try
                    {
                        TradeInfo tradeInfo = new TradeInfo();
                        tradeInfo.icon = FindEnd(Line["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        tradeInfo.name = Line["name"].ToString().Replace("\"", "").Trim();
                        tradeInfo.chaosValue = Line["chaosValue"].ToString().Replace("\"", "").Trim();
                        tradeInfo.exaltedValue = Line["exaltedValue"].ToString().Replace("\"", "").Trim();
                        // The sparkline is kept as the whole JSON text of that value with every
                        // quote removed, not as parsed numbers.
                        tradeInfo.sparkline = Line["sparkline"].ToString().Replace("\"", "").Trim();
                        // A level of 68 gives value1 "Lv : 68", and this text is also part of the
                        // key.
                        tradeInfo.value1 = "Lv : " + Line["levelRequired"].ToString().Replace("\"", "").Trim();

                        // A null variant yields an empty value2 instead of throwing in the
                        // ToString call.
                        if (Line["variant"] == null)
                            tradeInfo.value2 = "";
                        else
                        {
                            string variant = Line["variant"].ToString().Replace("\"", "").Trim();
                            tradeInfo.value2 = variant;
                        }
                        // value3 is not set for base types, so it keeps whatever value TradeInfo
                        // starts with.
                        tradeInfo.findType = FIND_TYPE.BASE_ITEM;

                        // Name, level text and variant form the key, e.g. "Name_Lv : 68_Variant".
                        // A later line with the same three overwrites the earlier one through the
                        // indexer instead of throwing as Add would.
                        string key = $"{tradeInfo.name}_{tradeInfo.value1}_{tradeInfo.value2}";
                        TradeInfo[key] = tradeInfo;
                    }
                    catch (Exception ep)
                    {
                        System.Console.WriteLine(ep.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns src up to and including the first occurrence of strEnd, or an empty string when
        /// strEnd does not occur; "a.png.png" with ".png" gives "a.png".
        /// </summary>
        string FindEnd(string src, string strEnd)
        {
            string ret = "";
            int end_pos = src.IndexOf(strEnd, 0);
            if (end_pos < 0) return ret;

            end_pos += strEnd.Length;

            ret = src.Substring(0, end_pos);

            return ret;
        }

        /// <summary>
        /// Commas split the search text and empty pieces are dropped, so "a,,b" gives two terms;
        /// each row's FindText decides whether it matches.
        /// </summary>
        public List<TradeInfo> FindItem(string str)
        {
            char[] delimiterChars = { ',' };
            string[] items = str.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            IOrderedEnumerable<TradeInfo> instance = TradeInfo.Values.Where(x => x.FindText(items)).OrderByDescending(x => x.GetChaos());
            List<TradeInfo> list = new List<TradeInfo>();
            // The loop runs the deferred query once, so the returned list does not change if the
            // dictionary is refilled afterwards.
            foreach (TradeInfo obj in instance)
            {
                list.Add(obj);
            }
            return list;
        }
    }

    public class PoeNinjaProc_RealTime_TradeInfo_Card
    {
        /// <summary>
        /// Set once by the constructor, CURRENCY unless given, and stamped on every row this
        /// instance parses.
        /// </summary>
        FIND_TYPE find_Type;

        public Dictionary<string, TradeInfo> TradeInfo = new Dictionary<string, TradeInfo>();

        public PoeNinjaProc_RealTime_TradeInfo_Card(FIND_TYPE type = FIND_TYPE.CURRENCY)
        {
            find_Type = type;
        }

        public void DataClear()
        {
            TradeInfo.Clear();
        }

        public event EventHandler DownloadComplete = delegate { };

        public void SetDownloadComplete()
        {
            DownloadComplete(this, EventArgs.Empty);
        }

        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonValue Items = obj_currency;

            JsonArray LineArrays = (JsonArray)Items["lines"];
            if (LineArrays != null)
            {
                TradeInfo.Clear();

                foreach (JsonValue Line in LineArrays)
                {
                    try
                    {
                        TradeInfo tradeInfo = new TradeInfo();
                        tradeInfo.icon = FindEnd(Line["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        tradeInfo.name = Line["name"].ToString().Replace("\"", "").Trim();
                        tradeInfo.chaosValue = Line["chaosValue"].ToString().Replace("\"", "").Trim();
                        tradeInfo.exaltedValue = Line["exaltedValue"].ToString().Replace("\"", "").Trim();
                        tradeInfo.sparkline = Line["sparkline"].ToString().Replace("\"", "").Trim();
                        // Stack size takes the place of the level, e.g. "Stack : 10". Because
                        // value2 and value3 are always empty, the key reduces to name and stack
                        // text, such as "Name_Stack : 10__".
                        tradeInfo.value1 = "Stack : " + Line["stackSize"].ToString().Replace("\"", "").Trim();
                        tradeInfo.value2 = "";
                        tradeInfo.value3 = "";
                        tradeInfo.findType = find_Type;

                        string key = $"{tradeInfo.name}_{tradeInfo.value1}_{tradeInfo.value2}_{tradeInfo.value3}";
                        TradeInfo[key] = tradeInfo;
                    }
                    catch (Exception ep)
                    {
                        System.Console.WriteLine(ep.Message);
                    }
                }
            }
        }

        string FindEnd(string src, string strEnd)
        {
            string ret = "";
            int end_pos = src.IndexOf(strEnd, 0);
            if (end_pos < 0) return ret;

            end_pos += strEnd.Length;

            ret = src.Substring(0, end_pos);

            return ret;
        }

        public List<TradeInfo> FindItem(string str)
        {
            char[] delimiterChars = { ',' };
            string[] items = str.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            IOrderedEnumerable<TradeInfo> instance = TradeInfo.Values.Where(x => x.FindText(items)).OrderByDescending(x => x.GetChaos());
            List<TradeInfo> list = new List<TradeInfo>();
            foreach (TradeInfo obj in instance)
            {
                list.Add(obj);
            }
            return list;
        }
    }

    public class PoeNinjaProc_RealTime_TradeInfo_Unique
    {
        public event EventHandler DownloadComplete = delegate { };
        public Dictionary<string, TradeInfo> TradeInfo = new Dictionary<string, TradeInfo>();

        public PoeNinjaProc_RealTime_TradeInfo_Unique()
        {
        }

        public void DataClear()
        {
            TradeInfo.Clear();
        }

        public void SetDownloadComplete()
        {
            DownloadComplete(this, EventArgs.Empty);
        }

        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonValue Items = obj_currency;

            JsonArray LineArrays = (JsonArray)Items["lines"];
            if (LineArrays != null)
            {
                TradeInfo.Clear();

                foreach (JsonValue Line in LineArrays)
                {
                    try
                    {
                        TradeInfo tradeInfo = new TradeInfo();
                        tradeInfo.icon = FindEnd(Line["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        tradeInfo.name = Line["name"].ToString().Replace("\"", "").Trim();
                        // Unique rows join name and base type with a space, so "Name" and "Base"
                        // give "Name Base". Two uniques that share a name but not a base therefore
                        // get different keys.
                        tradeInfo.name = tradeInfo.name + " " + Line["baseType"].ToString().Replace("\"", "").Trim();
                        tradeInfo.chaosValue = Line["chaosValue"].ToString().Replace("\"", "").Trim();
                        tradeInfo.exaltedValue = Line["exaltedValue"].ToString().Replace("\"", "").Trim();
                        tradeInfo.sparkline = Line["sparkline"].ToString().Replace("\"", "").Trim();
                        tradeInfo.value1 = "Lv : " + Line["levelRequired"].ToString().Replace("\"", "").Trim();

                        tradeInfo.value2 = "";
                        tradeInfo.value3 = "";
                        tradeInfo.findType = FIND_TYPE.UNIQUE_ITEM;

                        string key = $"{tradeInfo.name}_{tradeInfo.value1}_{tradeInfo.value2}_{tradeInfo.value3}";
                        TradeInfo[key] = tradeInfo;
                    }
                    catch (Exception ep)
                    {
                        System.Console.WriteLine(ep.Message);
                    }
                }
            }
        }

        string FindEnd(string src, string strEnd)
        {
            string ret = "";
            int end_pos = src.IndexOf(strEnd, 0);
            if (end_pos < 0) return ret;

            end_pos += strEnd.Length;

            ret = src.Substring(0, end_pos);

            return ret;
        }

        public List<TradeInfo> FindItem(string str)
        {
            char[] delimiterChars = { ',' };
            string[] items = str.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            IOrderedEnumerable<TradeInfo> instance = TradeInfo.Values.Where(x => x.FindText(items)).OrderByDescending(x => x.GetChaos());
            List<TradeInfo> list = new List<TradeInfo>();
            foreach (TradeInfo obj in instance)
            {
                list.Add(obj);
            }
            return list;
        }
    }
}
