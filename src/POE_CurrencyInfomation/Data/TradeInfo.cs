/*
 * Holds one priced entry as strings. Helpers read its chaos and exalted values as numbers, and
 * FindText hides entries whose sparkline shows no data before it matches search terms against the
 * entry's display name.
 */
using System;
using System.Globalization;
using System.Json;

namespace POE_CurrencyInfomation.Data
{
    public class TradeInfo
    {
        public string icon;
        public string name;
        public string chaosValue;
        public string exaltedValue;
        public string sparkline;
        public FIND_TYPE findType;
        public string value1;
        public string value2;
        public string value3;
        /// <summary>
        /// Here and in GetExalted, null or unparsable text yields 0. Thousands separators are
        /// accepted, so "1,234.5" gives 1234.5.
        /// </summary>
        public float GetChaos()
        {
            float fVAL = 0;
            float.TryParse(this.chaosValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fVAL);
            return fVAL;
        }
        public float GetExalted()
        {
            float fVAL = 0;
            float.TryParse(this.exaltedValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fVAL);
            return fVAL;
        }
        /// <summary>
        /// An entry is rejected, even for an empty search, when its sparkline contains "data: [],
        /// totalChange: 0", or contains both "null" and "totalChange: 0". Otherwise matching
        /// follows the same all-terms rule as CurrencyTradeInfo.FindText, using the name MainData
        /// resolves for name and findType.
        /// </summary>
        public bool FindText(string[] txts)
        {
            bool b = false;
            bool bvis = true;
            if (this.sparkline.IndexOf("data: [], totalChange: 0") >= 0)
            {
                bvis = false;
            }
            if (this.sparkline.IndexOf("null") >= 0 && this.sparkline.IndexOf("totalChange: 0") >= 0)
            {
                bvis = false;
            }

            if (!bvis)
            {
                return b;
            }
            if (string.IsNullOrWhiteSpace(string.Concat(txts)))
            {
                b = true;
            }
            else
            {
                string cmpstr = POE_CurrencyInfomation.Data.SingleTone<MainData>.Instance.GetName(this.name, this.findType);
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
                            break;
                        }
                    }
                }
            }
            return b;
        }

    }

}
