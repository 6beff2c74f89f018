/*
 * Builds small JSON in poe.ninja's shapes in memory, feeds it to each parser's SetRealTimeInfo and
 * checks what FindItem returns: the order, the comma-word filter and each parser's value fields.
 * Line builds item-overview entries, and Overview builds currency-overview entries with pay and
 * receive trades. Xml wraps a string as a UTF-8 stream for the language lists; the other test
 * classes use it too. The constructor sets English and empties all four language lists before each
 * test.
 */
using System.Globalization;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;
using POE_CurrencyInfomation.Data;
using Xunit;

namespace POE_CurrencyInfomation.Tests
{
    // Each poe.ninja parser's SetRealTimeInfo + FindItem, with no language data: names are searched as poe.ninja gives them.
    public class ParserTests
    {
        public ParserTests()
        {
            MainData main = SingleTone<MainData>.Instance;
            main.Config.Language = LANGUAGE.US;
            // Empty lists replace whatever an earlier test in the same process loaded into the
            // singleton.
            main.CurrencyLangItems.LoadXmlStream(Xml("<ArrayOfCurrencyLang />"));
            main.SkillGemLangItems.LoadXmlStream(Xml("<ArrayOfSkillGemLang />"));
            main.BasetypeLangItems.LoadXmlStream(Xml("<ArrayOfBaseTypeItemLang />"));
            main.UniqueLangItems.LoadXmlStream(Xml("<ArrayOfUniqueItemLang />"));
        }

        public static Stream Xml(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        static JsonValue Lines(params string[] lines)
        {
            // Wraps the given entries in the {"lines": [...]} object that the item parsers read.
            return JsonValue.Parse("{\"lines\": [" + string.Join(",", lines) + "]}");
        }

        static string Line(string name, string chaos, string extra = "", string sparkline = "{\"data\": [1, 2], \"totalChange\": 1}")
        {
            // Builds one item entry. The icon carries a query string so the tests can check that
            // it is cut off. extra is spliced in before the closing brace to add fields such as
            // mapTier. The default sparkline has data, so the item is not hidden.
            return $"{{\"name\": \"{name}\", \"icon\": \"http://img/{name}.png?w=1\", \"chaosValue\": {chaos}, \"exaltedValue\": 0.5, \"sparkline\": {sparkline}{extra}}}";
        }

        [Fact]
        public void TradeInfo_OrdersByChaosAndMatchesEveryCommaWordIgnoringCase()
        {
            PoeNinjaProc_RealTime_TradeInfo parser = new PoeNinjaProc_RealTime_TradeInfo();
            // The items are given out of price order: 1, 12.5, 3.
            parser.SetRealTimeInfo(Lines(Line("Rusted Ambush Scarab", "1"), Line("Gilded Ambush Scarab", "12.5"), Line("Gilded Divination Scarab", "3")));

            // An empty search returns every item, highest chaos value first: 12.5, 3, 1.
            Assert.Equal(new[] { "Gilded Ambush Scarab", "Gilded Divination Scarab", "Rusted Ambush Scarab" }, parser.FindItem("").Select(x => x.name));
            // Both words must appear, with case ignored, and only Gilded Ambush Scarab has both.
            TradeInfo found = Assert.Single(parser.FindItem("AMBUSH,gilded"));
            Assert.Equal("http://img/Gilded Ambush Scarab.png", found.icon);
            Assert.Equal(FIND_TYPE.CURRENCY, found.findType);
            // The plain parser leaves all three value fields empty.
            Assert.Equal(new[] { "", "", "" }, new[] { found.value1, found.value2, found.value3 });
            // A trailing comma adds an empty word, which does not narrow the result.
            Assert.Equal(2, parser.FindItem("scarab,gilded,").Count);
            // Words made only of spaces are ignored, so all three items come back.
            Assert.Equal(3, parser.FindItem(" , ").Count);
            // Spaces around a word are trimmed: " gilded" untrimmed would match neither name,
            // since both start with Gilded.
            Assert.Equal(2, parser.FindItem("scarab, gilded").Count);
            // No name holds both words.
            Assert.Empty(parser.FindItem("gilded,rusted"));
        }

        [Fact]
        public void TradeInfo_HidesItemsWithoutPriceHistory()
        {
            PoeNinjaProc_RealTime_TradeInfo parser = new PoeNinjaProc_RealTime_TradeInfo();
            // Covers three sparklines: empty data with zero totalChange, all-null data with zero
            // totalChange, and empty data with totalChange 5.
            parser.SetRealTimeInfo(Lines(Line("Empty", "1", "", "{\"totalChange\": 0, \"data\": []}"), Line("Nulls", "1", "", "{\"data\": [null, null], \"totalChange\": 0}"),
                Line("Moved", "1", "", "{\"data\": [], \"totalChange\": 5}")));

            // Only the item whose totalChange is nonzero is kept.
            Assert.Equal(new[] { "Moved" }, parser.FindItem("").Select(x => x.name));
            // Hidden items are left out of searches as well as the full list.
            Assert.Empty(parser.FindItem("empty"));
        }

        [Fact]
        public void EachParser_SetsItsOwnValues()
        {
            PoeNinjaProc_RealTime_TradeInfo_Map map = new PoeNinjaProc_RealTime_TradeInfo_Map();
            // The map without mapTier is dropped. Its chaos value of 9 would otherwise put it
            // first, so Single proves it is gone.
            map.SetRealTimeInfo(Lines(Line("Tower Map", "3", ", \"mapTier\": 15"), Line("No Tier Map", "9")));
            TradeInfo tower = Assert.Single(map.FindItem(""));
            // Maps and cards keep FIND_TYPE.CURRENCY and put their tier or stack size in value1.
            Assert.Equal(("Tier : 15", FIND_TYPE.CURRENCY), (tower.value1, tower.findType));

            PoeNinjaProc_RealTime_TradeInfo_Card card = new PoeNinjaProc_RealTime_TradeInfo_Card();
            card.SetRealTimeInfo(Lines(Line("The Doctor", "900", ", \"stackSize\": 8")));
            Assert.Equal(("Stack : 8", FIND_TYPE.CURRENCY), (card.FindItem("")[0].value1, card.FindItem("")[0].findType));

            PoeNinjaProc_RealTime_TradeInfo_SkillGem gem = new PoeNinjaProc_RealTime_TradeInfo_SkillGem();
            gem.SetRealTimeInfo(Lines(Line("Empower Support", "150", ", \"gemLevel\": 4, \"gemQuality\": 0, \"corrupted\": true"),
                Line("Empower Support", "20", ", \"gemLevel\": 3, \"gemQuality\": 20, \"corrupted\": false")));
            // Two levels of one gem stay separate rows, ordered 150 then 20 by chaos. A corrupted
            // gem gets "Corrupt" in value3, and an uncorrupted one an empty string.
            Assert.Equal(new[] { ("Lv : 4", "Qt : 0", "Corrupt"), ("Lv : 3", "Qt : 20", "") }, gem.FindItem("empower").Select(x => (x.value1, x.value2, x.value3)));
            Assert.Equal(FIND_TYPE.SKILL_GEM, gem.FindItem("")[0].findType);

            PoeNinjaProc_RealTime_TradeInfo_BaseType baseType = new PoeNinjaProc_RealTime_TradeInfo_BaseType();
            baseType.SetRealTimeInfo(Lines(Line("Opal Ring", "50", ", \"levelRequired\": 80, \"variant\": \"Shaper\""), Line("Opal Ring", "5", ", \"levelRequired\": 80, \"variant\": null")));
            // A null variant becomes an empty value2.
            Assert.Equal(new[] { ("Lv : 80", "Shaper"), ("Lv : 80", "") }, baseType.FindItem("").Select(x => (x.value1, x.value2)));
            Assert.Equal(FIND_TYPE.BASE_ITEM, baseType.FindItem("")[0].findType);
        }

        [Fact]
        public void UniqueParsers_NameIsNameAndBaseType()
        {
            // One entry with baseType, levelRequired and mapTier, fed to the three parsers that
            // can hold uniques.
            string headhunter = Line("Headhunter", "150", ", \"baseType\": \"Leather Belt\", \"levelRequired\": 40, \"mapTier\": 5");
            PoeNinjaProc_RealTime_TradeInfo_Unique unique = new PoeNinjaProc_RealTime_TradeInfo_Unique();
            // The plain and map parsers take UNIQUE_ITEM as an optional type, which makes them
            // join the name and base type too.
            PoeNinjaProc_RealTime_TradeInfo jewel = new PoeNinjaProc_RealTime_TradeInfo(FIND_TYPE.UNIQUE_ITEM);
            PoeNinjaProc_RealTime_TradeInfo_Map uniqueMap = new PoeNinjaProc_RealTime_TradeInfo_Map(FIND_TYPE.UNIQUE_ITEM);
            unique.SetRealTimeInfo(Lines(headhunter));
            jewel.SetRealTimeInfo(Lines(headhunter));
            uniqueMap.SetRealTimeInfo(Lines(headhunter));

            // A search for "belt" finds it only because the base type is part of the name.
            Assert.Equal(("Headhunter Leather Belt", "Lv : 40", FIND_TYPE.UNIQUE_ITEM), (unique.FindItem("belt")[0].name, unique.FindItem("")[0].value1, unique.FindItem("")[0].findType));
            Assert.Equal(("Headhunter Leather Belt", FIND_TYPE.UNIQUE_ITEM), (jewel.FindItem("belt")[0].name, jewel.FindItem("")[0].findType));
            // The map parser keeps its tier field for uniques, giving Tier : 5 from mapTier.
            Assert.Equal(("Headhunter Leather Belt", "Tier : 5"), (uniqueMap.FindItem("belt")[0].name, uniqueMap.FindItem("")[0].value1));
        }

        static JsonValue Overview(params string[] lines)
        {
            // A String.Format template for one trade: its doubled braces become single braces and
            // {0} becomes the value.
            string trade = "{{\"id\": 1, \"league_id\": 1, \"pay_currency_id\": 1, \"get_currency_id\": 2, \"sample_time_utc\": \"t\", \"count\": 1, \"value\": {0}, \"data_point_count\": 1, \"includes_secondary\": true}}";
            string spark = "{\"data\": [], \"totalChange\": 0}";
            // Each argument is name|pay|receive, and an empty pay or receive becomes JSON null.
            // chaosEquivalent is the receive text with a 1 appended, so 150 gives 1501 and an
            // empty receive gives 1. The one currencyDetails entry has id 3 and an icon with a
            // query string.
            return JsonValue.Parse("{\"currencyDetails\": [{\"id\": 3, \"icon\": \"http://img/exa.png?v=2\", \"name\": \"Exalted Orb\", \"poeTradeId\": \"exa\"}], \"lines\": ["
                + string.Join(",", lines.Select(x => x.Split('|')).Select(x => $"{{\"currencyTypeName\": \"{x[0]}\", \"pay\": {(x[1] == "" ? "null" : string.Format(trade, x[1]))}, \"receive\": {(x[2] == "" ? "null" : string.Format(trade, x[2]))}, "
                    + $"\"paySparkLine\": {spark}, \"receiveSparkLine\": {spark}, \"lowConfidencePaySparkLine\": {spark}, \"lowConfidenceReceiveSparkLine\": {spark}, \"chaosEquivalent\": {x[2]}1, \"detailsId\": \"{x[0]}\"}}")) + "]}");
        }

        [Fact]
        public void CurrencyAndFragment_OrderByReceiveValueAndMatchEveryWord()
        {
            // The receive values are 150, 200, none and 1.5. Divine Orb has no pay and Orb of
            // Alchemy has no receive.
            JsonValue overview = Overview("Exalted Orb|0.0067|150", "Divine Orb||200", "Orb of Alchemy|4|", "Sacrifice at Dusk|0.7|1.5");
            PoeNinjaProc_RealTime_Currency currency = new PoeNinjaProc_RealTime_Currency();
            PoeNinjaProc_RealTime_Fragment fragment = new PoeNinjaProc_RealTime_Fragment();
            currency.SetRealTimeInfo(overview);
            fragment.SetRealTimeInfo(overview);

            // Both parsers give the same order: 200, 150, 1.5, then Orb of Alchemy, which has no
            // receive price.
            Assert.Equal(new[] { "Divine Orb", "Exalted Orb", "Sacrifice at Dusk", "Orb of Alchemy" }, currency.FindItem("").Select(x => x.currencyTypeName));
            Assert.Equal(new[] { "Divine Orb", "Exalted Orb", "Sacrifice at Dusk", "Orb of Alchemy" }, fragment.FindItem("").Select(x => x.currencyTypeName));
            // The word "d" rules out Orb of Alchemy, since both Divine and Exalted contain d.
            Assert.Equal(new[] { "Divine Orb", "Exalted Orb" }, currency.FindItem("ORB,d").Select(x => x.currencyTypeName));
            Assert.Equal(new[] { "Divine Orb", "Exalted Orb" }, fragment.FindItem("ORB,d").Select(x => x.currencyTypeName));
            // Blank words are ignored, and "orb, divine" matches Divine Orb alone.
            Assert.Equal((4, 4, 1, 1), (currency.FindItem(" , ").Count, fragment.FindItem(" , ").Count, currency.FindItem("orb, divine").Count, fragment.FindItem("orb, divine").Count));

            CurrencyTradeInfo exalted = currency.TradeInfo["Exalted Orb"];
            // TradeInfo is keyed by currencyTypeName. pay and receive keep the raw numbers, and
            // chaosEquivalent comes back as the text 1501.
            Assert.Equal((0.0067, 150.0, "1501", true), (exalted.pay.value, exalted.receive.value, exalted.chaosEquivalent, exalted.receive.includes_secondary));
            Assert.Null(currency.TradeInfo["Divine Orb"].pay);
            Assert.Null(fragment.TradeInfo["Orb of Alchemy"].receive);
            // DetailInfo is keyed by the detail id as a string, and the icon's query string is cut
            // off.
            Assert.Equal("http://img/exa.png", currency.DetailInfo["3"].icon);
            Assert.Equal("http://img/exa.png", fragment.DetailInfo["3"].icon);
        }

        [Fact]
        public void Prices_ReadTheSameOnADeviceWithCommaDecimals()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so prices must be read without the
            // current culture for 12.5 and 0.0067 to survive.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PoeNinjaProc_RealTime_TradeInfo parser = new PoeNinjaProc_RealTime_TradeInfo();
                parser.SetRealTimeInfo(Lines(Line("Cheap", "12.5"), Line("Dear", "100")));
                // Both items get an exalted value of 0.5, from Line's exaltedValue.
                Assert.Equal(new[] { ("Dear", 100f, 0.5f), ("Cheap", 12.5f, 0.5f) }, parser.FindItem("").Select(x => (x.name, x.GetChaos(), x.GetExalted())));

                PoeNinjaProc_RealTime_Currency currency = new PoeNinjaProc_RealTime_Currency();
                PoeNinjaProc_RealTime_Fragment fragment = new PoeNinjaProc_RealTime_Fragment();
                currency.SetRealTimeInfo(Overview("Exalted Orb|0.0067|1.5"));
                fragment.SetRealTimeInfo(Overview("Exalted Orb|0.0067|1.5"));
                Assert.Equal((0.0067, 1.5), (currency.TradeInfo["Exalted Orb"].pay.value, currency.TradeInfo["Exalted Orb"].receive.value));
                Assert.Equal((0.0067, 1.5), (fragment.TradeInfo["Exalted Orb"].pay.value, fragment.TradeInfo["Exalted Orb"].receive.value));
            }
            finally
            {
                // Restores the culture so later tests run with the one the runner started with.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
