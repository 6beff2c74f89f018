/*
 * Keeps a table of skill-gem records loaded from an XML list and answers lookups against it. A
 * query is matched against each record's data_id, icon URL or any of its localized names. The
 * first matching record supplies the name in a requested language, or its icon URL. The gem flags
 * and Request_Lv on each record are carried along but play no part in the lookups here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace POE_CurrencyInfomation.Data
{
    public class LangItemInfos_SkillGem
    {
        /// <summary>
        /// Gems keyed by data_id; the last record with a given data_id wins during loading.
        /// </summary>
        Dictionary<string, SkillGemLang> mSkillGemItems = new Dictionary<string, SkillGemLang>();

        public LangItemInfos_SkillGem()
        {
        }

        /// <summary>
        /// Linear scan over all gems, so any language's name, the data_id or the icon URL finds the
        /// gem. With several matches, the first one enumerated is used.
        /// </summary>
        public string GetName(LANGUAGE lang, string str)
        {
            // Echoed back when no gem matches or lang has no case below.
            string result = str;
            var items = from x in mSkillGemItems.Values where x.IsExists(str) select x;

            SkillGemLang item = null;
            foreach (var i in items)
            {
                item = i;
                break;
            }

            // An empty localized name on the matched gem becomes the result as an empty string.
            if (item != null)
            {
                switch (lang)
                {
                    case LANGUAGE.KR:
                        result = item.Name_KR;
                        break;
                    case LANGUAGE.US:
                        result = item.Name_US;
                        break;
                    case LANGUAGE.TW:
                        result = item.Name_TW;
                        break;
                    case LANGUAGE.RU:
                        result = item.Name_RU;
                        break;
                    case LANGUAGE.BR:
                        result = item.Name_BR;
                        break;
                    case LANGUAGE.TH:
                        result = item.Name_TH;
                        break;
                    case LANGUAGE.FR:
                        result = item.Name_FR;
                        break;
                    case LANGUAGE.DE:
                        result = item.Name_DE;
                        break;
                    case LANGUAGE.SP:
                        result = item.Name_SP;
                        break;
                }
            }
            return result;
        }

        public string GetIconUrl(string str)
        {
            // Empty when no gem matches.
            string result = string.Empty;
            var items = from x in mSkillGemItems.Values where x.IsExists(str) select x;

            SkillGemLang item = null;
            foreach (var i in items)
            {
                item = i;
                break;
            }

            if (item != null)
            {
                result = item.ImgUrl;
            }
            return result;
        }

        /// <summary>
        /// Clears and refills the table from an XML list of SkillGemLang. Clear runs only after
        /// Deserialize succeeds, so a malformed stream is logged and the old table is kept.
        /// </summary>
        public void LoadXmlStream(Stream stream)
        {
            try
            {
                XmlSerializer serial = new XmlSerializer(typeof(List<SkillGemLang>));
                List<SkillGemLang> list = serial.Deserialize(stream) as List<SkillGemLang>;
                mSkillGemItems.Clear();
                foreach (SkillGemLang item in list)
                {
                    mSkillGemItems[item.data_id] = item;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }


    /// <summary>
    /// Serializable record filled by XmlSerializer through its public fields; string fields start
    /// empty rather than null.
    /// </summary>
    [Serializable]
    public class SkillGemLang
    {
        /// <summary>
        /// The four flags are deserialized with the record; IsExists does not consult them.
        /// </summary>
        public bool Active;
        public bool Support;
        public bool DropOnly;
        public bool Unrevealed;

        public string data_id = "";
        public string Request_Lv = "";
        public string ImgUrl = "";
        public string Name_KR = "";
        public string Name_US = "";
        public string Name_TW = "";
        public string Name_RU = "";
        public string Name_BR = "";
        public string Name_TH = "";
        public string Name_FR = "";
        public string Name_DE = "";
        public string Name_SP = "";

        public SkillGemLang() {

        }

        public SkillGemLang(string key)
        {
            data_id = key;
        }

        /// <summary>
        /// Exact, case-sensitive equality against data_id, ImgUrl and the nine names. Blank input
        /// is refused so it cannot equal the empty defaults of unset fields.
        /// </summary>
        public bool IsExists(string str)
        {
            bool result = false;

            if (string.IsNullOrWhiteSpace(str)) return result;

            if (str.Equals(data_id) ||
                str.Equals(ImgUrl) ||
                str.Equals(Name_KR) ||
                str.Equals(Name_US) ||
                str.Equals(Name_TW) ||
                str.Equals(Name_RU) ||
                str.Equals(Name_BR) ||
                str.Equals(Name_TH) ||
                str.Equals(Name_FR) ||
                str.Equals(Name_DE) ||
                str.Equals(Name_SP))
            {
                result = true;
            }
            return result;
        }
    }
}
