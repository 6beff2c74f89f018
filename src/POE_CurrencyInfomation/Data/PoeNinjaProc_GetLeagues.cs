/*
 * Downloads the poe.ninja home page and pulls league names out of the script array that follows
 * "window.leagues = [". It does this with plain string searching, not JSON parsing. Init stores
 * the names in Leagues and raises DownloadComplete only when at least one was found. A failed
 * request or a missing marker leaves Leagues empty and raises nothing. The POE_NINJA_URL
 * environment variable, when set, replaces the default home address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace POE_CurrencyInfomation.Data
{
    public class PoeNinjaProc_GetLeagues
    {
        /// <summary>
        /// An empty delegate lets the event be raised with no subscribers.
        /// </summary>
        public event EventHandler DownloadComplete = delegate { };
        public void SetDownloadComplete() { DownloadComplete(this, EventArgs.Empty); }

        public List<string> Leagues = new List<string>();

        public PoeNinjaProc_GetLeagues()
        { }

        /// <summary>
        /// Replaces Leagues outright, so names from an earlier call are discarded.
        /// </summary>
        public void Init()
        {
            Leagues = GetLeaguesDownload();
            if(Leagues.Count > 0)
            {
                SetDownloadComplete();
            }
        }

        private List<string> GetLeaguesDownload()
        {
            List<string> list = new List<string>();

            string urlHome = Environment.GetEnvironmentVariable("POE_NINJA_URL") ?? "https://poe.ninja";
            try
            {
                string contents = string.Empty;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(urlHome);
                req.Method = "GET";
                req.Timeout = 10000;
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    Console.WriteLine(resp.StatusCode);
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        contents = sr.ReadToEnd();

                        string strFind = "window.leagues = [";

                        // Without the array marker there is nothing to scan, and the empty list is
                        // returned.
                        if (CheckItem(contents, strFind) < 0) return list;

                        string strStart = strFind;
                        string strEnd = "]";

                        // Narrows the text to what lies between the marker and the first "]", so
                        // names outside the array are never picked up.
                        string find = FindStartEnd(ref contents, strStart, strEnd);

                        strFind = "\"name\":\"";

                        // Each pass takes the text after "name":" up to the next `",` and cuts
                        // find up to that terminator. For find =
                        // {"name":"Standard","url":"s"},{"name":"Hardcore",...}, the first pass
                        // yields Standard and the second Hardcore. The loop ends when no marker
                        // remains.
                        while(CheckItem(find, strFind) >= 0)
                        {
                            string strItem = FindStartEnd(ref find, strFind, "\",");
                            // The continue still makes progress because FindStartEnd has already
                            // removed the consumed marker from find.
                            if (string.IsNullOrWhiteSpace(strItem)) continue;
                            list.Add(strItem.Trim());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return list;
        }


        private int CheckItem(string src, string strStart)
        {
            int posS = src.IndexOf(strStart);
            return posS;
        }

        /// <summary>
        /// Returns the text between the first strStart and the next strEnd after it, and shortens
        /// src in place. On success src is cut to start at strEnd; when strEnd is missing it is cut
        /// just past strStart. When strStart is absent, src is left unchanged and the result is
        /// empty.
        /// </summary>
        private string FindStartEnd(ref string src, string strStart, string strEnd)
        {
            string result = "";

            int posS = src.IndexOf(strStart, 0);
            if (posS < 0) return result;

            posS = posS + strStart.Length;
            int posE = src.IndexOf(strEnd, posS);

            if (posE < 0)
            {
                src = src.Remove(0, posS);
                return result;
            }

            // For example, src = a"name":"X",b with strStart "name":" and strEnd ", gives "X" and
            // leaves src as ",b.
            result = src.Substring(posS, posE - posS);
            src = src.Remove(0, posE);
            return result;
        }
    }
}
