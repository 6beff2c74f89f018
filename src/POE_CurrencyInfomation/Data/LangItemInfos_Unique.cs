/*
 * Translates unique item names between languages and builds icon and detail-page links from a
 * table loaded from XML. LoadXmlStream fills a dictionary keyed by each entry's key. Every lookup
 * then scans the stored entries for the first one whose key, image link or any localized name
 * equals the given text exactly, and reads the wanted field from it. Until a load succeeds the
 * table is empty, and lookups return their defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace POE_CurrencyInfomation.Data
{
    public class LangItemInfos_Unique
    {
        /// <summary>
        /// Keyed by UniqueItemLang.key; during loading, a later entry with the same key replaces an
        /// earlier one.
        /// </summary>
        Dictionary<string, UniqueItemLang> mUniqueLangItems = new Dictionary<string, UniqueItemLang>();

        public LangItemInfos_Unique()
        {

        }

        /// <summary>
        /// Returns the matching entry's name in the requested language, or the input text unchanged
        /// when no entry matches or the language has no case below. For example, text equal to an
        /// entry's Name_US, asked for with LANGUAGE.KR, yields that entry's Name_KR.
        /// </summary>
        public string GetName(LANGUAGE lang, string str)
        {
            string ret = str;
            IEnumerable<UniqueItemLang> foundItem = mUniqueLangItems.Values.Where(x => x.IsExists(str));

            UniqueItemLang unique = null;
            // Takes only the first match in dictionary enumeration order; later matches are
            // ignored.
            foreach (UniqueItemLang found in foundItem)
            {
                unique = found;
                break;
            }


            if (unique != null)
            {
                switch (lang)
                {
                    case LANGUAGE.KR:
                        ret = unique.Name_KR;
                        break;
                    case LANGUAGE.US:
                        ret = unique.Name_US;
                        break;
                    case LANGUAGE.TW:
                        ret = unique.Name_TW;
                        break;
                    case LANGUAGE.RU:
                        ret = unique.Name_RU;
                        break;
                    case LANGUAGE.BR:
                        ret = unique.Name_BR;
                        break;
                    case LANGUAGE.TH:
                        ret = unique.Name_TH;
                        break;
                    case LANGUAGE.FR:
                        ret = unique.Name_FR;
                        break;
                    case LANGUAGE.DE:
                        ret = unique.Name_DE;
                        break;
                    case LANGUAGE.SP:
                        ret = unique.Name_SP;
                        break;
                    default:
                        break;
                }
            }


            return ret;
        }
        /// <summary>
        /// Gives the matching entry's image link, or an empty string when nothing matches.
        /// </summary>
        public string GetIconUrl(string str)
        {
            string ret = string.Empty;
            IEnumerable<UniqueItemLang> foundItem = mUniqueLangItems.Values.Where(x => x.IsExists(str));

            UniqueItemLang unique = null;
            foreach (UniqueItemLang found in foundItem)
            {
                unique = found;
                break;
            }

            if (unique != null)
                ret = unique.ImgUrl;

            return ret;
        }
        /// <summary>
        /// Builds the detail-page link as the language's base address followed by the entry key, so
        /// key "Foo" with FR gives the French base plus "Foo". Returns an empty string when nothing
        /// matches or when the key contains ".png".
        /// </summary>
        public string GetDetailUrl(string str, LANGUAGE lang)
        {
            string ret = string.Empty;
            IEnumerable<UniqueItemLang> foundItem = mUniqueLangItems.Values.Where(x => x.IsExists(str));

            UniqueItemLang unique = null;
            foreach (UniqueItemLang found in foundItem)
            {
                unique = found;
                break;
            }


            if (unique != null)
            {
                if (unique.key.LastIndexOf(".png") >= 0)
                    return ret;
                else
                    ret = GetUrl(lang) + unique.key;
            }


            return ret;
        }

        /// <summary>
        /// Maps each language to its path segment on the item database site; KR and any unlisted
        /// value fall back to the Korean segment. If the POEDB_URL environment variable is set, its
        /// value replaces the host part and keeps the language segment, so host plus "/us/" becomes
        /// that value plus "/us/".
        /// </summary>
        private string GetUrl(LANGUAGE lang)
        {
            string BASE_URL = string.Empty;
            switch (lang)
            {
                case LANGUAGE.TW:
                    BASE_URL = "https://poedb.tw/tw/";
                    break;
                case LANGUAGE.US:
                    BASE_URL = "https://poedb.tw/us/";
                    break;
                case LANGUAGE.RU:
                    BASE_URL = "https://poedb.tw/ru/";
                    break;
                case LANGUAGE.BR:
                    BASE_URL = "https://poedb.tw/pt/";
                    break;
                case LANGUAGE.TH:
                    BASE_URL = "https://poedb.tw/th/";
                    break;
                case LANGUAGE.FR:
                    BASE_URL = "https://poedb.tw/fr/";
                    break;
                case LANGUAGE.DE:
                    BASE_URL = "https://poedb.tw/de/";
                    break;
                case LANGUAGE.SP:
                    BASE_URL = "https://poedb.tw/sp/";
                    break;
                default:
                    BASE_URL = "https://poedb.tw/kr/";
                    break;
            }
            
            return BASE_URL.Replace("https://poedb.tw", Environment.GetEnvironmentVariable("POEDB_URL") ?? "https://poedb.tw");
        }
        /// <summary>
        /// Parses the stream as a serialized List&lt;UniqueItemLang&gt;, with DTDs prohibited and
        /// no external resolver. The old table is cleared only after deserializing succeeds, so a
        /// parse error leaves the previous entries in place. Any exception is written to the
        /// console and not rethrown.
        /// </summary>
        public void LoadXmlStream(Stream stream)
        {
            try
            {
                XmlSerializer d = new XmlSerializer(typeof(List<UniqueItemLang>));
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                List<UniqueItemLang> languages;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    languages = d.Deserialize(reader) as List<UniqueItemLang>;
                }

                mUniqueLangItems.Clear();

                foreach (UniqueItemLang language in languages)
                {
                    mUniqueLangItems[language.key] = language;
                }
            }
            catch(Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
    }

    [Serializable]
    public class UniqueItemLang
    {
        public string key = "";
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

        public UniqueItemLang()
        {
        }
        public UniqueItemLang(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Null or whitespace text never matches, which also stops empty default fields from
        /// matching. Otherwise it compares exactly and case-sensitively against the key, the image
        /// link and all nine localized names.
        /// </summary>
        public bool IsExists(string str)
        {
            bool exists = false;

            if (string.IsNullOrWhiteSpace(str)) return exists;

            if (str.Equals(key)
                || str.Equals(ImgUrl)
                || str.Equals(Name_KR)
                || str.Equals(Name_US)
                || str.Equals(Name_TW)
                || str.Equals(Name_RU)
                || str.Equals(Name_BR)
                || str.Equals(Name_TH)
                || str.Equals(Name_FR)
                || str.Equals(Name_DE)
                || str.Equals(Name_SP)
                )
                exists = true;

            return exists;
        }
    }
}
