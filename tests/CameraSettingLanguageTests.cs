/*
 * Checks that GetLanguageName and GetLanguageIndex undo each other at both ends of LanguageType
 * (JP at 0, RU at 10), and how each handles input it does not know.
 */
using KeyMissionUtility.ViewModel;
using Xunit;

namespace KeyMissionUtility.Tests
{
    /// <summary>
    /// The Setting tab's language names, read from Properties.Resources, and their inverse.
    /// </summary>
    public class CameraSettingLanguageTests
    {
        [Fact]
        public void LanguageNameAndIndexMapBothWaysInLanguageTypeOrder()
        {
            CameraSettingViewModel model = new CameraSettingViewModel();

            string first = model.GetLanguageName((int)GlobelDefine.LanguageType.JP);
            string last = model.GetLanguageName((int)GlobelDefine.LanguageType.RU);
            Assert.Equal("Japanese", first);
            Assert.Equal("Russian", last);
            Assert.Equal(0, model.GetLanguageIndex(first));
            Assert.Equal(10, model.GetLanguageIndex(last));

            // 11 is one past RU's index 10, so it gives the empty string; an unknown name gives
            // -1.
            Assert.Equal(string.Empty, model.GetLanguageName(11));
            Assert.Equal(-1, model.GetLanguageIndex("Klingon"));
        }
    }
}
