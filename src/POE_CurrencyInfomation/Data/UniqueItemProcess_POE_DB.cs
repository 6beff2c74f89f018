/*
 * Caches poedb item pages by name, each parsed into a PoeItem. FindItem answers from the cache
 * under a lock on the dictionary. On a miss with a URL and no download running, it starts a
 * background thread and returns null at once, so a later call gets the item. The thread fetches
 * the page through MainData, turns its body into text lines with GetPoeItem and stores the result
 * under the same lock.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace POE_CurrencyInfomation.Data
{
    public class UniqueItemProcess_POE_DB
    {
        private Dictionary<string, PoeItem> mItems = new Dictionary<string, PoeItem>();
        private volatile bool mIsDownloading = false;

        public bool IsDownloading { get => mIsDownloading; }

        /// <summary> * 받아 둔 아이템을 돌려줍니다. 없으면 poedb 페이지를 백그라운드로 받기 시작하고 null 을 돌려줍니다.
        /// </summary>
        public PoeItem FindItem(string name)
        {
            lock (mItems)
            {
                if (mItems.ContainsKey(name)) return mItems[name];
            }

            MainData main = SingleTone<MainData>.Instance;
            string url = main.GetUniqueDetail(name);
            // While any download runs, a miss for another name returns null and is not queued.
            if (mIsDownloading || string.IsNullOrEmpty(url)) return null;

            mIsDownloading = true;
            Thread thread = new Thread(() =>
            {
                PoeItem item = GetPoeItem(name, main.GetWebDownload(url));
                if (item != null)
                {
                    lock (mItems) mItems[name] = item;
                }
                // The flag is cleared even when parsing gives null, so the next miss retries the
                // page.
                mIsDownloading = false;
            });
            thread.IsBackground = true;
            thread.Start();
            return null;
        }

        // <body> 의 글줄: 태그 제거, HTML 엔티티 변환, 빈 줄 제외 (앞 공백은 색 구분에 쓰이므로 유지)
        private PoeItem GetPoeItem(string name, string html)
        {
            Match body = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!body.Success) return null;

            PoeItem item = new PoeItem();
            item.Name = name;
            item.ImagePath = SingleTone<MainData>.Instance.UniqueLangItems.GetIconUrl(name);
            foreach (string line in Regex.Replace(body.Groups[1].Value, "<[^>]*>", "").Split('\n'))
            {
                string text = WebUtility.HtmlDecode(line).TrimEnd();
                if (!string.IsNullOrWhiteSpace(text)) item.Descriptions.Add(text);
            }
            return item;
        }
    }
}
