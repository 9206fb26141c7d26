/*
 * Checks that LocalizationLib.GetLocalizaionString returns a key's text in the language of the
 * current UI culture, and null for a key it does not know.
 */
using System.Globalization;
using TalmeVo.Localization;
using Xunit;

namespace SuaKit_Developer.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void KnownKeyGivesItsTextAndUnknownKeyGivesNull()
        {
            Assert.False(string.IsNullOrWhiteSpace(LocalizationLib.GetLocalizaionString("String1001")));
            Assert.Null(LocalizationLib.GetLocalizaionString("String0"));
        }

        [Fact]
        public void KoreanUICultureGivesTheKoreanTextAndEnglishTheEnglish()
        {
            var saved = CultureInfo.CurrentUICulture;
            try
            {
                // The lookup follows CultureInfo.CurrentUICulture, so switching it between two
                // calls must switch the text returned for the same key.
                CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
                Assert.Equal("작업 대기열에 추가되었습니다.", LocalizationLib.GetLocalizaionString("String1001"));
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Added to the task queue.", LocalizationLib.GetLocalizaionString("String1001"));
            }
            finally
            {
                // Restores the thread's culture so that a failed assertion cannot leave later
                // tests on this thread running in Korean or English.
                CultureInfo.CurrentUICulture = saved;
            }
        }
    }
}
