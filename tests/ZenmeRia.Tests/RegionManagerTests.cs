/*
 * Checks that SetRegion picks the text table, locale key and font, and that region -1 follows the
 * thread's UI culture, falling back to English.
 */
using System.Globalization;
using System.Threading;
using Xunit;
using ZenmeRia.Util;

namespace ZenmeRia.Tests
{
    public class RegionManagerTests
    {
        [Fact]
        public void GivesTheTextOfTheChosenLanguage()
        {
            // Region 0 is English and region 1 Korean, and id 17 is the same entry in both.
            RegionManager.SetRegion("0");
            Assert.Equal("Update", RegionManager.GetString(17));
            Assert.Equal("en", RegionManager.GetCurrentLocaleKey());

            RegionManager.SetRegion("1");
            Assert.Equal("업데이트", RegionManager.GetString(17));
            Assert.Equal("ko", RegionManager.GetCurrentLocaleKey());
            Assert.Equal("Malgun Gothic", RegionManager.NowFontPath());
            // An id with no entry gives an empty string.
            Assert.Equal(string.Empty, RegionManager.GetString(999999));
        }

        [Theory]
        [InlineData("ko-KR", "ko")]
        [InlineData("fr-FR", "en")]
        public void MinusOneFollowsTheSystemLanguageOrEnglish(string culture, string expected)
        {
            // The culture is restored in finally so that later tests on this thread keep their
            // language.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                RegionManager.SetRegion("-1");
                Assert.Equal(expected, RegionManager.GetCurrentLocaleKey());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
