/*
 * Holds fragment price data parsed from one overview JSON payload: details keyed by id and trade
 * lines keyed by display name. SetRealTimeInfo reads the "currencyDetails" and "lines" arrays,
 * turning each field into a string by stripping quotes, and skips any entry whose reading throws.
 * FindItem filters the trade lines by comma-separated search terms and sorts them by receive
 * value. DownloadComplete starts with an empty handler, so SetDownloadComplete never invokes a
 * null delegate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System;
using System.Json;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_RealTime_Fragment
    {
        public event EventHandler DownloadComplete = (e, v) =>
        {
        };
        public void SetDownloadComplete()
        {
            DownloadComplete(this, EventArgs.Empty);
        }

        public Dictionary<string, FragmentDetailInfo> DetailInfo = new Dictionary<string, FragmentDetailInfo>();
        public Dictionary<string, FragmentTradeInfo> TradeInfo = new Dictionary<string, FragmentTradeInfo>();

        public void DataClear()
        {
            DetailInfo.Clear(); ;
            TradeInfo.Clear();
        }

        public void SetRealTimeInfo(JsonValue obj_currency)
        {
            JsonArray obj_return = (JsonArray)obj_currency["currencyDetails"];
            JsonArray obj_TradeInfo = (JsonArray)obj_currency["lines"];
            if (obj_return != null)
            {
                foreach (JsonValue jv in obj_return)
                {
                    try
                    {
                        FragmentDetailInfo r = new FragmentDetailInfo();
                        // The icon keeps only the text up to and including the first ".png" and
                        // becomes empty if that text is absent.
                        r.icon = FindEnd(jv["icon"].ToString().Replace("\"", "").Trim(), ".png");
                        r.id = jv["id"].ToString().Replace("\"", "").Trim();
                        r.name = jv["name"].ToString().Replace("\"", "").Trim();
                        r.poeTradeId = jv["poeTradeId"].ToString().Replace("\"", "").Trim();
                        // Details are not cleared here, so ids from earlier payloads persist, and
                        // a repeated id overwrites the earlier entry.
                        DetailInfo[r.id] = r;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

            if (obj_TradeInfo != null)
            {
                // Trade lines are replaced wholesale, but only when the payload contains a "lines"
                // array; names missing from the new payload disappear.
                TradeInfo.Clear();
                foreach (JsonValue jv in obj_TradeInfo)
                {
                    try
                    {
                        FragmentTradeInfo r = new FragmentTradeInfo();
                        r.chaosEquivalent = jv["chaosEquivalent"].ToString().Replace("\"", "").Trim();
                        r.currencyTypeName = jv["currencyTypeName"].ToString().Replace("\"", "").Trim();
                        r.detailsId = jv["detailsId"].ToString().Replace("\"", "").Trim();
                        r.lowConfidencePaySparkLine = jv["lowConfidencePaySparkLine"].ToString().Replace("\"", "").Trim();
                        r.lowConfidenceReceiveSparkLine = jv["lowConfidenceReceiveSparkLine"].ToString().Replace("\"", "").Trim();
                        // GetTrade returns null when any of its fields fails to read, so a stored
                        // line can have a null pay or receive.
                        r.pay = GetTrade(jv["pay"]);
                        r.paySparkLine = jv["paySparkLine"].ToString().Replace("\"", "").Trim();
                        r.receive = GetTrade(jv["receive"]);
                        r.receiveSparkLine = jv["receiveSparkLine"].ToString().Replace("\"", "").Trim();
                        TradeInfo[r.currencyTypeName] = r;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

        }
        Trade_Fragment GetTrade(JsonValue val)
        {
            Trade_Fragment r = new Trade_Fragment();
            try
            {
                r.count = val["count"].ToString().Replace("\"", "").Trim();
                r.data_point_count = val["data_point_count"].ToString().Replace("\"", "").Trim();
                r.get_currency_id = val["get_currency_id"].ToString().Replace("\"", "").Trim();
                r.id = val["id"].ToString().Replace("\"", "").Trim();
                string tmpValue = val["includes_secondary"].ToString().Replace("\"", "").Trim();
                // If parsing fails, includes_secondary stays false.
                bool.TryParse(tmpValue, out r.includes_secondary);
                r.league_id = val["league_id"].ToString().Replace("\"", "").Trim();
                r.pay_currency_id = val["pay_currency_id"].ToString().Replace("\"", "").Trim();
                r.sample_time_utc = val["sample_time_utc"].ToString().Replace("\"", "").Trim();
                // The invariant culture makes the decimal point parse the same on every device
                // locale.
                r.value = double.Parse(val["value"].ToString().Replace("\"", "").Trim(), CultureInfo.InvariantCulture);
            }
            catch
            {
                r = null;
            }
            return r;
        }
        /// <summary>
        /// Example: "img/a.png?w=1" with ".png" gives "img/a.png".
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
        public List<FragmentTradeInfo> FindItem(string str)
        {
            // An empty or all-comma query yields no terms, and FindText then matches every line.
            string[] items = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var q = from x in TradeInfo.Values
                    where (x.FindText(items))
                    orderby (x.receive != null ? x.receive.value : 0) descending
                    select x;
            List<FragmentTradeInfo> items2 = new List<FragmentTradeInfo>();
            foreach (FragmentTradeInfo x in q)
            {
                items2.Add(x);
            }
            return items2;
        }
    }

    public class FragmentDetailInfo
    {
        public string icon;
        public string id;
        public string name;
        public string poeTradeId;
    }
    public class FragmentTradeInfo
    {
        public string chaosEquivalent;
        public string currencyTypeName;
        public string detailsId;
        public string lowConfidencePaySparkLine;
        public string lowConfidenceReceiveSparkLine;
        public Trade_Fragment pay;
        public string paySparkLine;
        public Trade_Fragment receive;
        public string receiveSparkLine;
        public FIND_TYPE findType;

        public bool FindText(string[] txts)
        {
            bool b = false;
            // Every non-blank term must appear in the localized name (AND), compared
            // case-insensitively. Example: "ex, orb" matches only names containing both "ex" and
            // "orb".
            if (string.IsNullOrWhiteSpace(string.Concat(txts))) b = true;
            else
            {
                string strLang = SingleTone<MainData>.Instance.GetName(currencyTypeName, findType);
                foreach (string s in txts)
                {
                    if (string.IsNullOrWhiteSpace(s)) continue;
                    if (strLang.ToLower().IndexOf(s.Trim().ToLower()) >= 0) b = true;
                    else
                    {
                        b = false;
                        break;
                    }
                }
            }
            return b;
        }
    }
    public class Trade_Fragment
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
