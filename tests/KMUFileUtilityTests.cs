using System.IO;
using KeyMissionUtility.Util;
using Xunit;

namespace KeyMissionUtility.Tests
{
    public class KMUFileUtilityTests
    {
        [Fact]
        public void OnlyJpgAndMp4AreAccepted()
        {
            Assert.True(KMUFileUtility.IsValidFileExtension("a.JPG"));
            Assert.True(KMUFileUtility.IsValidFileExtension("a.mp4"));
            Assert.False(KMUFileUtility.IsValidFileExtension("a.png"));
            Assert.False(KMUFileUtility.IsValidFileExtension("a"));
        }

        [Fact]
        public void PercentInNameIsReplacedWithFreeName()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string name = Path.Combine(dir, "a%b.jpg");
            Assert.False(KMUFileUtility.IsValidFilename(name));
            Assert.Equal(Path.Combine(dir, "a{+}b.jpg"), KMUFileUtility.ReplaceValidFileName(name));
            File.WriteAllText(Path.Combine(dir, "a{+}b.jpg"), "");
            Assert.Equal(Path.Combine(dir, "a{+}0b.jpg"), KMUFileUtility.ReplaceValidFileName(name));
            Directory.Delete(dir, true);
        }
    }
}
