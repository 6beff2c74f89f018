/*
 * Before each test, one entry is loaded into each language list of the MainData singleton. The
 * tests then check name lookup across languages, image URLs from the currency list and poedb
 * detail addresses. Names gives every language the English name except Korean, which gets its own,
 * and German, which appends " DE", so a lookup's source and target can be told apart.
 */
using System;
using POE_CurrencyInfomation.Data;
using Xunit;

namespace POE_CurrencyInfomation.Tests
{
    // Names by language from the four language files, and poedb's detail address.
    public class LanguageTests
    {
        static string Names(string us, string kr)
        {
            return $"<ImgUrl>http://img/{us}.png</ImgUrl><Name_KR>{kr}</Name_KR><Name_US>{us}</Name_US><Name_TW>{us}</Name_TW><Name_RU>{us}</Name_RU><Name_BR>{us}</Name_BR>"
                + $"<Name_TH>{us}</Name_TH><Name_FR>{us}</Name_FR><Name_DE>{us} DE</Name_DE><Name_SP>{us}</Name_SP>";
        }

        /// <summary>
        /// The singleton is shared with other test classes, so each test sets Config.Language
        /// itself rather than relying on an earlier value.
        /// </summary>
        MainData mMain = SingleTone<MainData>.Instance;

        public LanguageTests()
        {
            mMain.CurrencyLangItems.LoadXmlStream(ParserTests.Xml($"<ArrayOfCurrencyLang><CurrencyLang><data_id>chaos</data_id>{Names("Chaos Orb", "카오스 오브")}</CurrencyLang></ArrayOfCurrencyLang>"));
            mMain.SkillGemLangItems.LoadXmlStream(ParserTests.Xml($"<ArrayOfSkillGemLang><SkillGemLang><Active>true</Active><data_id>empower</data_id>{Names("Empower Support", "강화 보조")}</SkillGemLang></ArrayOfSkillGemLang>"));
            mMain.BasetypeLangItems.LoadXmlStream(ParserTests.Xml($"<ArrayOfBaseTypeItemLang><BaseTypeItemLang><key>opal</key>{Names("Opal Ring", "오팔 반지")}</BaseTypeItemLang></ArrayOfBaseTypeItemLang>"));
            // There are two unique entries, and GetUniqueDetail gives an empty address for the one
            // whose key ends in .png.
            mMain.UniqueLangItems.LoadXmlStream(ParserTests.Xml("<ArrayOfUniqueItemLang><UniqueItemLang><key>Headhunter</key>" + Names("Headhunter Leather Belt", "헤드헌터 가죽 허리띠")
                + "</UniqueItemLang><UniqueItemLang><key>Headhunter.png</key>" + Names("Old Headhunter", "옛 헤드헌터") + "</UniqueItemLang></ArrayOfUniqueItemLang>"));
        }

        [Fact]
        public void GetName_GivesTheChosenLanguagesNameFromAnyLanguagesName()
        {
            mMain.Config.Language = LANGUAGE.KR;
            Assert.Equal("카오스 오브", mMain.GetName("Chaos Orb", FIND_TYPE.CURRENCY));
            // The given name may be in any language, here the German one.
            Assert.Equal("강화 보조", mMain.GetName("Empower Support DE", FIND_TYPE.SKILL_GEM));
            // For base items the key is accepted as well as the names.
            Assert.Equal("오팔 반지", mMain.GetName("opal", FIND_TYPE.BASE_ITEM));
            Assert.Equal("헤드헌터 가죽 허리띠", mMain.GetName("Headhunter Leather Belt", FIND_TYPE.UNIQUE_ITEM));

            mMain.Config.Language = LANGUAGE.DE;
            Assert.Equal("Chaos Orb DE", mMain.GetName("카오스 오브", FIND_TYPE.CURRENCY));
            Assert.Equal("Empower Support DE", mMain.GetName("강화 보조", FIND_TYPE.SKILL_GEM));
            Assert.Equal("Opal Ring DE", mMain.GetName("오팔 반지", FIND_TYPE.BASE_ITEM));
            Assert.Equal("Headhunter Leather Belt DE", mMain.GetName("헤드헌터 가죽 허리띠", FIND_TYPE.UNIQUE_ITEM));
            // GetChaosUrl gives the ImgUrl of the currency entry with data_id chaos.
            Assert.Equal("http://img/Chaos Orb.png", mMain.GetChaosUrl());
        }

        [Fact]
        public void GetName_WithoutALanguageEntry_GivesTheNameItWasGiven()
        {
            mMain.Config.Language = LANGUAGE.KR;
            // When no entry matches, every FIND_TYPE returns the given name unchanged.
            foreach (FIND_TYPE type in Enum.GetValues<FIND_TYPE>())
                Assert.Equal("Mirror of Kalandra", mMain.GetName("Mirror of Kalandra", type));
            // No exalted entry is loaded, so its URL is empty.
            Assert.Equal("", mMain.GetExaltedUrl());
        }

        [Fact]
        public void GetUniqueDetail_IsThePoedbPageOfTheKeyInTheChosenLanguage()
        {
            mMain.Config.Language = LANGUAGE.BR;
            // With POEDB_URL unset, the public poedb host is used and Brazilian maps to the pt
            // path.
            Environment.SetEnvironmentVariable("POEDB_URL", null);
            Assert.Equal("https://poedb.tw/pt/Headhunter", mMain.GetUniqueDetail("헤드헌터 가죽 허리띠"));

            // A set POEDB_URL replaces the host. The entry's key, not its name, is the last path
            // segment, and Korean maps to kr.
            Environment.SetEnvironmentVariable("POEDB_URL", "http://127.0.0.1:1");
            mMain.Config.Language = LANGUAGE.KR;
            Assert.Equal("http://127.0.0.1:1/kr/Headhunter", mMain.GetUniqueDetail("Headhunter Leather Belt"));
            // The entry keyed Headhunter.png gives an empty string, as does a name with no entry.
            Assert.Equal("", mMain.GetUniqueDetail("Old Headhunter"));
            Assert.Equal("", mMain.GetUniqueDetail("Mirror of Kalandra"));
            // Resets the variable so later tests get the default host.
            Environment.SetEnvironmentVariable("POEDB_URL", null);
        }
    }
}
