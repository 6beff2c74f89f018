/*
 * Downloads market price data for one league from a price-listing web API and passes each JSON
 * payload to its own per-category holder object. Init can clear all holders first, aborts live
 * threads from an earlier call, then builds one background thread per category. Each thread
 * retries its download every 100 ms until it gets parsed JSON, and stores the result only if no
 * later Init has started. GetApiUrl maps a category to a request URL whose host the POE_NINJA_URL
 * environment variable can replace. GetJsonDownload performs a blocking GET and parses the body,
 * returning null on any failure.
 */
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc
    {
        /// <summary>
        /// Filled by the first thread Init starts, which keeps calling LeagueInfo.Init until the
        /// list holds at least one league.
        /// </summary>
        public PoeNinjaProc_GetLeagues LeagueInfo = new PoeNinjaProc_GetLeagues();
        public PoeNinjaProc_RealTime_Currency RealTime_Currency_Info = new PoeNinjaProc_RealTime_Currency();
        public PoeNinjaProc_RealTime_Fragment RealTime_Fragment_Info = new PoeNinjaProc_RealTime_Fragment();
        /// <summary>
        /// Several categories share the same holder type, but each field is a separate instance, so
        /// their dictionaries never mix.
        /// </summary>
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Incubator_Info = new PoeNinjaProc_RealTime_TradeInfo();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Scarab_Info = new PoeNinjaProc_RealTime_TradeInfo();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Fossil_Info = new PoeNinjaProc_RealTime_TradeInfo();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Resonator_Info = new PoeNinjaProc_RealTime_TradeInfo();
        public PoeNinjaProc_RealTime_TradeInfo_Map RealTime_Essence_Info = new PoeNinjaProc_RealTime_TradeInfo_Map();
        public PoeNinjaProc_RealTime_TradeInfo_Card RealTime_Card_Info = new PoeNinjaProc_RealTime_TradeInfo_Card();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Prophecy_Info = new PoeNinjaProc_RealTime_TradeInfo();
        public PoeNinjaProc_RealTime_TradeInfo_Map RealTime_Map_Info = new PoeNinjaProc_RealTime_TradeInfo_Map();
        public PoeNinjaProc_RealTime_TradeInfo_Map RealTime_UniqueMap_Info = new PoeNinjaProc_RealTime_TradeInfo_Map(FIND_TYPE.UNIQUE_ITEM);
        public PoeNinjaProc_RealTime_TradeInfo_SkillGem RealTime_SkillGem_Info = new PoeNinjaProc_RealTime_TradeInfo_SkillGem();
        public PoeNinjaProc_RealTime_TradeInfo_BaseType RealTime_BaseType_Info = new PoeNinjaProc_RealTime_TradeInfo_BaseType();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_UniqueJewel_Info = new PoeNinjaProc_RealTime_TradeInfo(FIND_TYPE.UNIQUE_ITEM);
        public PoeNinjaProc_RealTime_TradeInfo_Unique RealTime_Unique_Flask_Info = new PoeNinjaProc_RealTime_TradeInfo_Unique();
        public PoeNinjaProc_RealTime_TradeInfo_Unique RealTime_Unique_Weapon_Info = new PoeNinjaProc_RealTime_TradeInfo_Unique();
        public PoeNinjaProc_RealTime_TradeInfo_Unique RealTime_Unique_Armour_Info = new PoeNinjaProc_RealTime_TradeInfo_Unique();
        public PoeNinjaProc_RealTime_TradeInfo_Unique RealTime_Unique_Accessory_Info = new PoeNinjaProc_RealTime_TradeInfo_Unique();
        public PoeNinjaProc_RealTime_TradeInfo RealTime_Beast_Info = new PoeNinjaProc_RealTime_TradeInfo();
        /// <summary>
        /// Holds the threads from the most recent Init; the next Init aborts the live ones and
        /// empties the list before adding new threads.
        /// </summary>
        List<System.Threading.Thread> _ThreadList = new List<System.Threading.Thread>();
        /// <summary>
        /// Generation counter; each Init increments it and its threads capture the new value, so a
        /// thread stores data only while its captured value still matches. Example: the first Init
        /// sets 1, a second Init sets 2, and a run-1 thread that finishes afterwards sees 1 != 2
        /// and discards its payload.
        /// </summary>
        int _InitCount = 0;
        public PoeNinjaProc()
        {
            // Adds a process-wide certificate check that accepts a server only when there are no
            // SSL policy errors; the delegate is static, so every instance constructed appends one
            // more handler.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// Returns as soon as the threads are started, so holders fill in asynchronously. With
        /// bDelete false, old values stay readable until each new download overwrites them.
        /// </summary>
        public void Init(bool bDelete = false)
        {
            // Abort 는 기다리지 않으므로, 이전 Init 의 스레드가 받은 데이터는 넣지 않습니다.
            int count = ++_InitCount;
            // Clearing runs on the calling thread before old threads are aborted, so an old thread
            // may still write until its generation check fails.
            if (bDelete) DataClear();
            //데이터 불러오기...
            foreach (System.Threading.Thread v in _ThreadList)
            {
                if (v != null && v.IsAlive)
                {
                    try
                    {
                        // Abort only requests termination; any exception it raises is logged and
                        // the loop moves on to the next thread.
                        v.Abort();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
            // Only the references are dropped here; a thread still unwinding keeps running, which
            // the generation check inside each lambda accounts for.
            _ThreadList.Clear();
            //시간 측정
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // Read once and captured by every lambda, so a league change in the config during
            // downloads does not affect this run.
            string league = SingleTone<MainData>.Instance.Config.League;
            // 리그 정보...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                // This loop has no generation check and no limit; it keeps calling LeagueInfo.Init
                // every 100 ms until the list is non-empty or the thread is aborted.
                while (LeagueInfo.Leagues.Count <= 0)
                {
                    LeagueInfo.Init();
                    Java.Lang.Thread.Sleep(100);
                }
            }));
            //화폐 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                // GetJsonDownload returns null on any network, status or parse error, so this
                // repeats every 100 ms until it succeeds or the thread is aborted; the sleep also
                // runs once after a success.
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.CURRENCY, league));
                    Java.Lang.Thread.Sleep(100);
                }

                // SetRealTimeInfo must run before SetDownloadComplete so that anything reacting to
                // the completion event already sees the filled dictionaries.
                if (obj != null && count == _InitCount)
                {
                    RealTime_Currency_Info.SetRealTimeInfo(obj);
                    RealTime_Currency_Info.SetDownloadComplete();
                }
            }));
            //파편류 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // Same retry, check and store sequence as the currency thread, feeding the
                    // fragment holder.
                    obj = GetJsonDownload(GetApiUrl(API_URL.FRAGMENT, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Fragment_Info.SetRealTimeInfo(obj);
                    RealTime_Fragment_Info.SetDownloadComplete();
                }
            }));
            //인큐베이터 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // The incubator, scarab, fossil and resonator threads all use the generic item
                    // overview request with a different type value.
                    obj = GetJsonDownload(GetApiUrl(API_URL.INCUBATOR, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Incubator_Info.SetRealTimeInfo(obj);
                    RealTime_Incubator_Info.SetDownloadComplete();
                }
            }));
            //성물 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.SCARAB, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Scarab_Info.SetRealTimeInfo(obj);
                    RealTime_Scarab_Info.SetDownloadComplete();
                }
            }));
            //화석 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.FOSSIL, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Fossil_Info.SetRealTimeInfo(obj);
                    RealTime_Fossil_Info.SetDownloadComplete();
                }
            }));
            //공진기 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.RESONATOR, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Resonator_Info.SetRealTimeInfo(obj);
                    RealTime_Resonator_Info.SetDownloadComplete();
                }
            }));
            //정수 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // Essence data is parsed by the same holder type that the two map categories
                    // use.
                    obj = GetJsonDownload(GetApiUrl(API_URL.ESSENCE, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Essence_Info.SetRealTimeInfo(obj);
                    RealTime_Essence_Info.SetDownloadComplete();
                }
            }));
            //점술 카드 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // Divination cards have a dedicated holder type, separate from the generic
                    // trade holder.
                    obj = GetJsonDownload(GetApiUrl(API_URL.DIVINATION_CARD, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Card_Info.SetRealTimeInfo(obj);
                    RealTime_Card_Info.SetDownloadComplete();
                }
            }));
            //선견 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.PROPHECY, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Prophecy_Info.SetRealTimeInfo(obj);
                    RealTime_Prophecy_Info.SetDownloadComplete();
                }
            }));
            //지도 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.MAPS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Map_Info.SetRealTimeInfo(obj);
                    RealTime_Map_Info.SetDownloadComplete();
                }
            }));
            //유니크 지도 정보 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // The unique map holder was constructed with FIND_TYPE.UNIQUE_ITEM, unlike the
                    // plain map holder.
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_MAPS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_UniqueMap_Info.SetRealTimeInfo(obj);
                    RealTime_UniqueMap_Info.SetDownloadComplete();
                }
            }));
            //스킬 보석 가져 오기...
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.SKILLGEM, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_SkillGem_Info.SetRealTimeInfo(obj);
                    RealTime_SkillGem_Info.SetDownloadComplete();
                }
            }));
            //기본 재료 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.BASETYPE, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_BaseType_Info.SetRealTimeInfo(obj);
                    RealTime_BaseType_Info.SetDownloadComplete();
                }
            }));
            //유니크 보석 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // Unique jewels use the generic holder type, constructed with
                    // FIND_TYPE.UNIQUE_ITEM.
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_JEWELS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_UniqueJewel_Info.SetRealTimeInfo(obj);
                    RealTime_UniqueJewel_Info.SetDownloadComplete();
                }
            }));
            //유니크 플라스크 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    // The flask, weapon, armour and accessory threads share one unique-item holder
                    // type, each with its own instance.
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_FLASKS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Unique_Flask_Info.SetRealTimeInfo(obj);
                    RealTime_Unique_Flask_Info.SetDownloadComplete();
                }
            }));
            //유니크 무기 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_WEAPONS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Unique_Weapon_Info.SetRealTimeInfo(obj);
                    RealTime_Unique_Weapon_Info.SetDownloadComplete();
                }
            }));
            //유니크 방어구 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_ARMOURS, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Unique_Armour_Info.SetRealTimeInfo(obj);
                    RealTime_Unique_Armour_Info.SetDownloadComplete();
                }
            }));
            //유니크 악세사리 아이템
            _ThreadList.Add(new System.Threading.Thread(() =>
            {
                JsonValue obj = null;
                while (obj == null)
                {
                    obj = GetJsonDownload(GetApiUrl(API_URL.UNIQUE_ACCESSORIES, league));
                    Java.Lang.Thread.Sleep(100);
                }

                if (obj != null && count == _InitCount)
                {
                    RealTime_Unique_Accessory_Info.SetRealTimeInfo(obj);
                    RealTime_Unique_Accessory_Info.SetDownloadComplete();
                }
            }));

            // Threads are marked as background so they do not keep the process alive at exit; none
            // is started until the whole list is built.
            foreach (System.Threading.Thread v in _ThreadList)
            {
                v.IsBackground = true;
                v.Start();
            }

            // The elapsed time covers only building and starting the threads; the downloads
            // themselves continue after Init returns.
            long milliseconds = stopWatch.ElapsedMilliseconds;
            stopWatch.Stop();
            Console.WriteLine("화폐 정보 읽어 온 시간 => " + milliseconds.ToString() + " mSec");
        }

        /// <summary>
        /// Empties every holder, including the beast holder, by calling each one's own DataClear.
        /// </summary>
        void DataClear()
        {
            RealTime_Currency_Info.DataClear();
            RealTime_Fragment_Info.DataClear();
            RealTime_Incubator_Info.DataClear();
            RealTime_Scarab_Info.DataClear();
            RealTime_Fossil_Info.DataClear();
            RealTime_Resonator_Info.DataClear();
            RealTime_Essence_Info.DataClear();
            RealTime_Card_Info.DataClear();
            RealTime_Prophecy_Info.DataClear();
            RealTime_Map_Info.DataClear();
            RealTime_UniqueMap_Info.DataClear();
            RealTime_SkillGem_Info.DataClear();
            RealTime_BaseType_Info.DataClear();
            RealTime_UniqueJewel_Info.DataClear();
            RealTime_Unique_Flask_Info.DataClear();
            RealTime_Unique_Weapon_Info.DataClear();
            RealTime_Unique_Armour_Info.DataClear();
            RealTime_Unique_Accessory_Info.DataClear();
            RealTime_Beast_Info.DataClear();
        }

        /// <summary>
        /// The league string is appended to the query exactly as given. A mode with no matching
        /// case leaves the URL empty, and GetJsonDownload then returns null for it.
        /// </summary>
        string GetApiUrl(API_URL mode, string reague)
        {
            string url = string.Empty;
            switch (mode)
            {
                case API_URL.CURRENCY:
                    url = "https://poe.ninja/api/Data/GetCurrencyOverview?league=" + reague;
                    break;

                case API_URL.FRAGMENT:
                    url = "https://poe.ninja/api/Data/GetFragmentOverview?league=" + reague;
                    break;

                case API_URL.INCUBATOR:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Incubator";
                    break;

                case API_URL.SCARAB:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Scarab";
                    break;

                case API_URL.FOSSIL:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Fossil";
                    break;

                case API_URL.RESONATOR:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Resonator";
                    break;

                case API_URL.ESSENCE:
                    url = "https://poe.ninja/api/Data/GetEssenceOverview?league=" + reague;
                    break;

                case API_URL.DIVINATION_CARD:
                    url = "https://poe.ninja/api/Data/GetDivinationCardsOverview?league=" + reague;
                    break;

                case API_URL.PROPHECY:
                    url = "https://poe.ninja/api/Data/GetProphecyOverview?league=" + reague;
                    break;

                case API_URL.SKILLGEM:
                    url = "https://poe.ninja/api/Data/GetSkillgemOverview?league=" + reague;
                    break;

                case API_URL.BASETYPE:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=BaseType";
                    break;

                case API_URL.HELMET_ENCHANT:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=HelmetEnchant";
                    break;

                case API_URL.UNIQUE_MAPS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueMap";
                    break;

                case API_URL.MAPS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Map";
                    break;

                case API_URL.UNIQUE_JEWELS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueJewel";
                    break;

                case API_URL.UNIQUE_FLASKS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueFlask";
                    break;

                case API_URL.UNIQUE_WEAPONS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueWeapon";
                    break;

                case API_URL.UNIQUE_ARMOURS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueArmour";
                    break;

                case API_URL.UNIQUE_ACCESSORIES:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=UniqueAccessory";
                    break;

                case API_URL.BEASTS:
                    url = "https://poe.ninja/api/data/itemoverview?league=" + reague + "&type=Beast";
                    break;
            }
            // Swaps the default host prefix for the POE_NINJA_URL environment variable when it is
            // set, keeping the path and query unchanged; when unset, the default host replaces
            // itself.
            return url.Replace("https://poe.ninja", Environment.GetEnvironmentVariable("POE_NINJA_URL") ?? "https://poe.ninja");
        }
        /// <summary>
        /// Returns null for an empty URL or for any exception, whether from connecting, the 10 s
        /// timeout, an error status (which GetResponse throws as a WebException), or JSON parsing.
        /// </summary>
        JsonValue GetJsonDownload(string url)
        {
            JsonValue root = null;
            if (string.IsNullOrEmpty(url)) return root;
            try
            {
                string strResponse = string.Empty;
                HttpWebRequest webReqGet = (HttpWebRequest)WebRequest.Create(url);
                webReqGet.Method = "GET";
                webReqGet.Timeout = 10000;
                using (HttpWebResponse res = (HttpWebResponse)webReqGet.GetResponse())
                {
                    // Only the status code is logged; the body is read regardless.
                    Console.WriteLine(res.StatusCode);
                    using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                        strResponse = sr.ReadToEnd();
                }
                // Parsing happens after the response and reader are disposed, because the whole
                // body has already been copied into strResponse.
                root = JsonValue.Parse(strResponse);
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return root;
        }
    }
}
