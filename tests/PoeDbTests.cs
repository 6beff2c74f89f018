/*
 * Each test gets a fresh data folder served by a TestServer. POEDB_URL and POE_NINJA_URL point at
 * it and are removed again in Dispose. The poedb reader's FindItem returns null while it starts a
 * background download, and the result is read once IsDownloading drops. The league reader's Init
 * reads index.html from the same server. Two unique entries are loaded: one whose page a test
 * writes, and one that never gets a page.
 */
using System;
using System.IO;
using System.Threading;
using POE_CurrencyInfomation.Data;
using Xunit;

namespace POE_CurrencyInfomation.Tests
{
    // poedb's unique item pages and poe.ninja's league list, downloaded from stubs/server.
    public class PoeDbTests : IDisposable
    {
        MainData mMain = SingleTone<MainData>.Instance;
        string mData = Directory.CreateTempSubdirectory().FullName;
        TestServer mServer;

        public PoeDbTests()
        {
            mServer = new TestServer(mData);
            Environment.SetEnvironmentVariable("POEDB_URL", mServer.Url);
            Environment.SetEnvironmentVariable("POE_NINJA_URL", mServer.Url);
            mMain.Config.Language = LANGUAGE.US;
            mMain.UniqueLangItems.LoadXmlStream(ParserTests.Xml("<ArrayOfUniqueItemLang>"
                + "<UniqueItemLang><key>Kaoms_Heart</key><ImgUrl>http://img/kaom.png</ImgUrl><Name_US>Kaom's Heart Glorious Plate</Name_US></UniqueItemLang>"
                + "<UniqueItemLang><key>No_Page</key><Name_US>No Page Leather Belt</Name_US></UniqueItemLang></ArrayOfUniqueItemLang>"));
        }

        /// <summary>
        /// The first lookup must return null and start a download. The helper then waits up to 10
        /// seconds for the download to end before looking again.
        /// </summary>
        PoeItem FindAfterDownload(UniqueItemProcess_POE_DB poeDb, string name)
        {
            Assert.Null(poeDb.FindItem(name));
            Assert.True(poeDb.IsDownloading);
            Assert.True(SpinWait.SpinUntil(() => !poeDb.IsDownloading, 10000));
            return poeDb.FindItem(name);
        }

        [Fact]
        public void FindItem_DownloadsThePageOnceAndKeepsItsBodyLines()
        {
            Directory.CreateDirectory(Path.Combine(mData, "us"));
            // The page mixes \r\n, blank and space-only lines, tags and entities. Only the
            // non-empty body lines are kept, with tags removed, entities decoded and leading
            // spaces kept.
            File.WriteAllText(Path.Combine(mData, "us", "Kaoms_Heart"),
                "<html><head><title>Kaom</title></head>\n<body class=\"x\">\n<div>Requires Level: 68</div>\r\n\n<div>Glorious <b>Plate</b></div>\n   \n<p> +500 to maximum Life &amp; &#39;more&#39;</p>\n</body></html>");
            UniqueItemProcess_POE_DB poeDb = new UniqueItemProcess_POE_DB();

            PoeItem item = FindAfterDownload(poeDb, "Kaom's Heart Glorious Plate");
            Assert.Equal("Kaom's Heart Glorious Plate", item.Name);
            Assert.Equal(new[] { "Requires Level: 68", "Glorious Plate", " +500 to maximum Life & 'more'" }, item.Descriptions);
            Assert.Equal("http://img/kaom.png", item.ImagePath);

            // Once the page is deleted, the same object still comes back and no new download
            // starts, so a found page is kept in memory.
            File.Delete(Path.Combine(mData, "us", "Kaoms_Heart"));
            Assert.Same(item, poeDb.FindItem("Kaom's Heart Glorious Plate"));
            Assert.False(poeDb.IsDownloading);
        }

        [Fact]
        public void FindItem_FailedDownload_StoresNothingAndTriesAgain()
        {
            UniqueItemProcess_POE_DB poeDb = new UniqueItemProcess_POE_DB();

            // No_Page has no file on the server, so nothing is stored and the second lookup in the
            // helper starts another download.
            Assert.Null(FindAfterDownload(poeDb, "No Page Leather Belt"));
            Assert.True(poeDb.IsDownloading);
        }

        [Fact]
        public void Leagues_HomePageWithoutLeagueList_GivesNoLeagues()
        {
            // The page names a league but not under window.leagues, so Init finds none and never
            // raises DownloadComplete.
            File.WriteAllText(Path.Combine(mData, "index.html"), "<html><script>window.other = [{\"name\":\"Standard\",}];</script></html>");
            PoeNinjaProc_GetLeagues leagues = new PoeNinjaProc_GetLeagues();
            bool complete = false;
            leagues.DownloadComplete += (sender, e) => complete = true;

            leagues.Init();
            Assert.Empty(leagues.Leagues);
            Assert.False(complete);
        }

        [Fact]
        public void Leagues_LastNameNotFollowedByQuoteComma_StopsWithTheNamesBeforeIt()
        {
            // Standard is followed by a quote and a comma, and Hardcore by a quote and a brace.
            File.WriteAllText(Path.Combine(mData, "index.html"), "<script>window.leagues = [{\"name\":\"Standard\",\"url\":\"standard\"},{\"name\":\"Hardcore\"}];</script>");
            PoeNinjaProc_GetLeagues leagues = new PoeNinjaProc_GetLeagues();

            // Init runs on a background thread with a 10 second join, so a reader that never
            // stopped fails the test instead of hanging the run.
            Thread init = new Thread(leagues.Init) { IsBackground = true };
            init.Start();
            Assert.True(init.Join(10000));
            Assert.Equal(new[] { "Standard" }, leagues.Leagues);
        }

        public void Dispose()
        {
            mServer.Dispose();
            Environment.SetEnvironmentVariable("POEDB_URL", null);
            Environment.SetEnvironmentVariable("POE_NINJA_URL", null);
        }
    }
}
