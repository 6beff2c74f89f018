/*
 * Each test starts the app through AppRun with a list of commands (wait, click, item, type,
 * check), then reads the printed screen blocks, where block n is the screen after the nth command.
 * The assertions look at list rows through AppRun.Rows, at dialog and toast text, and at the
 * Config.xml written into the test's own home folder. Parallel test runs are turned off for the
 * whole assembly, so tests that set environment variables or the MainData singleton do not
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace POE_CurrencyInfomation.Tests
{
    // The five jobs, each run through the main activity as stubs/host launches it, against stubs/server.
    public class JobTests
    {
        /// <summary>
        /// With no Config.xml, the first screen after the wait lists the first category in Korean
        /// names. The league dialog then lists two leagues with Standard ticked.
        /// </summary>
        [Fact]
        public void Start_ShowsDownloadedPricesAndReadsTheLeagueList()
        {
            using AppRun app = new AppRun();
            List<string> blocks = app.Run("wait 2000", "click btn_league");

            // Each row reads name | pay | get | value, and a missing pay price is shown as -.
            Assert.Equal(new[] { "불사조의 조각 | 주는 것 : - | 받는 것 : 40 | 40.0", "필멸의 슬픔 | 주는 것 : 0.11 | 받는 것 : 9 | 9.0", "황혼의 희생 | 주는 것 : 0.7 | 받는 것 : 1.5 | 1.5" }, AppRun.Rows(blocks[1]));
            // (x) marks the ticked entry; with no saved league, Standard is the ticked one.
            Assert.Contains("dialog: Select League\n  listview_dlg_lang_items: 2 rows\n    [0](x) Standard\n    [1] Hardcore\n", blocks[2]);
        }

        // category row, search box, search button, names in order, two search words, the one name they match
        public static TheoryData<int, string, string, string[], string, string> Screens => new TheoryData<int, string, string, string[], string, string>
        {
            { 0, "findString", "btnFind", new[] { "불사조의 조각", "필멸의 슬픔", "황혼의 희생" }, "조각,불사", "불사조의 조각" },
            { 1, "findString", "btnFind", new[] { "Deafening Essence of Greed | Tier : 0", "Shrieking Essence of Greed" }, "essence,SHRIEK", "Shrieking Essence of Greed" },
            { 2, "txtSearchText", "btnSearch", new[] { "Diviner's Incubator", "Skittering Incubator" }, "incubator,skit", "Skittering Incubator" },
            { 3, "txtSearchText", "btnSearch", new[] { "Gilded Ambush Scarab", "Polished Ambush Scarab" }, "AMBUSH,polished", "Polished Ambush Scarab" },
            { 4, "txtFindEdit", "btnFind", new[] { "Dense Fossil", "Pristine Fossil" }, "fossil,pristine", "Pristine Fossil" },
            { 5, "txtFindEdit", "btnFind", new[] { "Potent Chaotic Resonator", "Primitive Chaotic Resonator" }, "chaotic,primitive", "Primitive Chaotic Resonator" },
            { 6, "txtFindEdit", "btnFind", new[] { "The Queen's Sacrifice", "A Master Seeks Help" }, "master,help", "A Master Seeks Help" },
            { 7, "edt_find", "btn_find", new[] { "The Doctor | Stack : 8", "Rain of Chaos" }, "rain,chaos", "Rain of Chaos" },
            { 8, "txtFindEdit", "btnFind", new[] { "Tower Map | Tier : 15", "Strand Map | Tier : 14" }, "map,strand", "Strand Map" },
            { 9, "edt_find", "btn_find", new[] { "The Vinktar Square City Square Map", "Doryani's Machinarium Maze Map" }, "maze,doryani", "Doryani's Machinarium Maze Map" },
            { 10, "txtSearchText", "btnSearch", new[] { "Empower Support | Lv : 4 | Qt : 0 | 타락", "Enlighten Support | Lv : 3 | Qt : 0 | 100.0", "Vaal Grace" }, "support,enlighten", "Enlighten Support" },
            { 11, "txtSearchText", "btnSearch", new[] { "Opal Ring | Lv : 80 | Shaper", "Vaal Regalia | Lv : 68 | 5.0" }, "vaal,regalia", "Vaal Regalia" },
            { 12, "edt_find", "btn_find", new[] { "Watcher's Eye Prismatic Jewel", "Lethal Pride Timeless Jewel" }, "jewel,lethal", "Lethal Pride Timeless Jewel" },
            { 13, "edt_find", "btn_find", new[] { "Bottled Faith Sulphur Flask | Lv : 35", "Taste of Hate Sapphire Flask" }, "flask,hate", "Taste of Hate Sapphire Flask" },
            { 14, "txtSearch", "btnSearch", new[] { "Starforge Infernal Sword", "Windripper Imperial Bow" }, "bow,wind", "Windripper Imperial Bow" },
            { 15, "txtSearch", "btnSearch", new[] { "Shavronne's Wrappings Occultist's Vestment", "Kaom's Heart Glorious Plate" }, "plate,kaom", "Kaom's Heart Glorious Plate" },
            { 16, "txtSearch", "btnSearch", new[] { "메이지블러드 대형 허리띠", "헤드헌터 가죽 허리띠 | Lv : 40" }, "허리띠,헤드", "헤드헌터 가죽 허리띠" },
        };

        [Theory]
        [MemberData(nameof(Screens))]
        public void BrowseAndSearch_ListsInOrderAndFiltersOnAllWords(int row, string search, string button, string[] names, string words, string match)
        {
            using AppRun app = new AppRun();
            // Block 2 is the category screen, block 4 the result of the two-word search, and block
            // 6 the result with a third word, nothing, that no name contains. The words mix upper
            // and lower case, so matching must ignore case.
            List<string> blocks = app.Run("wait 1500", "item list_category " + row, $"type {search} {words}", "click " + button, $"type {search} {words},nothing", "click " + button);

            // Only the start of each row is compared, because rows append prices and other values
            // after the name with " | ".
            List<string> rows = AppRun.Rows(blocks[2]);
            Assert.Equal(names.Length, rows.Count);
            for (int i = 0; i < names.Length; i++)
                Assert.StartsWith(names[i], rows[i]);
            // The trailing " |" makes this an exact match on the name, so a longer name that only
            // starts with it would fail.
            Assert.StartsWith(match + " |", Assert.Single(AppRun.Rows(blocks[4])));
            // One word that no item has empties the list, so every word must match.
            Assert.Empty(AppRun.Rows(blocks[6]));
        }

        [Fact]
        public void ChangeLanguage_ChangesNamesHeaderAndHintAndIsRestored()
        {
            using AppRun app = new AppRun();
            // Category 16 is opened and left before the change, so block 7 checks that an already
            // visited screen also shows the new language. Entry 1 of the language dialog is the
            // one saved as US.
            List<string> blocks = app.Run("wait 1500", "item list_category 16", "item list_category 0", "click btn_language", "check listview_dlg_lang_items 1", "click btn_dlg_lang_item_sel", "item list_category 16");

            // Block 1 is the start screen after the wait, still in Korean.
            Assert.Contains("findHeader: [#FFFFFFFF][ 검색어 입력 ] ", blocks[1]);
            Assert.Contains("findHeader: [#FFFFFFFF][ Search word ] [#FFD3D3D3](Multiple words separated by commas[,])", blocks[6]);
            Assert.Contains("findString: (Enter search word here.)", blocks[6]);
            Assert.StartsWith("Fragment of the Phoenix | Pay : - | Get : 40", AppRun.Rows(blocks[6])[0]);
            // Selecting the language closes the dialog.
            Assert.DoesNotContain("dialog:", blocks[6]);
            Assert.Contains("txtFindHeader: [#FFFFFFFF][ Search word ] [#FFD3D3D3](Multiple words separated by commas[,])", blocks[7]);
            Assert.Contains("txtSearch: (Enter search word here.)", blocks[7]);
            // The choice is saved as US in Config.xml in the test's home folder.
            Assert.Contains("<Language>US</Language>", File.ReadAllText(app.ConfigPath));

            // A second run in the same home folder reads that file, so its start screen is already
            // in English.
            blocks = app.Run("wait 1500");
            Assert.Contains("[ Search word ]", blocks[0]);
            Assert.StartsWith("Fragment of the Phoenix", AppRun.Rows(blocks[1])[0]);
        }

        [Fact]
        public void ChangeLeague_DownloadsTheOtherLeagueAndIsSaved()
        {
            using AppRun app = new AppRun();
            // Entry 1 of the league dialog is Hardcore. The last wait gives the new download time
            // to finish before block 5 is printed.
            List<string> blocks = app.Run("wait 1500", "click btn_league", "check listview_dlg_lang_items 1", "click btn_dlg_lang_item_sel", "wait 1500");

            // The same fragment gets 80 in Hardcore's data and 40 in Standard's, so this row shows
            // whose prices are on screen.
            Assert.StartsWith("불사조의 조각 | 주는 것 : - | 받는 것 : 80 | 80.0", AppRun.Rows(blocks[5])[0]);
            // The chosen league is written to Config.xml.
            Assert.Contains("<League>Hardcore</League>", File.ReadAllText(app.ConfigPath));
        }

        [Fact]
        public async Task ChangeLeague_OldLeagueStillDownloading_ShowsOnlyTheNewLeague()
        {
            // Only the league list and Hardcore's fragments are copied into a fresh data folder,
            // so Standard's fragment file is absent when the app starts.
            string sample = Path.Combine(AppContext.BaseDirectory, "data");
            string data = Directory.CreateTempSubdirectory().FullName;
            string fragments = Directory.CreateDirectory(Path.Combine(data, "api/Data/GetFragmentOverview")).FullName;
            File.Copy(Path.Combine(sample, "index.html"), Path.Combine(data, "index.html"));
            File.Copy(Path.Combine(sample, "api/Data/GetFragmentOverview/Hardcore"), Path.Combine(fragments, "Hardcore"));
            using AppRun app = new AppRun(data);
            // Standard's fragments come only after the change to Hardcore.
            Task late = Task.Delay(2500).ContinueWith(x => File.Copy(Path.Combine(sample, "api/Data/GetFragmentOverview/Standard"), Path.Combine(fragments, "Standard")));
            // The league is changed right after the 1000 ms wait, and Standard's file appears at
            // about 2500 ms. Block 5 is printed after a further 3000 ms, so it comes after that
            // file exists, and the row must still show Hardcore's 80 rather than Standard's 40.
            List<string> blocks = app.Run("wait 1000", "click btn_league", "check listview_dlg_lang_items 1", "click btn_dlg_lang_item_sel", "wait 3000");
            // Awaiting the copy task makes any failure of it show up in this test.
            await late;

            Assert.StartsWith("불사조의 조각 | 주는 것 : - | 받는 것 : 80 | 80.0", AppRun.Rows(blocks[5])[0]);
        }

        [Fact]
        public void ChangeLeague_SavedLeagueNoLongerListed_TicksNothingAndAsksForOne()
        {
            using AppRun app = new AppRun();
            // Saves a league name that the server's league list does not contain.
            app.WriteConfig("Gone", "US");
            // Select is pressed with nothing ticked. Block 3 shows a toast and the league dialog
            // is still open.
            List<string> blocks = app.Run("wait 1000", "click btn_league", "click btn_dlg_lang_item_sel");

            Assert.Contains("    [0] Standard\n    [1] Hardcore\n", blocks[2]);
            Assert.DoesNotContain("(x)", blocks[2]);
            Assert.Contains("toast: Please, Select Flag!", blocks[3]);
            Assert.Contains("dialog: Select League", blocks[3]);
        }

        [Fact]
        public void UniqueItemDetails_DownloadsThenShowsNameLinesAndColours()
        {
            using AppRun app = new AppRun();
            app.WriteConfig("Standard", "US");
            // The first tap on row 1 only starts the download and shows a toast. After the 1000 ms
            // wait, a second tap opens the detail dialog.
            List<string> blocks = app.Run("wait 1500", "item list_category 16", "item listView 1", "wait 1000", "item listView 1");

            Assert.Contains("toast: Please wait. Downloading.", blocks[3]);
            Assert.DoesNotContain("dialog:", blocks[3]);
            Assert.Contains("dialog: Headhunter Leather Belt\n  txt_item_name: Headhunter Leather Belt\n", blocks[5]);
            // Each description line gets a colour prefix: one colour for the level requirement,
            // another for the base type, and a third for the modifier lines.
            Assert.Contains("txt_item_info: [#FF7F7F7F]Requires Level: 40\n    [#FFC8C8C8]Leather Belt\n    [#FF8888FF] +25 to Strength\n    [#FF8888FF] +40 to maximum Life\n", blocks[5]);
        }

        [Fact]
        public void UniqueItemDetails_UniqueWithoutLanguageEntry_ShowsError()
        {
            string data = Directory.CreateTempSubdirectory().FullName;
            // A minimal league list naming only Standard, in the window.leagues form the league
            // reader scans.
            File.WriteAllText(Path.Combine(data, "index.html"), "window.leagues = [{\"name\":\"Standard\",}]");
            Directory.CreateDirectory(Path.Combine(data, "api/data/itemoverview/Standard"));
            // A single unique accessory named Nameless that has no entry in the unique language
            // data.
            File.WriteAllText(Path.Combine(data, "api/data/itemoverview/Standard/UniqueAccessory"),
                "{\"lines\": [{\"name\": \"Nameless\", \"baseType\": \"Gold Ring\", \"icon\": \"\", \"levelRequired\": 1, \"chaosValue\": 1, \"exaltedValue\": 0, \"sparkline\": {\"data\": [1], \"totalChange\": 1}}]}");
            using AppRun app = new AppRun(data);
            app.WriteConfig("Standard", "US");
            // Block 2 lists it by name and base type; tapping it in block 3 gives an error toast.
            List<string> blocks = app.Run("wait 1500", "item list_category 16", "item listView 0");

            Assert.StartsWith("Nameless Gold Ring", AppRun.Rows(blocks[2])[0]);
            Assert.Contains("toast: Error! No data found.", blocks[3]);
        }
    }
}
