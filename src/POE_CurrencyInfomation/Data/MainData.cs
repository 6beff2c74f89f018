/*
 * Acts as the application's shared hub. It owns the configuration, the four localized name tables,
 * the unique-item and poe.ninja processors, and the events through which toast messages and
 * unique-item views reach the UI. Init loads Config.xml from local application data and then
 * subscribes to configuration changes, so each later change rewrites the file. GetName and the
 * other language helpers route a request to the right table, or pick Korean or English text,
 * according to the configured language. GetWebDownload offers a simple synchronous HTTP GET that
 * returns the body as text.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace POE_CurrencyInfomation.Data
{
    public class MainData : SingleTone<MainData>
    {
        private ConfigInfo mConfig = new ConfigInfo();
        private UniqueItemProcess_POE_DB mPoeDb = new UniqueItemProcess_POE_DB();
        private LangItemInfos_Currency mCurrencyLangItems = new LangItemInfos_Currency();
        private LangItemInfos_SkillGem mSkillGemLangItems = new LangItemInfos_SkillGem();
        private LangItemInfos_BaseType mBasetypeLangItems = new LangItemInfos_BaseType();
        private LangItemInfos_Unique mUniqueLangItems = new LangItemInfos_Unique();

        private PoeNinjaProc mNinja = new PoeNinjaProc();

        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler<string> ToastMessageEvent = delegate { };

        public MainData()
        { }

        /// <summary>
        /// Blank or whitespace messages are dropped before any subscriber sees them.
        /// </summary>
        public void ToastMessage(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg)) return;

            ToastMessageEvent(this, msg);
        }


        public event EventHandler<PoeItem> UniqueItemView = delegate { };
        /// <summary>
        /// Raised as given, with no check on item.
        /// </summary>
        public void ShowUniqueItem(PoeItem item)
        {
            UniqueItemView(this, item);
        }

        /// <summary>
        /// The order matters: LoadConfigFile replaces Config with the deserialized instance, so
        /// subscribing afterwards attaches the handler to the object actually in use. If the load
        /// fails, the default instance is kept and is the one subscribed.
        /// </summary>
        public void Init()
        {
            LoadConfigFile();

            mConfig.ConfigValueChanged += ConfigChanged;
        }

        public void InitNinjaData(bool bDelete = false)
        {
            Ninja.Init(bDelete);
        }

        /// <summary>
        /// Writes the whole configuration whenever a change arrives whose sender is a non-blank
        /// string. A null or non-string sender is ignored.
        /// </summary>
        private void ConfigChanged(object sender, EventArgs e)
        {
            string strKey = sender as string;

            if (string.IsNullOrWhiteSpace(strKey)) return;

            SaveConfigFile();
        }

        /// <summary>
        /// Synchronous GET with a 10000 ms timeout that reads the whole body as text. A null or
        /// empty URL, network errors and responses the platform raises as WebException all yield an
        /// empty string, so an empty result covers both failure and an empty body.
        /// </summary>
        public string GetWebDownload(string url)
        {
            string strResult = string.Empty;

            if (string.IsNullOrEmpty(url)) return strResult;

            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.Timeout = 10000;
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    Console.WriteLine(resp.StatusCode);
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strResult = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return strResult;
        }

        /// <summary>
        /// The setter swaps the instance without moving the ConfigValueChanged subscription, which
        /// is why Init subscribes only after loading.
        /// </summary>
        public ConfigInfo Config { get => mConfig; set => mConfig = value; }
        public UniqueItemProcess_POE_DB PoeDb { get => mPoeDb; set => mPoeDb = value; }
        public LangItemInfos_Currency CurrencyLangItems { get => mCurrencyLangItems; set => mCurrencyLangItems = value; }
        public LangItemInfos_SkillGem SkillGemLangItems { get => mSkillGemLangItems; set => mSkillGemLangItems = value; }
        public LangItemInfos_BaseType BasetypeLangItems { get => mBasetypeLangItems; set => mBasetypeLangItems = value; }
        public LangItemInfos_Unique UniqueLangItems { get => mUniqueLangItems; set => mUniqueLangItems = value; }
        public PoeNinjaProc Ninja { get => mNinja; set => mNinja = value; }

        /// <summary>
        /// Returns Korean UI text when the configured language is KR and English for every other
        /// language. An id with no case returns an empty string.
        /// </summary>
        public string GetStringLanguage(STRING_ID id)
        {
            string str = "";

            switch (id)
            {
                case STRING_ID.FIND_WORD:
                    str = Config.Language == LANGUAGE.KR ? "[ 검색어 입력 ] " : "[ Search word ] ";
                    break;
                case STRING_ID.FIND_EX:
                    str = Config.Language == LANGUAGE.KR ? "(여러개의 단어는 콤마[,]로 구분하세요)" : "(Multiple words separated by commas[,])";
                    break;
                case STRING_ID.FIND_WORD_HINT:
                    str = Config.Language == LANGUAGE.KR ? "여기에 검색어를 입력하세요." : "Enter search word here.";
                    break;
                case STRING_ID.REBOT_RESET:
                    str = Config.Language == LANGUAGE.KR ? "재시작 시 데이터 다시 받기" : "Initialize on restart";
                    break;
                case STRING_ID.APP_INFO:
                    str = Config.Language == LANGUAGE.KR ? "앱 정보" : "App Info";
                    break;
                case STRING_ID.APP_INFO_DESC:
                    if (Config.Language == LANGUAGE.KR)
                    {
                        str = " 패스오브엑자일의 유니크 아이템만 검색 되도록 만들어진 프로그램 입니다.\r\n 데이터가 정상적으로 나오지 않는 부분도 있으니, 참고용으로만 사용해 주세요~ ^^";
                    }
                    else
                    {
                        str = " This program is designed to search only Unique items in Path of Exile.\r\n Some of the data are not normally available, so please use it as a reference only. ^^";
                    }
                    break;
                case STRING_ID.INIT_OK:
                    str = Config.Language == LANGUAGE.KR ? "데이터 초기화 완료" : "Data Initialization Complete";
                    break;
                case STRING_ID.INIT_OK_DESC:
                    if (Config.Language == LANGUAGE.KR)
                    {
                        str = "저장된 데이터가 삭제 되었습니다. 이제 앱을 재 시작하면, 새로운 데이터가 다운 받아 집니다.";
                    }
                    else
                    {
                        str = "Saved data has been deleted. Now when you restart the app, new data is downloaded.";
                    }
                    break;
                case STRING_ID.CATEGORY:
                    str = Config.Language == LANGUAGE.KR ? "아이템 분류" : "Item Category";
                    break;
                case STRING_ID.PLEASE_INITIALIZE:
                    str = Config.Language == LANGUAGE.KR ? "'재시작 시 데이터 다시 받기'를 실행 하여 주세요." : "Please, Run 'Initialize on restart'";
                    break;
                case STRING_ID.CORRUPT:
                    str = Config.Language == LANGUAGE.KR ? "타락" : "Corrupt";
                    break;
                case STRING_ID.ERROR_FIND:
                    if (Config.Language == LANGUAGE.KR)
                    {
                        str = "에러! 데이터를 찾을 수 없습니다.";
                    }
                    else
                    {
                        str = "Error! No data found.";
                    }
                    break;
                case STRING_ID.DOWNLOADING:
                    if (Config.Language == LANGUAGE.KR)
                    {
                        str = "기다려주세요. 다운로드 중입니다.";
                    }
                    else
                    {
                        str = "Please wait. Downloading.";
                    }
                    break;
            }
            return str;
        }

        /// <summary>
        /// Passes the configured language to the unique-item table.
        /// </summary>
        public string GetUniqueDetail(string name)
        {
            string result = string.Empty;
            result = UniqueLangItems.GetDetailUrl(name, Config.Language);
            return result;
        }

        /// <summary>
        /// Picks the table for the given type and translates into the configured language. A type
        /// with no case returns an empty string rather than the input.
        /// </summary>
        public string GetName(string str, FIND_TYPE type)
        {
            LANGUAGE lang = Config.Language;
            string result = string.Empty;
            switch (type)
            {
                case FIND_TYPE.CURRENCY:
                    result = CurrencyLangItems.GetName(lang, str);
                    break;
                case FIND_TYPE.SKILL_GEM:
                    result = SkillGemLangItems.GetName(lang, str);
                    break;
                case FIND_TYPE.BASE_ITEM:
                    result = BasetypeLangItems.GetName(lang, str);
                    break;
                case FIND_TYPE.UNIQUE_ITEM:
                    result = UniqueLangItems.GetName(lang, str);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Korean label only for KR; every other language gets the English word.
        /// </summary>
        public string GetPay()
        {
            LANGUAGE lang = Config.Language;

            if (lang != LANGUAGE.KR)
                return "Pay";

            return "주는 것";
        }

        public string GetGet()
        {
            LANGUAGE lang = Config.Language;

            if (lang != LANGUAGE.KR)
                return "Get";

            return "받는 것";
        }

        /// <summary>
        /// Icon of the currency record keyed "exa", or empty if it is absent.
        /// </summary>
        public string GetExaltedUrl()
        {
            return CurrencyLangItems.GetIconExalted();
        }

        public string GetChaosUrl()
        {
            return CurrencyLangItems.GetIconChaos();
        }

        /// <summary>
        /// The same per-user path is used for both saving and loading.
        /// </summary>
        public string GetConfigPath()
        {
            var directory = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var path = Path.Combine(directory, "Config.xml");
            return path;
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so the new XML fully replaces the old.
        /// Write errors are logged rather than thrown.
        /// </summary>
        public void SaveConfigFile()
        {
            DateTime dtStart = DateTime.Now;
            string strPath = GetConfigPath();

            try
            {
                using (FileStream file = new FileStream(strPath, FileMode.Create))
                {
                    XmlSerializer serial = new XmlSerializer(typeof(ConfigInfo));
                    serial.Serialize(file, Config);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("File Save Failed. (" + strPath + ") => " + e.Message);
            }
            // Ticks are 100 ns each, so dividing by 10000 gives whole milliseconds; for example,
            // 25,000 ticks becomes 2 ms after integer division.
            long loadTime = ((DateTime.Now.Ticks - dtStart.Ticks) / 10000);

            Console.WriteLine("파일 저장 시간 => " + loadTime + " mSec");
        }

        /// <summary>
        /// A missing or unreadable file is logged and Config keeps its current instance, so a first
        /// run goes on with defaults.
        /// </summary>
        public void LoadConfigFile()
        {
            DateTime dtStart = DateTime.Now;
            string strPath = GetConfigPath();
            try
            {
                using (FileStream file = new FileStream(strPath, FileMode.Open))
                {
                    XmlSerializer serial = new XmlSerializer(typeof(ConfigInfo));
                    Config = serial.Deserialize(file) as ConfigInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("File Load Failed. (" + strPath + ") => " + e.Message);
            }
            long loadTime = ((DateTime.Now.Ticks - dtStart.Ticks) / 10000);

            Console.WriteLine("파일 로드 시간 => " + loadTime + " mSec");
        }
    }

}
