/*
 * Parses a currency JSON object into two dictionaries and filters them for search. SetRealTimeInfo
 * reads the "currencyDetails" array into DetailInfo, keyed by id, and the "lines" array into
 * TradeInfo, keyed by currencyTypeName. GetTrade builds the pay and receive sides of each line,
 * and FindEnd trims the icon strings. FindItem splits a comma-separated query and returns the
 * matching TradeInfo entries sorted by receive value. SetDownloadComplete raises DownloadComplete
 * only when a caller invokes it; SetRealTimeInfo does not call it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Json;

using Android.OS;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_RealTime_Currency
    {
        /// <summary>
        /// Starts with an empty handler, so SetDownloadComplete can invoke it without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event EventHandler DownloadComplete = delegate { };

        /// <summary>
        /// Keyed by detail id. SetRealTimeInfo adds or overwrites entries but never removes them,
        /// so only DataClear empties it.
        /// </summary>
        public Dictionary<string, CurrencyDetailInfo> DetailInfo = new Dictionary<string, CurrencyDetailInfo>();
        /// <summary>
        /// Keyed by currencyTypeName and rebuilt from scratch on each SetRealTimeInfo call that
        /// carries a "lines" array.
        /// </summary>
        public Dictionary<string, CurrencyTradeInfo> TradeInfo = new Dictionary<string, CurrencyTradeInfo>();

        public PoeNinjaProc_RealTime_Currency()
        {

        }
		
        public void DataClear()
        {
            this.DetailInfo.Clear();
            this.TradeInfo.Clear();
        }

        public void SetDownloadComplete()
        {
            this.DownloadComplete(this, EventArgs.Empty);    //event 발생
        }

        /// <summary>
        /// Each entry is parsed in its own try block, so a malformed entry is logged and skipped
        /// while the rest still load. ToString on a JSON string value returns it with its quotes,
        /// which is why every field strips '"' before trimming.
        /// </summary>
        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonArray currencyDetails = (JsonArray)obj_currency["currencyDetails"];
            JsonArray lines = (JsonArray)obj_currency["lines"];

            if (currencyDetails != null)
            {
                foreach (var v in currencyDetails)
                {
                    try
                    {
                        CurrencyDetailInfo info = new CurrencyDetailInfo();
                        // Cuts the icon text just after the first ".png", so "a/b.png?x=1" becomes
                        // "a/b.png". Without ".png" the icon is an empty string.
                        info.icon = this.FindEnd(v["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        info.id = v["id"].ToString().Replace("\"", "").Trim();
                        info.name = v["name"].ToString().Replace("\"", "").Trim();
                        info.poeTradeId = v["poeTradeId"].ToString().Replace("\"", "").Trim();
                        // A repeated id replaces the earlier entry rather than failing.
                        this.DetailInfo[info.id] = info;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }                   
                }
            }

            if (lines != null)
            {
                // Cleared only when "lines" is present, so a response without it keeps the
                // previous trade data.
                this.TradeInfo.Clear();
                foreach (var v in lines)
                {
                    try
                    {
                        CurrencyTradeInfo info = new CurrencyTradeInfo();
                        info.chaosEquivalent = v["chaosEquivalent"].ToString().Replace("\"", "").Trim();
                        info.currencyTypeName = v["currencyTypeName"].ToString().Replace("\"", "").Trim();
                        info.detailsId = v["detailsId"].ToString().Replace("\"", "").Trim();
                        info.lowConfidencePaySparkLine = v["lowConfidencePaySparkLine"].ToString().Replace("\"", "").Trim();
                        info.lowConfidenceReceiveSparkLine = v["lowConfidenceReceiveSparkLine"].ToString().Replace("\"", "").Trim();
                        // pay and receive may be null when GetTrade fails, and the entry is still
                        // stored.
                        info.pay = GetTrade(v["pay"]);
                        info.paySparkLine = v["paySparkLine"].ToString().Replace("\"", "").Trim();
                        info.receive = GetTrade(v["receive"]);
                        info.receiveSparkLine = v["receiveSparkLine"].ToString().Replace("\"", "").Trim();
                        // When two lines share a currencyTypeName, only the later one is kept.
                        this.TradeInfo[info.currencyTypeName] = info;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

        }

        /// <summary>
        /// Any missing key or unparsable value makes the whole Trade null instead of partly filled,
        /// so callers must check pay and receive for null.
        /// </summary>
        private Trade GetTrade(JsonValue val)
        {
            Trade receive = new Trade();
            try
            {
                receive.count = val["count"].ToString().Replace("\"", "").Trim();
                receive.data_point_count = val["data_point_count"].ToString().Replace("\"", "").Trim();
                receive.get_currency_id = val["get_currency_id"].ToString().Replace("\"", "").Trim();
                receive.id = val["id"].ToString().Replace("\"", "").Trim();
                
                string includes_secondary = val["includes_secondary"].ToString().Replace("\"", "").Trim();
                // Any text other than "true" or "false" (case-insensitive) leaves
                // includes_secondary false.
                bool.TryParse(includes_secondary, out receive.includes_secondary);
                receive.league_id = val["league_id"].ToString().Replace("\"", "").Trim();
                receive.pay_currency_id = val["pay_currency_id"].ToString().Replace("\"", "").Trim();
                receive.sample_time_utc = val["sample_time_utc"].ToString().Replace("\"", "").Trim();

                // The invariant culture makes "0.25" parse as a quarter regardless of the device
                // locale.
                receive.value = double.Parse(val["value"].ToString().Replace("\"", "").Trim(), CultureInfo.InvariantCulture);
            }
            catch
            {
                receive = null;
            }
            return receive;
        }

        /// <summary>
        /// Returns src up to and including the first strEnd, or an empty string when strEnd does
        /// not occur.
        /// </summary>
        private string FindEnd(string src, string strEnd)
        {
            string st = "";
            int en = src.IndexOf(strEnd, 0);
            if (en < 0)
            {
                return st;
            }
            en = en + strEnd.Length;
            st = src.Substring(0, en);

            return st;
        }

        /// <summary>
        /// Splits the query on commas, keeps the entries whose FindText accepts every term, and
        /// orders them by receive value, highest first. A null receive sorts as 0. An empty query
        /// matches, and returns, every entry.
        /// </summary>
        public List<CurrencyTradeInfo> FindItem(string str)
        {
            char[] ch = { ',' };
            string[] items = str.Split(ch, StringSplitOptions.RemoveEmptyEntries);
            var rList = (from x in this.TradeInfo.Values where x.FindText(items) orderby (x.receive != null ? x.receive.value : 0) descending select x).ToList();
            List<CurrencyTradeInfo> sList = new List<CurrencyTradeInfo>();
            foreach (var x in rList)
            {
                sList.Add(x);
            }
            return sList;
        }


    }

    public class CurrencyDetailInfo
    {
        public string icon;
        public string id;
        public string name;
        public string poeTradeId;
    }
    public class CurrencyTradeInfo
    {
        public string chaosEquivalent;
        public string currencyTypeName;
        public string detailsId;
        public string lowConfidencePaySparkLine;
        public string lowConfidenceReceiveSparkLine;
        public Trade pay;
        public string paySparkLine;
        public Trade receive;
        public string receiveSparkLine;
        public FIND_TYPE findType;
        /// <summary>
        /// Returns true when all the terms are blank. Otherwise it returns true only if every
        /// non-blank term, trimmed and lower-cased, is a substring of the lower-cased name that
        /// MainData's GetName returns for currencyTypeName and findType. For "chaos, orb", both
        /// "chaos" and "orb" must appear, and blank terms are skipped.
        /// </summary>
        public bool FindText(string[] txts)
        {
            bool b = false;
            if (string.IsNullOrWhiteSpace(string.Concat(txts)))
            {
                b = true;
            }
            else
            {
                string cmpstr = POE_CurrencyInfomation.Data.SingleTone<MainData>.Instance.GetName(this.currencyTypeName, this.findType);
                foreach (var v in txts)
                {
                    if (!string.IsNullOrWhiteSpace(v))
                    {
                        if (cmpstr.ToLower().IndexOf(v.Trim().ToLower()) >= 0)
                        {
                            b = true;
                        }
                        else
                        {
                            b = false;
                            // One miss decides the result, so the later terms are not checked.
                            break;
                        }
                    }
                }
            }
            return b;
        }

    }
    public class Trade
    {
        public string count;
        public string data_point_count;
        public string get_currency_id;
        public string id;
        public bool includes_secondary;
        public string league_id;
        public string pay_currency_id;
        public string sample_time_utc;
        public double value;
    }
}
