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
    }
}
